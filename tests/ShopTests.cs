using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static FrontKit;

public class ShopTests {

	/// <summary>A shop item of the grid as its prefab holds it; it wakes when its tab does.</summary>
	internal static ShopItem Item(Transform tab, string stat, int[] costs, bool consumable = false, string available = null) {
		GameObject g = new GameObject(stat);
		g.SetActive(false);
		g.AddComponent<tk2dSprite>();
		g.AddComponent<ShopItemPartButton>();
		g.AddComponent<ShopItemPartButtonScript>();
		Add<tk2dSprite>(g.transform, "graph").SetSprite("ui_shop_bb_" + stat);
		Node(g.transform, "buyable");
		Part<ShopItemPartShowLevel>(g.transform, "level");
		Part<ShopItemPartPrice>(g.transform, "prices/full/price");
		Part<ShopItemPartDiscount>(g.transform, "discount");
		GameObject zone = new GameObject("tickets");
		Node(zone.transform, "discountSpan").transform.localPosition = new Vector3(300, 0, 0);
		zone.AddComponent<DiscountZone>();
		zone.transform.parent = g.transform;
		ShopItem item = consumable ? g.AddComponent<ConsumableButton>() : g.AddComponent<ShopItem>();
		item.stat = stat;
		item.consumable = consumable;
		item.availableVariable = available;
		Set(item, "costs", costs);
		Set(item, "title", new[] { stat + " title" });
		Set(item, "description", new[] { stat + " desc" });
		g.transform.parent = tab;
		g.SetActive(true);
		return item;
	}

	/// <summary>The shop page: the detail panel with its buy button, the gold field and a tab.</summary>
	internal static Transform Shop() {
		Transform shop = Root("sc_shop").transform;
		Transform panel = Node(shop, "shopItemExtension").transform;
		Part<ShopItemPartTitle>(panel, "title");
		Part<ShopItemPartPrice>(panel, "prices/full/price");
		Node(panel, "Levels");
		Node(panel, "LevelsOverclock");
		GameObject buy = Node(panel, "buyButton");
		buy.AddComponent<ShopItemBuyButton>();
		ShopItemBuyButtonScript script = buy.AddComponent<ShopItemBuyButtonScript>();
		script.shader = Add<MeshRenderer>(buy.transform, "shader");
		panel.gameObject.AddComponent<ShopItemExtension>();
		Add<tk2dTextMesh>(shop, "gold").gameObject.AddComponent<ShopMoneyField>();
		Node(shop, "mainShop");
		return shop;
	}

	internal static void Tap(Component c) {
		c.GetComponent<UIButton>().Select();
	}

