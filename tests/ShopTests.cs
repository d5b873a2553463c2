using System.Linq;
using UnityEngine;
using Xunit;

public class ShopTests {

	internal static void Tap(string button) {
		UI.GetButton(button).Select();
	}

	internal static Transform Shop(string path) {
		return UI.Get("sc_shop").Find(path);
	}

	internal static string Text(string path) {
		return Shop(path).GetComponent<tk2dTextMesh>().text;
	}

	/// <summary>The start, then a run played through the debrief to its shop button, which opens the
	/// shop, where the player stays; gives the player's progress.</summary>
	internal static Progress InShop() {
		RunKit.Start();
		RunKit.Launch();
		Assert.True(RunKit.StepUntil(() => {
			if (UI.Get("allButtons", true).gameObject.activeInHierarchy) return true;
			RunKit.player.Look();
			return false;
		}, 20000));
		Tap("bt_GoToShopInDebrief");
		return SaveObject.Get<Progress>();
	}

	[Fact]
	public void AnUpgradeIsBoughtWithItsButtonsUntilTheGoldRunsOutAndAConsumableWithAPopTart() {
		Engine.Reset();
		SaveObject.Get<Progress>().consumablesAvailable = true;
		SaveObject.Get<Progress>().popTarts = 1;
		Progress prog = InShop();
		long gold = prog.golds;
		int keys = prog.numKeys;
		Assert.True(gold >= ShopStats.upgradeCosts[0] + ShopStats.upgradeCosts[1]);
		Assert.Equal(UI.spacify(gold), Text("gold"));
		Assert.Equal("1", Text("numPopTarts"));

		// Each level is bought at its price from the table, shown in the panel, while the gold lasts.
		Tap("bounciness");
		Assert.Equal("bounciness", Text("shopItemExtension/title"));
		int level = 0;
		for (; ShopStats.upgradeCosts[level] <= gold; level++) {
			Assert.Equal(UI.spacify(ShopStats.upgradeCosts[level]), Text("shopItemExtension/price"));
			Tap("buyButton");
			gold -= ShopStats.upgradeCosts[level];
		}
		Assert.Equal(level, (int)prog.bounciness);
		Assert.Equal(gold, (long)prog.golds);
		Assert.Equal(level.ToString(), Text("upgrades/bounciness/level"));
		Assert.Equal(UI.spacify(ShopStats.upgradeCosts[level]), Text("shopItemExtension/price"));
		Assert.Equal(UI.spacify(gold), Text("gold"));
		// Each purchase gives a chest key, which flies to the HUD's key icon.
		Assert.Equal(keys + level, prog.numKeys);
		Engine.Step(60);
		Assert.Equal((keys + level).ToString(), UI.Get("keySymb").GetComponentInChildren<tk2dTextMesh>().text);

		// The next level's price is more than the gold left: nothing is bought.
		Assert.False(Shop("upgrades/bounciness/buyable").gameObject.activeSelf);
		Tap("buyButton");
		Assert.Equal(level, (int)prog.bounciness);
		Assert.Equal(gold, (long)prog.golds);

		// A consumable is bought by a tap, with a pop-tart; without one the tap buys nothing.
		Tap("chiliBomb");
		Tap("chiliBomb");
		Assert.Equal(1, (int)prog.chiliBomb);
		Assert.Equal(0, (int)prog.popTarts);
		Assert.Equal(gold, (long)prog.golds);
		Assert.Equal("1", Text("consumables/chiliBomb/level"));
		Assert.Equal("0", Text("numPopTarts"));
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void TheChestIsBoughtLevelByLevelItsSecondLevelOpensThePinataButtonAndItsLevelsOpenTheirMissions() {
		Engine.Reset();
		Progress prog = InShop();
		PinataGetButton pinata = UI.Get<PinataGetButton>("bt_pinata");
		Assert.True(pinata.notEnoughContent.activeSelf);
		prog.golds = 1000000;
		Tap("chestLevel");
		// Each level at its price, up to the chest's last row of cash prizes; the pinata opens at level 2.
		for (int level = 0; level < ShopStats.chestCash.Length - 1; level++) {
			Assert.Equal(UI.spacify(ShopStats.chestCosts[level]), Text("shopItemExtension/price"));
			Tap("buyButton");
			Assert.Equal(level + 1, (int)prog.chestLevel);
			Assert.Equal(level < 1, pinata.notEnoughContent.activeSelf);
			Assert.Equal(level >= 1, pinata.normalContent.activeSelf);
		}
		long gold = prog.golds;
		Tap("buyButton");
		Assert.Equal(ShopStats.chestCash.Length - 1, (int)prog.chestLevel);
		Assert.Equal(gold, (long)prog.golds);

		// A mission done in the next run makes room, and the missions page brings in one the chest opens.
		Tap("bt_play");
		RunKit.Launch();
		MissionMaster2.Increment("robbearGroundKilled", 12f);
		Assert.True(RunKit.PlayUntilShop());
		Assert.Equal("distanceUnhurt0", MissionPicker2.GetSlot(2).mission.id);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void NothingIsBoughtAtTheMaximumOrWhileLockedAndAfterAKnockOutOnlyTheNextOpponent() {
		Engine.Reset();
		Progress prog = SaveObject.Get<Progress>();
		prog.speedometer = 10;
		InShop();
		prog.golds = 100000;
		// Strength waits for its level item's pop-up, which the first run may have shown.
		prog.isStrengthUnlocked = false;
		Master.caller.Call("shopUpdated");
		Assert.Equal("max level", Text("upgrades/speedometer/prices/sale/price"));
		Assert.Equal("MAX", Text("upgrades/speedometer/level"));
		Assert.Equal("locked", Text("upgrades/strength/prices/sale/price"));
		foreach (string item in new[] { "speedometer", "strength", "opponent2" }) {
			Tap(item);
			Tap("buyButton");
		}
		Assert.Equal(10, (int)prog.speedometer);
		Assert.Equal(0, (int)prog.strength);
		Assert.Equal(0, (int)prog.opponent2);
		Assert.Equal(100000L, (long)prog.golds);

		// The first knock-out's tutorial: only the next opponent can be bought, and buying it ends it.
		FPI.inst.firstOpponentTuto = true;
		prog.opponentsAvailable = true;
		Master.caller.Call("shopUpdated");
		Tap("oil");
		Tap("buyButton");
		Assert.Equal(0, (int)prog.oil);
		Tap("opponent2");
		Tap("buyButton");
		Assert.Equal(1, (int)prog.opponent2);
		Assert.Equal(99500L, (long)prog.golds);
		Assert.False(FPI.inst.firstOpponentTuto);
	}

	[Fact]
	public void ADiscountShowsItsTicketLowersThePriceAndIsUsedUpByThePurchase() {
		Engine.Reset();
		Progress prog = InShop();
		prog.golds = 1000;
		ShopItem.AddDiscount("oil", 0.25f);
		Master.caller.Call("shopUpdated");
		Assert.Equal("75", Text("upgrades/oil/prices/sale/price"));
		Assert.Equal("25%", Text("upgrades/oil/discount"));
		tk2dTextMesh[] tickets = Shop("upgrades/oil/tickets").GetComponentsInChildren<tk2dTextMesh>();
		Assert.Equal(new[] { "-25%" }, tickets.Select(t => t.text));
		Assert.Equal(150, tickets[0].transform.parent.localPosition.x, 3);

		Tap("oil");
		Assert.Equal("100", Text("shopItemExtension/price"));
		Assert.Equal("75", Text("shopItemExtension/prices/sale/price"));
		Tap("buyButton");
		Assert.Equal(925L, (long)prog.golds);
		Assert.False(prog.discounts.ContainsKey("oil"));
		Assert.Equal("", Text("upgrades/oil/discount"));
		Assert.Empty(Shop("upgrades/oil/tickets").GetComponentsInChildren<DiscountTicket>());
	}

	[Fact]
	public void ANewRiftTakesOverclockedLevelsBackToTheNormalMaximum() {
		Engine.Reset();
		Progress prog = SaveObject.Get<Progress>();
		prog.buffedOut = true;
		prog.overclockLevel = 2;
		prog.overclockPrice = 2;
		prog.strength = 10;
		prog.isStrengthUnlocked = true;
		InShop();
		prog.golds = 10000000;
		// Past its ten levels the item is overclocked, up to two more.
		Tap("strength");
		Tap("buyButton");
		Assert.Equal(11, (int)prog.strength);
		Assert.True(Shop("shopItemExtension/LevelsOverclock").gameObject.activeSelf);

		Master.caller.Call("NewRift");
		Assert.Equal(10, (int)prog.strength);
		Assert.Equal(0, prog.overclockPrice);
	}
}
