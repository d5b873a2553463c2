/*
 * Tests the pinata. ToTheShop plays a run to the shop with chestLevel set to 2 after the start.
 * HitAndFlip taps the pinata button eight times, waits for the cards, selects each one and checks
 * that none is left available. Each test then checks the cards drawn, the prizes recorded in
 * FPI.inst.loto.prevPrizes and what they paid into Progress. Tests that open free pinatas set
 * ks.na first, and FPI.bonusPercentAppear is replaced to steer which kind of card is drawn.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class PinataTests {

	/// <summary>
	/// Sorting by name gives a stable order, since FindObjectsOfType returns objects in no set
	/// order.
	/// </summary>
	static PinataCard[] Drawn() {
		return Object.FindObjectsOfType<PinataCard>().OrderBy(c => c.name).ToArray();
	}

	/// <summary>From the start to the shop with the chest at level 2 (a later player's save), where the
	/// free pinata is ready.</summary>
	static KongStats ToTheShop() {
		Engine.Reset();
		RunKit.Start();
		SaveObject.Get<Progress>().chestLevel = 2;
		Assert.True(RunKit.PlayUntilShop());
		return SaveObject.Get<KongStats>();
	}

	/// <summary>The player hits the pinata until it bursts and the cards come out, then picks them.</summary>
	static PinataCard[] HitAndFlip() {
		Assert.True(UI.GetPage("pinata").isShown);
		for (int i = 0; i < 8; i++) {
			UI.GetButton("pinataButton").Select();
			Engine.Step();
		}
		Engine.Step(15 + 26);
		PinataCard[] cards = Drawn();
		foreach (PinataCard card in cards) Assert.True(card.Select());
		Engine.Step(31);
		Assert.All(cards, c => Assert.False(c.available));
		return cards;
	}

	[Fact]
	public void TheLevelsPinataRewardOpensInTheRunsDebriefAndThePlayerGoesOnToTheShop() {
		Engine.Reset();
		RunKit.Start();
		var caught = SaveObject.Get<Progress>().listOfCaughtSpecials;
		// The reward is the level's item 11 (RewardPinata).
		for (int run = 0; run < 6 && !caught.Contains(11); run++) Assert.True(RunKit.PlayUntilShop());
		Assert.Contains(11, caught);
		Assert.Equal(4, FPI.inst.loto.prevPrizes.Count);
		Assert.Equal(0, SaveObject.Get<KongStats>().nP);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void TheShopsPinataButtonOffersTheSuperPinatasThenWithNoAdsOpensThreeFreePinatasWhoseCardsFlipAndPay() {
		KongStats ks = ToTheShop();
		PinataGetButton button = UI.Get<PinataGetButton>("bt_pinata");
		Assert.True(button.readyClip.activeSelf);
		Assert.True(button.Select());
		Assert.True(UI.GetPage("sc_timedPinatas").isShown);
		Assert.Equal("??", UI.Get<tk2dTextMesh>("price").text);
		RunKit.Close("sc_timedPinatas");

		// The test's own no-ads purchase.
		ks.na = true;
		button.Select();
		long gold = SaveObject.Get<Progress>().golds;
		Assert.Equal(4, HitAndFlip().Length);
		Assert.Equal(2, ks.nP);
		int[] cash = ShopStats.chestCash[2];
		// Prizes below 0.5 pay cash from the chest-level-2 table, at index prize times 10 minus 1,
		// clamped to the last entry. For example, 0.3 gives (int)3, so index 2. The summed cash
		// added to the gold read before flipping must equal the saved golds.
		foreach (float prize in FPI.inst.loto.prevPrizes)
			if (prize < 0.5f) gold += cash[Mathf.Min((int)(prize * 10) - 1, cash.Length - 1)];
		Assert.Equal(gold, (long)SaveObject.Get<Progress>().golds);

		UI.GetButton("pinataContinue").Select();
		Assert.False(UI.GetPage("pinata").isShown);
		Engine.Step(61);
		Assert.True(UI.GetPage("pinata").isShown);
		// The next free pinata comes in 4 hours.
		Assert.StartsWith("03:59:", button.timeText.text);
		// While the timer runs, Select returns false and opens nothing.
		Assert.False(button.Select());
	}

	[Fact]
	public void APinataOfConsumableCardsFlipsAndThePlayerGoesOn() {
		KongStats ks = ToTheShop();
		ks.na = true;
		Progress prog = SaveObject.Get<Progress>();
		int had = (int)prog.chiliBomb + (int)prog.fuelFajita + (int)prog.paparazziPepper;
		// With only these entries, whose x is 3, 4 or 5, every card of the three pinatas is a
		// consumable, and together they add 12 to the chiliBomb, fuelFajita and paparazziPepper
		// counts.
		FPI.bonusPercentAppear = new List<Vector2> { new Vector2(3, 12), new Vector2(4, 12), new Vector2(5, 12) };
		UI.GetButton("bt_pinata").Select();
		for (int pinata = 0; pinata < 3; pinata++) {
			PinataCard[] cards = HitAndFlip();
			Assert.All(cards, c => Assert.True(c.transform.Find("core/condumable").gameObject.activeSelf));
			UI.GetButton("pinataContinue").Select();
			// The 21 steps after pinataContinue bring up the next pinata; after the third,
			// sc_pinata is closed.
			Engine.Step(21);
		}
		Assert.Equal(had + 12, (int)prog.chiliBomb + (int)prog.fuelFajita + (int)prog.paparazziPepper);
		Assert.False(UI.GetPage("sc_pinata").isShown);
		UI.GetButton("bt_play").Select();
		RunKit.Launch();
		Assert.True(MainChar.instance.launched);
	}

	[Fact]
	public void EachDrawnDiscountCardDiscountsAnItemTheShopStillSells() {
		KongStats ks = ToTheShop();
		ks.na = true;
		FPI.bonusPercentAppear = new List<Vector2> { new Vector2(0.6f, 12), new Vector2(3, 12) };
		UI.GetButton("bt_pinata").Select();
		PinataCard[] cards = HitAndFlip();
		// Prizes from 0.5 up to, but not including, 0.9 are discount cards. Each one adds one
		// entry to Progress.discounts, keyed by the stat of a shop item that is still available
		// and not at max level.
		int drawn = FPI.inst.loto.prevPrizes.Count(p => p >= 0.5f && p < 0.9f);
		Assert.True(drawn > 0);
		Assert.Equal(drawn, cards.Count(c => c.transform.Find("core/discount").gameObject.activeSelf));
		// Once the rare ones have shaken and flipped, only the discount cards show a percent.
		Engine.Step(60);
		Assert.True(drawn < cards.Length);
		Assert.All(cards, c => Assert.Equal(c.transform.Find("core/discount").gameObject.activeSelf, c.discountText.gameObject.activeInHierarchy));
		var discounts = SaveObject.Get<Progress>().discounts;
		Assert.Equal(drawn, discounts.Values.Sum(l => l.Count));
		var sold = UI.Get("sc_shop").GetComponentsInChildren<ShopItem>(true).Where(i => i.isAvailable && !i.isMaxLevel).Select(i => i.stat);
		Assert.All(discounts.Keys, stat => Assert.Contains(stat, sold));
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void BelowChestLevelTwoThePinataButtonSaysThePinataIsUnavailableAndThePlayerClosesIt() {
		Engine.Reset();
		ShopTests.InShop();
		Assert.True(UI.GetButton("bt_pinata").Select());
		RunKit.Close("pop_pinataUnavailable");
	}

	[Fact]
	public void ASuperPinataDrawsSevenCards() {
		KongStats ks = ToTheShop();
		// The test's own purchases: no ads and super pinatas.
		ks.na = ks.sp = true;
		UI.GetButton("bt_pinata").Select();
		Assert.Equal(7, HitAndFlip().Length);
	}
}