	[Fact]
	public void TappedItemOpensInThePanelAndBuyingRaisesItsLevelTakesTheGoldAndGivesAKey() {
		Engine.Reset();
		Progress prog = Front();
		prog.golds = 250;
		Transform shop = Shop();
		ShopItem item = Item(shop.Find("mainShop"), "bounciness", new[] { 100, 200, 300 });
		Engine.Step(2);
		Assert.Equal("0", Text(item.transform, "level"));
		Assert.Equal("100", Text(item.transform, "prices/full/price"));
		Assert.True(item.transform.Find("buyable").gameObject.activeSelf);
		Assert.Equal("250", Text(shop, "gold"));

		Tap(item);
		Transform panel = shop.Find("shopItemExtension");
		Assert.Equal("bounciness title", Text(panel, "title"));
		Assert.Equal("100", Text(panel, "prices/full/price"));

		Tap(panel.Find("buyButton"));
		Assert.Equal(1, (int)prog.bounciness);
		Assert.Equal(150L, (long)prog.golds);
		Assert.Equal(1, prog.numKeys);
		// Every display follows "shopUpdated".
		Assert.Equal("1", Text(item.transform, "level"));
		Assert.Equal("200", Text(item.transform, "prices/full/price"));
		Assert.Equal("200", Text(panel, "prices/full/price"));
		Assert.Equal("150", Text(shop, "gold"));
		Assert.Single(Object.FindObjectsOfType<KeyForChest>());

		// 150 gold does not pay 200: nothing is bought.
		Tap(panel.Find("buyButton"));
		Assert.Equal(1, (int)prog.bounciness);
		Assert.Equal(150L, (long)prog.golds);
		Assert.False(item.transform.Find("buyable").gameObject.activeSelf);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void NothingIsBoughtAtTheMaximumOrWhileLocked() {
		Engine.Reset();
		Progress prog = Front();
		prog.golds = 10000;
		prog.bounciness = 2;
		Transform shop = Shop();
		ShopItem maxed = Item(shop.Find("mainShop"), "bounciness", new[] { 100, 200 });
		ShopItem locked = Item(shop.Find("mainShop"), "barrel", new[] { 100, 200 }, available: "isBarrelUnlocked");
		Engine.Step(2);
		Assert.Equal("MAX", Text(maxed.transform, "level"));
		Assert.Equal("max level", Text(maxed.transform, "prices/full/price"));
		Assert.Equal("locked", Text(locked.transform, "prices/full/price"));

		foreach (ShopItem item in new[] { maxed, locked }) {
			Tap(item);
			Tap(shop.Find("shopItemExtension/buyButton"));
		}
		Assert.Equal(2, (int)prog.bounciness);
		Assert.Equal(0, (int)prog.barrel);
		Assert.Equal(10000L, (long)prog.golds);
		Assert.Equal(0, prog.numKeys);
	}

	[Fact]
	public void ADiscountShowsItsTicketLowersThePriceAndIsUsedUpByThePurchase() {
		Engine.Reset();
		Progress prog = Front();
		prog.golds = 1000;
		Transform shop = Shop();
		ShopItem item = Item(shop.Find("mainShop"), "oil", new[] { 400, 800 });
		Engine.Step(2);
		ShopItem.AddDiscount("oil", 0.25f);
		Master.caller.Call("shopUpdated");
		Assert.Equal("300", Text(item.transform, "prices/full/price"));
		Assert.Equal("25%", Text(item.transform, "discount"));
		tk2dTextMesh[] tickets = item.transform.Find("tickets").GetComponentsInChildren<tk2dTextMesh>();
		Assert.Equal(new[] { "-25%" }, tickets.Select(t => t.text));
		Assert.Equal(150, tickets[0].transform.parent.localPosition.x, 3);

		Tap(item);
		Tap(shop.Find("shopItemExtension/buyButton"));
		Assert.Equal(700L, (long)prog.golds);
		Assert.False(prog.discounts.ContainsKey("oil"));
		Assert.Equal("", Text(item.transform, "discount"));
		Assert.Empty(item.transform.Find("tickets").GetComponentsInChildren<DiscountTicket>());
	}

	[Fact]
	public void AConsumableIsBoughtWithAPopTartByTappingIt() {
		Engine.Reset();
		Progress prog = Front();
		prog.golds = 1000;
		prog.popTarts = 1;
		Transform shop = Shop();
		ShopItem chili = Item(Node(shop, "consumableShop").transform, "chiliBomb", new[] { 1 }, consumable: true);
		Engine.Step(2);

		Tap(chili);
		Assert.Equal(1, (int)prog.chiliBomb);
		Assert.Equal(0, (int)prog.popTarts);
		Assert.Equal(1000L, (long)prog.golds);
		Assert.Equal("1", Text(chili.transform, "level"));
		// Without a pop-tart the tap buys nothing.
		Tap(chili);
		Assert.Equal(1, (int)prog.chiliBomb);
	}

	[Fact]
	public void ANewRiftTakesOverclockedLevelsBackToTheNormalMaximum() {
		Engine.Reset();
		Progress prog = Front();
		prog.buffedOut = true;
		prog.overclockLevel = 2;
		prog.overclockPrice = 2;
		prog.golds = 10000000;
		prog.strength = 3;
		Transform shop = Shop();
		ShopItem item = Item(shop.Find("mainShop"), "strength", new[] { 100, 200, 300 });
		item.overclockable = true;
		Engine.Step(2);
		// Past its three levels the item is overclocked, up to two more.
		Tap(item);
		Tap(shop.Find("shopItemExtension/buyButton"));
		Assert.Equal(4, (int)prog.strength);
		Assert.True(shop.Find("shopItemExtension/LevelsOverclock").gameObject.activeSelf);

		Master.caller.Call("NewRift");
		Assert.Equal(3, (int)prog.strength);
		Assert.Equal(0, prog.overclockPrice);
	}
}
