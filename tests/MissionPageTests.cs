using UnityEngine;
using Xunit;
using static FrontKit;

public class MissionPageTests {

	[Fact]
	public void AccomplishedMissionsAreCollectedTheSlotsRefilledAndContinueGoesOn() {
		Engine.Reset();
		Front();
		Progress prog = SaveObject.Get<Progress>();
		prog.lastStep = 5;
		new Mission2("doors1", "doorExit", 1f, 0, "doors", 2);
		new Mission2("doors2", "doorExit", 5f, 1, "doors", 3);
		new Mission2("kills", "policeKilled", 10f, 0, "cops", 1);
		MissionPicker2.FillMissionLineup();
		MissionMaster2.Call("doorExit");
		Assert.Equal(Mission2State.accomplished, MissionPicker2.GetSlot(0).mission.data.state);

		Transform page = Root("sc_missionsInDebrief", false).transform;
		page.gameObject.AddComponent<UIPage>();
		page.gameObject.AddComponent<MissionPageForDebrief>();
		Add<I2.Loc.Localize>(page, "descriptionForNoMission");
		Add<I2.Loc.Localize>(page, "descriptionForNoMission2");
		Node(null, "missionContinue1").AddComponent<UIButton>().gameObject.SetActive(false);
		// As the debrief shows it.
		Master.caller.Call("ShowMissionStrips");
		UI.GetPage("sc_missionsInDebrief").Show();
		Assert.Equal("missions waiting on missions desc2", page.Find("descriptionForNoMission").GetComponent<I2.Loc.Localize>().mTerm);

		Engine.Step(2);
		Assert.Equal(2, prog.candiesTotal);
		Assert.Equal("doors2", MissionPicker2.GetSlot(0).mission.id);
		Assert.Equal("kills", MissionPicker2.GetSlot(1).mission.id);
		Assert.False(UI.Get("missionContinue1").gameObject.activeSelf);
		Engine.Step(40);
		Assert.True(UI.Get("missionContinue1").gameObject.activeSelf);

		UI.GetButton("missionContinue1").Select();
		Assert.False(UI.GetPage("sc_missionsInDebrief").isShown);
		Assert.False(UI.Get("missionContinue1").gameObject.activeSelf);
	}
}
