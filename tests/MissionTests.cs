/*
 * Checks missions by writing a Progress save with Player, starting a run through RunKit, then
 * feeding game events to MissionMaster2 with Call, Increment and Set, and reading each mission's
 * progress, state and failed flag along with the slots MissionPicker2 fills. Each test begins with
 * Engine.Reset, and Player or Start runs before RunKit.Start. Tests that change Progress later
 * call FillMissionLineup again to see the picker's new choice. Collect frees a slot for the next
 * fill.
 */
using UnityEngine;
using Xunit;

// Missions fed the game's events through MissionMaster2, from FPM.StartMissions' catalogue; the rule
// tests put the missions whose rule they show in the lineup.
public class MissionTests
{
	/// <summary>
	/// Sets the three Progress fields the picker's locks read; ngp defaults to 0, so only the New
	/// Game+ cases pass it.
	/// </summary>
	static void Player(int lastStep, int chestLevel, int ngp = 0)
	{
		Progress p = SaveObject.Get<Progress>();
		p.lastStep = lastStep;
		p.chestLevel = chestLevel;
		p.ngp = ngp;
	}

	static void Collect(int slot)
	{
		// The same Mission2 object is achieved and then collected, so CollectMission gets it
		// accomplished, as the door mission is when it is collected after the restart.
		Mission2 mission = MissionPicker2.GetSlot(slot).mission;
		mission.Achieved();
		MissionPicker2.CollectMission(mission);
	}

	// The start builds FPM.StartMissions' catalogue, the lineup holding the given missions first.
	static void Start(params string[] lineup)
	{
		// The ids are appended to the saved lineup before RunKit.Start; with no arguments nothing
		// is added and the picker fills every slot itself.
		SaveObject.Get<MissionSave>().lineup.AddRange(lineup);
		RunKit.Start();
	}

	[Fact]
	public void MissionsFollowTheGamesEventsAndComeBackAfterARestart()
	{
		Engine.Reset();
		Player(5, 2);
		RunKit.Start();
		Assert.Equal("initialMission1", MissionPicker2.GetSlot(0).mission.id);
		Assert.Equal("initialMission2", MissionPicker2.GetSlot(1).mission.id);
		Assert.Equal("initialMission3", MissionPicker2.GetSlot(2).mission.id);
		int ticks = 0;
		// ticks counts slot 0's UpdateProgress events. Below, three jellyRogerKilled calls and an
		// increment of 2 on jellyRogerFlyingKilled end with progress 3 but only 2 ticks, so the
		// two don't move one for one.
		MissionPicker2.GetSlot(0).caller.Listen("UpdateProgress", () => ticks++);

		// Events are fed only after BeginGameplaySession; as the reset test shows, it clears
		// failures and zeroes the missions that restart each run.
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
		// Save, then Reset with the data path, reloads the written save, so the checks after the
		// second RunKit.Start show that progress 3 and the accomplished door mission survived.
		Engine.Reset(Application.persistentDataPath);
		RunKit.Start();
		Assert.Equal(3f, MissionPicker2.GetSlot(0).mission.progress);
		Mission2 door = MissionPicker2.GetSlot(2).mission;
		Assert.Equal(Mission2State.accomplished, door.data.state);

		bool finished = false;
		Master.caller.Listen("missionFinished", () => finished = true);
		// Collecting the accomplished door mission raises missionFinished, pays 3 candies into
		// candiesTotal and marks the mission finished; the next fill puts basicGummies0 in its
		// slot.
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
		Player(0, 1);
		Start();

		// distanceUnhurt0 keeps the keys of both its SetLock calls: ChestLvl2 holds it back, and the
		// level-0 missions after it come in the catalogue's order.
		Assert.Equal("basicGummies0", MissionPicker2.GetSlot(0).mission.id);
		Assert.Equal("crashDoorSpecial0", MissionPicker2.GetSlot(1).mission.id);
		Assert.Equal("robber0", MissionPicker2.GetSlot(2).mission.id);
		// A mission out of the lineup does not follow events.
		MissionMaster2.Increment("distanceCovered", 100f);
		Assert.Equal(0f, MissionMaster2.Get("distanceUnhurt0").progress);

		// New Game+ closes the tier-0 lock; door step 5 opens the tutorials, chest level 3 tier 1.
		SaveObject.Get<MissionSave>().lineup.Clear();
		Player(0, 2, 1);
		MissionPicker2.FillMissionLineup();
		Assert.Null(MissionPicker2.GetSlot(0).mission);
		Player(5, 3, 1);
		MissionPicker2.FillMissionLineup();
		Assert.Equal("initialMission1", MissionPicker2.GetSlot(0).mission.id);
		Assert.Equal("initialMission3", MissionPicker2.GetSlot(2).mission.id);
		Collect(0);
		MissionPicker2.FillMissionLineup();
		Assert.Equal("basicGummies1", MissionPicker2.GetSlot(0).mission.id);
	}

