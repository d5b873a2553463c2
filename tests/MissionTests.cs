using UnityEngine;
using Xunit;

// Missions fed the game's events through MissionMaster2: the first test takes FPM.StartMissions'
// catalogue; the rule tests build a few missions with its own chains, alone, so that each rule shows.
public class MissionTests
{
	static void Player(int lastStep, int chestLevel, int ngp = 0)
	{
		Progress p = SaveObject.Get<Progress>();
		p.lastStep = lastStep;
		p.chestLevel = chestLevel;
		p.ngp = ngp;
	}

	static void Collect(int slot)
	{
		Mission2 mission = MissionPicker2.GetSlot(slot).mission;
		mission.Achieved();
		MissionPicker2.CollectMission(mission);
	}

	[Fact]
	public void MissionsFollowTheGamesEventsAndComeBackAfterARestart()
	{
		Engine.Reset();
		Player(5, 2);
		FrontKit.Front();
		FPM.StartMissions();
		Assert.Equal("initialMission1", MissionPicker2.GetSlot(0).mission.id);
		Assert.Equal("initialMission2", MissionPicker2.GetSlot(1).mission.id);
		Assert.Equal("initialMission3", MissionPicker2.GetSlot(2).mission.id);
		int ticks = 0;
		MissionPicker2.GetSlot(0).caller.Listen("UpdateProgress", () => ticks++);

		MissionMaster2.BeginGameplaySession();
		MissionMaster2.Call("jellyRogerKilled");
		MissionMaster2.Call("startStomp");
		MissionMaster2.Call("jellyRogerKilled");
		MissionMaster2.Increment("jellyRogerFlyingKilled", 2);
		MissionMaster2.Call("stompFinished");
		MissionMaster2.Call("jellyRogerKilled");
		MissionMaster2.Call("doorExit");
		MissionMaster2.Increment("pinataOpened");
		Mission2 jelly = MissionMaster2.Get("initialMission1");
		Assert.Equal(3f, jelly.progress);
		Assert.Equal(2, ticks);
		Assert.Equal(Mission2State.accomplished, MissionMaster2.Get("initialMission3").state);
		Assert.Equal(1f, MissionMaster2.Get("achiev_15_title").progress);
		Assert.Equal(Mission2State.accomplished, MissionMaster2.Get("achiev_01_title").state);

		SaveObject.Save();
		string path = Application.persistentDataPath;
		Engine.Reset(path);
		FrontKit.Front();
		FPM.StartMissions();
		Assert.Equal(3f, MissionPicker2.GetSlot(0).mission.progress);
		Mission2 door = MissionPicker2.GetSlot(2).mission;
		Assert.Equal(Mission2State.accomplished, door.data.state);

		bool finished = false;
		Master.caller.Listen("missionFinished", () => finished = true);
		MissionPicker2.CollectMission(door);
		Assert.True(finished);
		Assert.Equal(3, SaveObject.Get<Progress>().candiesTotal);
		Assert.Equal(Mission2State.finished, door.state);
		MissionPicker2.FillMissionLineup();
		Assert.Equal("basicGummies0", MissionPicker2.GetSlot(2).mission.id);
	}

