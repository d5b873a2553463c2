/*
 * Checks the HUD mission icons in two ways. Through full runs, each slot's icon is shown with its
 * mission id and a progress over goal text. On a bare UI scene fed by direct mission calls, the
 * flash and the count-left pop follow the mission type.
 */
using UnityEngine;
using Xunit;

// The run's mission icons as the front end's scene holds them (missionInHudPage/hud_missions), with
// their descriptions under missionBeginning.
public class MissionIconTests
{
	/// <summary>
	/// Finds a named child of an icon and returns its component. Find gives null for a missing
	/// name, so the GetComponent call then throws.
	/// </summary>
	static T Part<T>(Transform icon, string name) where T : Component
	{
		return icon.Find(name).GetComponent<T>();
	}

	[Fact]
	public void TheRunsHudShowsEachMissionsIconAndItFollowsTheProgress()
	{
		Engine.Reset();
		RunKit.Start();
		// The first launch shows no icons; the next run does.
		Assert.True(RunKit.PlayUntilShop());
		Engine.Step(40);
		Transform icons = UI.Get("hud_missions", true), beginning = UI.Get("missionBeginning", true);
		for (int i = 0; i < 3; i++)
		{
			Mission2 m = MissionPicker2.GetSlot(i).mission;
			Assert.True(icons.GetChild(i).gameObject.activeInHierarchy);
			Assert.Equal(m.id, beginning.GetChild(i).GetComponent<tk2dTextMesh>().text);
			// Progress is cast to int here, so 3.7 of 10 reads "3 / 10".
			Assert.Equal((int)m.progress + " / " + m.goal, Part<tk2dTextMesh>(icons.GetChild(i), "progress").text);
		}
		Mission2 kills = MissionPicker2.GetSlot(0).mission;
		Assert.Equal("basicGummies0", kills.id);
		float before = kills.progress;
		RunKit.Launch();
		Assert.True(RunKit.StepUntil(() => { RunKit.player.Look(); return kills.progress > before; }));
		// Here the float is printed as it is, which matches the text while progress is whole, as a
		// kill count of 1 is.
		Assert.Equal(kills.progress + " / " + kills.goal, Part<tk2dTextMesh>(icons.GetChild(0), "progress").text);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void FlashAndCountLeftFollowProgressByMissionType()
	{
		Engine.Reset();
		Mission2 missionCops5 = new Mission2("cop4", "policeKilled", 25f, 14, "cop", 2);
		missionCops5.SetLock(new string[] { "ChestLvl3" }).ResetOnStartGameplay().SetPicture("icon_missions_cops");
		TimedMission2 missionDoor4 = new TimedMission2("timeTrial4", "distanceCovered", "launch", 45f, 12750f, 15, "timeTrial", 4);
		missionDoor4.SetLock(new string[] { "ChestLvl3" }).ResetOnStartGameplay().SetFailTrigger("startRift", true).SetPicture("icon_missions_timeAttack");
		// Step 5 and chest level 3 are set before FillMissionLineup. The rest of the test relies
		// on the cops mission landing in slot 0 and the timed one in slot 1.
		SaveObject.Get<Progress>().lastStep = 5;
		SaveObject.Get<Progress>().chestLevel = 3;
		MissionPicker2.FillMissionLineup();
		MissionMaster2.BeginGameplaySession();
		Host.LoadAssets();
		Transform icons = ((GameObject)Object.Instantiate(Resources.Load("Scenes/UI"))).transform.Find("pauseHud/missionInHudPage/hud_missions");
		Transform cops = icons.GetChild(0), timed = icons.GetChild(1);
		Assert.False(cops.Find("flash").gameObject.activeSelf);
		Assert.False(cops.Find("popLeft").gameObject.activeSelf);

		// A plain mission flashes on every tick and pops the count left.
		MissionMaster2.Call("policeKilled");
		Assert.True(cops.Find("flash").gameObject.activeSelf);
		// A goal of 25 less one kill leaves 24.
		Assert.Equal("24", Part<tk2dTextMesh>(cops, "popLeft").text);
		Engine.Step(20);
		Assert.False(cops.Find("flash").gameObject.activeSelf);
		Assert.True(cops.Find("popLeft").gameObject.activeSelf);
		// The pop outlasts the flash: it is still up at 20 steps and gone by 90.
		Engine.Step(70);
		Assert.False(cops.Find("popLeft").gameObject.activeSelf);

		// A timed mission pops its seconds left and flashes only when it fails.
		MissionMaster2.Call("launch");
		Engine.Step(50);
		MissionMaster2.Increment("distanceCovered", 5000f);
		// The 45 s clock starts at the launch call. Fifty steps later the pop shows 44, and the
		// added distance does not flash the icon.
		Assert.Equal("44", Part<tk2dTextMesh>(timed, "popLeft").text);
		Assert.False(timed.Find("flash").gameObject.activeSelf);
		// startRift is the fail trigger set on the timed mission, so calling it makes the icon
		// flash.
		MissionMaster2.Call("startRift");
		Assert.True(timed.Find("flash").gameObject.activeSelf);
		Assert.Empty(Engine.exceptions);
	}
}
