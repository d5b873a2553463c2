/*
 * Plays one run to the shop, then a second in which the third slot's robber mission is pushed to
 * its goal, and waits for the debrief's missions page. It checks the page's three strips, the
 * tokens paid for accomplished missions, the Continue button that appears later, and that Continue
 * closes the page.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MissionPageTests {

	[Fact]
	public void TheDebriefsMissionsPageShowsItsStripsCollectsAnAccomplishedMissionAndContinueGoesOn() {
		Engine.Reset();
		RunKit.Start();
		Progress prog = SaveObject.Get<Progress>();
		// The first launch counts for no mission; the next run catches the robbers the third mission asks for.
		Assert.True(RunKit.PlayUntilShop());
		RunKit.Launch();
		Assert.Equal("robber0", MissionPicker2.GetSlot(2).mission.id);
		// Adding 12 robber kills directly is enough for robber0 to be accomplished by the debrief.
		MissionMaster2.Increment("robbearGroundKilled", 12f);
		Transform page = null;
		Assert.True(RunKit.StepUntil(() => {
			RunKit.player.Look();
			page = UI.Get("sc_missionsInDebrief1", true);
			return page != null && page.gameObject.activeSelf;
		}, 20000));
		Assert.Equal(3, page.GetComponentsInChildren<MissionStrip2>().Length);
		Assert.Equal("missions waiting on missions desc3", page.Find("descriptionForNoMission").GetComponent<I2.Loc.Localize>().mTerm);

		// Each accomplished mission (the robbers' and any the run did) pays its tokens.
		Mission2[] done = Enumerable.Range(0, 3).Select(i => MissionPicker2.GetSlot(i).mission).Where(m => m.state == Mission2State.accomplished).ToArray();
		Assert.Contains(done, m => m.id == "robber0");
		// Two steps later the payout is done. The token total equals the sum over the accomplished
		// missions, and robber0 has left slot 2.
		Engine.Step(2);
		Assert.Equal(done.Sum(m => (int)m.GetCustomData("numTokens")), prog.candiesTotal);
		Assert.NotEqual("robber0", MissionPicker2.GetSlot(2).mission.id);
		Assert.False(UI.Get("missionContinue1").gameObject.activeSelf);
		Engine.Step(40);
		Assert.True(UI.Get("missionContinue1").gameObject.activeSelf);
		Assert.Equal(3, page.GetComponentsInChildren<MissionStrip2>().Length);

		UI.GetButton("missionContinue1").Select();
		Assert.False(page.gameObject.activeSelf);
		Assert.False(UI.Get("missionContinue1").gameObject.activeSelf);
	}
}