	[Fact]
	public void LocksAndLevelsDecideWhatThePickerOffers()
	{
		Engine.Reset();
		Player(0, 0);
		Mission2 initialMission = new Mission2("initialMission1", "jellyRogerKilled", 5f, -10, "jellyRoger", 2);
		initialMission.AddProgressTrigger("jellyRogerFlyingKilled").SetActivateDeactivateTrigger("startStomp", "stompFinished", true, false).SetPicture("icon_missions_jellyRoger").SetLock(new string[] { "tutoMission" });
		Mission2 initialMission2 = new Mission2("initialMission2", "inPuncheus", 1f, -10, "puncheusPilot");
		initialMission2.SetPicture("icon_missions_puncheusPilot").SetLock(new string[] { "tutoMission" });
		Mission2 initialMission3 = new Mission2("initialMission3", "doorExit", 1f, -10, "initialMission3", 3);
		initialMission3.SetPicture("icon_missions_doorsGiant").SetLock(new string[] { "tutoMission" });
		Mission2 missionCops = new Mission2("cop0", "policeKilled", 7f, 0, "cop", 2);
		missionCops.ResetOnStartGameplay().SetLock(new string[] { "newGamePlus", "ChestLvl2" }).SetPicture("icon_missions_cops");
		Mission2 missionBasic0 = new Mission2("basicGummies0", "groundGummyKilled", 150f, 0, "basicGummies");
		missionBasic0.AddProgressTrigger("flyingGummyKilled").SetActivateDeactivateTrigger("startStomp", "stompFinished", true, false).SetLock(new string[] { "newGamePlus" }).SetPicture("icon_missions_rocketSlam");
		Mission2 missionBasic = new Mission2("basicGummies1", "groundGummyKilled", 325f, 11, "basicGummies", 3);
		missionBasic.SetLock(new string[] { "ChestLvl3" }).AddProgressTrigger("flyingGummyKilled").ResetOnStartGameplay().SetPicture("icon_missions_gummyBasic");
		Mission2 missionDistance = new Mission2("distanceUnhurt0", "distanceCovered", 2500f, 0, "distanceUnhurt", 3);
		missionDistance.ResetOnStartGameplay().SetResetTrigger("hurt").SetLock(new string[] { "ChestLvl2" }).SetType("distance").SetLock(new string[] { "newGamePlus", "ChestLvl1" }).SetPicture("icon_missions_distance");

		// distanceUnhurt0 keeps the keys of both its SetLock calls: ChestLvl2 holds it back.
		Player(0, 1);
		MissionPicker2.FillMissionLineup();
		Assert.Equal("basicGummies0", MissionPicker2.GetSlot(0).mission.id);
		Assert.Null(MissionPicker2.GetSlot(1).mission);
		// A mission out of the lineup does not follow events.
		MissionMaster2.Increment("distanceCovered", 100f);
		Assert.Equal(0f, MissionMaster2.Get("distanceUnhurt0").progress);

		// New Game+ closes the tier-0 lock; door step 5 opens the tutorials, chest level 3 tier 1.
		Player(0, 2, 1);
		MissionPicker2.FillMissionLineup();
		Assert.Null(MissionPicker2.GetSlot(1).mission);
		Player(5, 3, 1);
		MissionPicker2.FillMissionLineup();
		Assert.Equal("initialMission1", MissionPicker2.GetSlot(1).mission.id);
		Assert.Equal("initialMission2", MissionPicker2.GetSlot(2).mission.id);
		Collect(0);
		MissionPicker2.FillMissionLineup();
		Assert.Equal("initialMission3", MissionPicker2.GetSlot(0).mission.id);
		Collect(0);
		MissionPicker2.FillMissionLineup();
		Assert.Equal("basicGummies1", MissionPicker2.GetSlot(0).mission.id);
	}

	[Fact]
	public void ResetTriggersRestartTheCountAndFailTriggersEndTheAttempt()
	{
		Engine.Reset();
		Player(5, 3);
		Mission2 missionDistance3 = new Mission2("distanceUnhurt2", "distanceCovered", 12750f, 12, "distanceUnhurt", 2);
		missionDistance3.SetLock(new string[] { "ChestLvl3" }).ResetOnStartGameplay().SetFailTrigger("hurt", true).SetType("distance").SetFailTrigger("startRift", true).SetPicture("icon_missions_distance");
		Mission2 missionAir2 = new Mission2("airMaster2", "flyingGummyKilled", 10f, 12, "airMaster", 3);
		missionAir2.SetLock(new string[] { "ChestLvl3" }).SetResetTrigger("groundGummyKilled").SetResetTrigger("hurt").SetResetTrigger("touchGround").SetResetTrigger("belowGround").SetPicture("icon_missions_airMaster");
		MissionPicker2.FillMissionLineup();

		MissionMaster2.BeginGameplaySession();
		MissionMaster2.Increment("distanceCovered", 5000f);
		MissionMaster2.Call("flyingGummyKilled");
		MissionMaster2.Call("flyingGummyKilled");
		MissionMaster2.Call("hurt");
		MissionMaster2.Increment("distanceCovered", 5000f);
		MissionMaster2.Call("flyingGummyKilled");
		Assert.True(missionDistance3.failed);
		Assert.Equal(5000f, missionDistance3.progress);
		Assert.False(missionAir2.failed);
		Assert.Equal(1f, missionAir2.progress);

		// The next run clears the failure; only ResetOnStartGameplay missions start again from 0.
		MissionMaster2.BeginGameplaySession();
		Assert.False(missionDistance3.failed);
		Assert.Equal(0f, missionDistance3.progress);
		Assert.Equal(1f, missionAir2.progress);
		MissionMaster2.Increment("distanceCovered", 12750f);
		Assert.Equal(Mission2State.accomplished, missionDistance3.state);
	}

