/*
 * Plays one run to its end and walks through the debrief. It covers the unlock pop-ups, the
 * mission screen, the cash count with the pickpocket multiplier and the single credit to the
 * save's gold. It ends with the shop's play button starting a fresh session.
 */
using UnityEngine;
using Xunit;

public class DebriefTests {
	[Fact]
	public void TheRunsCashIsCountedThroughTheCardsAndCreditedOnceAfterTheUnlocksThenTheShopStartsTheNextRun() {
		Engine.Reset();
		MainChar hero = RunKit.Launched(metTheLevelItems: true);
		hero.pickpocket = 1.5f;
		GameMaster.playerStats.specialEvents.Add(SpecialEvent.NewChest);
		GameMaster.playerStats.specialEvents.Add(SpecialEvent.ThirdDoorPassed);
		Assert.True(RunKit.StepUntil(() => hero.finished2));
		Progress prog = SaveObject.Get<Progress>();
		long gold = prog.golds;
		Assert.Equal(GameHelper.instance.distance, prog.bestDistance);

		// The unlock pop-ups come one after another.
		UIBBPopup popup = UI.Get<UIBBPopup>("pop_forDebrief");
		Assert.True(RunKit.StepUntil(() => popup.GetComponent<UIPage>().isShown, 200));
		Assert.Equal("unlock strength title", popup.shownTitle);
		// Set between the two pop-ups, this is the cash the count below works from.
		GameMaster.playerStats.killMoney = 1000;
		UI.GetButton("bt_close", true).Select();
		// Closing the first pop-up leaves the same page shown, now with the second unlock's title.
		Assert.True(popup.GetComponent<UIPage>().isShown);
		Assert.Equal("unlock luck title", popup.shownTitle);
		Assert.True(prog.isStrengthUnlocked && prog.isLuckUnlocked);
		UI.GetButton("bt_close", true).Select();
		Assert.True(RunKit.StepUntil(() => UI.Get("missionContinue1").gameObject.activeSelf, 200));
		UI.GetButton("missionContinue1").Select();

		// The cash count: pickpocket card, x1.5, credited to the gold once; the best distance shown.
		Assert.True(RunKit.StepUntil(() => UI.GetPage("allButtons").isShown, 300));
		// If killMoney is still the 1000 set above, this is (long)(1000 * 1.5f) = 1500.
		long total = (long)(GameMaster.playerStats.killMoney * 1.5f);
		Assert.True(UI.Get<UIDebriefCard>("pickpocketCard").shown);
		Assert.Equal("1.5", UI.Get<tk2dTextMesh>("fieldTotalMultiplier").text);
		Assert.Equal(UI.spacify(total), UI.Get<tk2dTextMesh>("fieldTotalCashThisRun").text);
		Assert.Equal(gold + total, (long)prog.golds);
		Assert.NotNull(Object.FindObjectOfType<HiDistance>());
		Engine.Step(120);
		// The gold is unchanged after 120 more frames, so the run's cash was credited only once.
		Assert.Equal(gold + total, (long)prog.golds);

		// The shop, and from it the next run.
		UI.GetButton("bt_GoToShopInDebrief").Select();
		Assert.True(UI.GetPage("sc_shop").isShown);
		GameHelper session = GameHelper.instance;
		UI.GetButton("bt_play").Select();
		Engine.Step(2);
		Assert.False(UI.GetPage("sc_shop").isShown);
		// Play replaced the session object and set up an unlaunched hero and a ring opponent.
		Assert.NotSame(session, GameHelper.instance);
		Assert.False(MainChar.instance.launched);
		Assert.NotNull(BasicRingOpponent.inst);
		Assert.DoesNotContain(Engine.logs, l => l.StartsWith("Error"));
	}
}
