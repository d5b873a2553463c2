using System.Linq;
using UnityEngine;
using Xunit;
using static FrontKit;

public class PinataTests {

	/// <summary>A card of the pinata page as its prefab holds it, asleep until drawn.</summary>
	static void Card(Transform page, string name) {
		GameObject g = new GameObject(name);
		g.SetActive(false);
		g.transform.parent = page;
		g.AddComponent<Collider2D>();
		Add<tk2dSprite>(g.transform, "core/back/rays");
		Add<tk2dSprite>(g.transform, "core/back/glow");
		GameObject discount = Node(g.transform, "core/discount");
		Node(discount.transform, "Rebates/youSave");
		Node(discount.transform, "Rebates/rebateParent").AddComponent<CenterMe>();
		Add<tk2dTextMesh>(discount.transform, "Rebates/rebateParent/rebatePrice");
		Add<tk2dTextMesh>(discount.transform, "title").gameObject.AddComponent<I2.Loc.Localize>();
		Add<tk2dSprite>(discount.transform, "frontBG");
		Add<tk2dSprite>(discount.transform, "item");
		GameObject cash = Node(g.transform, "core/cash");
		GameObject shards = Node(g.transform, "core/shards");
		foreach (GameObject core in new[] { cash, shards }) {
			Node(core.transform, "discountSpr").AddComponent<CenterMe>();
			Add<tk2dTextMesh>(core.transform, "discountSpr/discountText");
			Add<tk2dSprite>(core.transform, "item");
		}
		PinataCard card = g.AddComponent<PinataCard>();
		card.discountCore = discount;
		card.consumableCore = Node(g.transform, "core/condumable");
		card.cashCore = cash;
		card.candyShardsCore = shards;
		card.discountText = Add<tk2dTextMesh>(g.transform, "percent/text");
		card.cardBG = Add<tk2dSprite>(g.transform, "core/bg");
		card.colors = new Color[4];
	}

	/// <summary>The card page and the pinata page, as the scene holds them.</summary>
	static void Pages() {
		Transform cards = Root("sc_pinata", false).transform;
		cards.gameObject.AddComponent<UIPage>();
		for (int i = 1; i <= 7; i++) Card(cards, "bonusTicket" + i);
		Node(cards, "bonusPlaceStart");
		for (int i = 0; i <= 10; i++) Node(cards, "bonusPlace" + i).transform.position = new Vector3(100 * i, 0, 0);
		Node(cards, "pinataContinue").AddComponent<UIButton>().gameObject.SetActive(false);
		Transform pinata = Root("pinata", false).transform;
		pinata.gameObject.AddComponent<UIPage>();
		Node(pinata, "pinataButton").AddComponent<UIButton>();
		Node(pinata, "pop_getPinata/normalPinata");
		Node(pinata, "pop_getPinata/superPinata");
		Node(pinata, "pop_getPinata").AddComponent<PinataPage>();
		Root("uiCamera").AddComponent<Camera>();
	}

	static PinataCard[] Drawn() {
		return Object.FindObjectsOfType<PinataCard>().OrderBy(c => c.name).ToArray();
	}

	static void HitEightTimes() {
		for (int i = 0; i < 8; i++) {
			UI.GetButton("pinataButton").Select();
			Engine.Step();
		}
		Engine.Step(15);
	}

	[Fact]
	public void TheFreePinataCountsDownThenIsHitBreaksDrawsFourCardsThatFlipAndPayAndTheNextIsChained() {
		Engine.Reset();
		Progress prog = Front();
		Pages();
		KongStats ks = SaveObject.Get<KongStats>();
		prog.chestLevel = 2;
		SaveObject.Get<Times>().pinataTime = 3.5f;
		GameObject g = Root("pinataGetButton", false);
		g.transform.parent = Root("menu").transform;
		PinataGetButton button = g.AddComponent<PinataGetButton>();
		button.timeText = Add<tk2dTextMesh>(g.transform, "time");
		button.readyClip = Node(g.transform, "ready");
		button.notReadyClip = Node(g.transform, "notReady");
		button.notEnoughContent = Node(g.transform, "notEnough");
		button.normalContent = Node(g.transform, "normal");
		button.buttonContent = Node(g.transform, "content");
		g.SetActive(true);
		Engine.Step(61);
		Assert.Equal("00:00:02", button.timeText.text);
		Assert.False(button.readyClip.activeSelf);
		Assert.False(button.Select());
		Engine.Step(180);
		Assert.Equal("00:00:00", button.timeText.text);
		Assert.True(button.readyClip.activeSelf);

		// The no-ads purchase gives three pinatas at once when the free one is ready.
		ks.na = true;
		button.Select();
		Assert.True(UI.GetPage("pinata").isShown);

		HitEightTimes();
		PinataCard[] cards = Drawn();
		Assert.Equal(4, cards.Length);
		Assert.Equal(2, ks.nP);
		Assert.Equal(4, FPI.inst.loto.prevPrizes.Count);
		long gold = 0;
		int[] cash = ShopStats.chestCash[2];
		foreach (float prize in FPI.inst.loto.prevPrizes)
			if (prize < 0.5f) gold += cash[Mathf.Min((int)(prize * 10) - 1, cash.Length - 1)];
		Assert.Equal(gold, (long)prog.golds);
		// The drawn prizes weigh less, the others more.
		Assert.NotEqual(Loto.bonusPercentAppear, FPI.bonusPercentAppear);
		Assert.True(FPI.bonusPercentAppear.Sum(v => v.y) > Loto.bonusPercentAppear.Sum(v => v.y));

		Engine.Step(26);
		foreach (PinataCard card in cards) card.Select();
		Engine.Step(31);
		Assert.All(cards, c => Assert.False(c.available));
		Assert.True(UI.GetButton("pinataContinue").gameObject.activeSelf);

		UI.GetButton("pinataContinue").Select();
		Assert.False(UI.GetPage("pinata").isShown);
		Engine.Step(21);
		Assert.True(UI.GetPage("pinata").isShown);
		Assert.Equal(2, ks.nP);
	}

	[Fact]
	public void ASuperPinataDrawsSevenCards() {
		Engine.Reset();
		Front();
		Pages();
		SaveObject.Get<KongStats>().nSP = 1;
		FPI.inst.BeginPinataBought(true);
		HitEightTimes();
		Assert.Equal(7, Drawn().Length);
		Assert.Equal(0, SaveObject.Get<KongStats>().nSP);
	}
}