	[Fact]
	public void TimedMissionsSucceedInTimeAndFailAtTheTimeout()
	{
		Engine.Reset();
		Player(5, 3);
		TimedMission2 missionDoor4 = new TimedMission2("timeTrial4", "distanceCovered", "launch", 45f, 12750f, 15, "timeTrial", 4);
		missionDoor4.SetLock(new string[] { "ChestLvl3" }).ResetOnStartGameplay().SetFailTrigger("startRift", true).SetPicture("icon_missions_timeAttack");
		TimedMission2 missionAir = new TimedMission2("airMaster1", "time", "launch", 12f, 12f, 11, "airMaster", 4);
		missionAir.SetLock(new string[] { "ChestLvl3" }).ResetOnStartGameplay().SetResetTrigger("groundGummyKilled").SetResetTrigger("hurt").SetResetTrigger("touchGround").SetResetTrigger("belowGround").SetDeactivateTrigger("endRun", false).SetPicture("icon_missions_airMaster");
		MissionPicker2.FillMissionLineup();

		MissionMaster2.BeginGameplaySession();
		MissionMaster2.Increment("distanceCovered", 1000f);
		MissionMaster2.Call("launch");
		MissionMaster2.Increment("distanceCovered", 5000f);
		Engine.Step(300);
		Assert.Equal(40f, missionDoor4.currentTime, 1);
		// Touching the ground restarts the air clock.
		MissionMaster2.Call("touchGround");
		Assert.Equal(0f, missionAir.progress);
		Engine.Step(715);
		Assert.Equal(Mission2State.available, missionAir.state);
		Engine.Step(10);
		Assert.Equal(Mission2State.accomplished, missionAir.state);
		Assert.False(missionAir.failed);

		Engine.Step(60 * 30);
		Assert.True(missionDoor4.failed);
		Assert.Equal(5000f, missionDoor4.progress);
		MissionMaster2.Increment("distanceCovered", 12750f);
		Assert.Equal(Mission2State.available, missionDoor4.state);

		// Next run: the clock waits for the launch, then the goal is met in time.
		MissionMaster2.BeginGameplaySession();
		Engine.Step(60 * 50);
		Assert.False(missionDoor4.failed);
		MissionMaster2.Call("launch");
		Engine.Step(600);
		MissionMaster2.Increment("distanceCovered", 12750f);
		Assert.Equal(Mission2State.accomplished, missionDoor4.state);
	}

	[Fact]
	public void KeepMaxAndMultipleGoals()
	{
		Engine.Reset();
		Player(5, 3);
		new Mission2("achiev_07_title", "opponentsDefeated", 5f);
		Mission2 missionSpeedLimit5 = new Mission2("speedLimit5", "curSpd", 800f, 15, "speedLimit", 2);
		missionSpeedLimit5.SetLock(new string[] { "ChestLvl3" }).SetType("curSpd").SetKeepMax(false).ResetOnStartGameplay().SetActivateDeactivateTrigger("launch", "endRun", true, false).SetPicture("icon_missions_speedometer");
		MultipleGoalsMission2 missionRobber3 = new MultipleGoalsMission2("robber2", "robbearGroundKilled", 2f, 12, "robber");
		missionRobber3.SetGoal("robbearFlyingKilled", 1f).SetLock(new string[] { "ChestLvl3" }).ResetOnStartGameplay().SetPicture("icon_missions_robbear");
		MultipleGoalsMission2 missionPricklyPair = new MultipleGoalsMission2("pricklyPair0", "pricklyPairSuccess", 1f, 0, "pricklyPair");
		missionPricklyPair.SetGoal("PricklyCashCaught", 1f).SetResetTrigger("outPricklyPair").SetLock(new string[] { "newGamePlus", "ChestLvl3" }).SetPicture("icon_missions_pricklyPair");
		MissionPicker2.FillMissionLineup();
		MissionMaster2.BeginGameplaySession();

		MissionMaster2.Set("opponentsDefeated", 3f);
		MissionMaster2.Set("opponentsDefeated", 1f);
		Assert.Equal(3f, MissionMaster2.Get("achiev_07_title").progress);
		MissionMaster2.Call("launch");
		MissionMaster2.Set("curSpd", 500f);
		MissionMaster2.Set("curSpd", 200f);
		Assert.Equal(200f, missionSpeedLimit5.progress);
		MissionMaster2.Set("curSpd", 800f);
		Assert.Equal(Mission2State.accomplished, missionSpeedLimit5.state);

		MissionMaster2.Call("robbearGroundKilled");
		MissionMaster2.Call("robbearGroundKilled");
		MissionMaster2.Call("robbearGroundKilled");
		Assert.Equal(2f, missionRobber3.progress);
		Assert.Equal(Mission2State.available, missionRobber3.state);
		MissionMaster2.Call("robbearFlyingKilled");
		Assert.Equal(Mission2State.accomplished, missionRobber3.state);

		MissionMaster2.Call("PricklyCashCaught");
		MissionMaster2.Call("outPricklyPair");
		MissionMaster2.Call("pricklyPairSuccess");
		Assert.Equal(Mission2State.available, missionPricklyPair.state);
		MissionMaster2.Call("PricklyCashCaught");
		Assert.Equal(Mission2State.accomplished, missionPricklyPair.state);
	}
}