	[Fact]
	public void ResetTriggersRestartTheCountAndFailTriggersEndTheAttempt()
	{
		Engine.Reset();
		Player(5, 3);
		Start("distanceUnhurt2", "airMaster2");
		Mission2 missionDistance3 = MissionMaster2.Get("distanceUnhurt2");
		Mission2 missionAir2 = MissionMaster2.Get("airMaster2");

		MissionMaster2.BeginGameplaySession();
		MissionMaster2.Increment("distanceCovered", 5000f);
		MissionMaster2.Call("flyingGummyKilled");
		MissionMaster2.Call("flyingGummyKilled");
		// hurt fails distanceUnhurt2, freezing it at 5000 so the second 5000 is not added. It also
		// resets airMaster2, whose two kills are dropped, so the kill after it leaves progress at
		// 1.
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
		Start("timeTrial4", "airMaster1");
		TimedMission2 missionDoor4 = (TimedMission2)MissionMaster2.Get("timeTrial4");
		Mission2 missionAir = MissionMaster2.Get("airMaster1");

		MissionMaster2.BeginGameplaySession();
		MissionMaster2.Increment("distanceCovered", 1000f);
		// The timeTrial4 count starts at launch: the 1000 covered before it is not counted, which
		// is why progress later reads 5000.
		MissionMaster2.Call("launch");
		MissionMaster2.Increment("distanceCovered", 5000f);
		Engine.Step(300);
		Assert.Equal(40f, missionDoor4.currentTime, 1);
		// Touching the ground restarts the air clock.
		MissionMaster2.Call("touchGround");
		Assert.Equal(0f, missionAir.progress);
		// airMaster1 is still available 715 steps after touchGround and is accomplished 10 steps
		// later, without failing.
		Engine.Step(715);
		Assert.Equal(Mission2State.available, missionAir.state);
		Engine.Step(10);
		Assert.Equal(Mission2State.accomplished, missionAir.state);
		Assert.False(missionAir.failed);

		Engine.Step(60 * 30);
		// After a further 1800 steps timeTrial4 fails and keeps 5000, and more distance in the
		// same run no longer accomplishes it.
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
		Start("speedLimit5", "robber2", "pricklyPair0");
		Mission2 missionSpeedLimit5 = MissionMaster2.Get("speedLimit5");
		Mission2 missionRobber3 = MissionMaster2.Get("robber2");
		Mission2 missionPricklyPair = MissionMaster2.Get("pricklyPair0");
		MissionMaster2.BeginGameplaySession();

		MissionMaster2.Set("opponentsDefeated", 3f);
		MissionMaster2.Set("opponentsDefeated", 1f);
		Assert.Equal(3f, MissionMaster2.Get("achiev_07_title").progress);
		MissionMaster2.Call("launch");
		MissionMaster2.Set("curSpd", 500f);
		// speedLimit5 follows the latest curSpd rather than the highest, reading 200 after 500;
		// reaching 800 accomplishes it.
		MissionMaster2.Set("curSpd", 200f);
		Assert.Equal(200f, missionSpeedLimit5.progress);
		MissionMaster2.Set("curSpd", 800f);
		Assert.Equal(Mission2State.accomplished, missionSpeedLimit5.state);

		MissionMaster2.Call("robbearGroundKilled");
		MissionMaster2.Call("robbearGroundKilled");
		// robber2 stops at 2 after three ground kills and stays available until a flying kill, so
		// both goals must be met.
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
