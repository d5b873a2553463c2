using UnityEngine;
using Xunit;
using static FrontKit;

public class NewGamePlusTests {

	static Transform Stripe(Transform page, string name) {
		Transform s = Node(page, name).transform;
		foreach (string b in new[] { "lower", "raise" }) {
			Node(s, b).AddComponent<UIButton>();
			Add<MeshRenderer>(s, b + "/shader");
		}
		Add<tk2dTextMesh>(s, "centerMe/level");
		Add<tk2dTextMesh>(s, "effect");
		return s;
	}

	static void Tap(string path) {
		GameObject.Find(path).GetComponent<UIButton>().Select();
	}

	[Fact]
	public void FreeTokensFlyIntoThePoolAreSpreadOverTheUpgradesAndConfirmed() {
		Engine.Reset();
		RunKit.Start();
		Progress prog = SaveObject.Get<Progress>();
		prog.candiesTotal = 3;
		prog.recipePieces = 7;

		Transform page = Root("sc_newGamePlus", false).transform;
		page.gameObject.AddComponent<NewGamePlusShop>();
		foreach (string s in new[] { "newGameTokenMult", "newGameStartMoney", "newGameMoneyMult", "newGameOverclock" }) Stripe(page, s);
		foreach (string t in new[] { "centerMe1/candyMultiplier", "CenterMe2/candyBase", "CenterMe3/candyProduct" }) Add<tk2dTextMesh>(page, "candidustZone/" + t);
		Add<tk2dTextMesh>(page, "centerMe/availableCandies");
		Node(page, "centerMe/candy").transform.position = new Vector3(0, 300, 0);
		Transform yes = Node(page, "bt_yesNewGamePlus").transform;
		yes.gameObject.AddComponent<UIButton>();
		Node(yes, "stage1");
		Node(yes, "stage2");
		Add<MeshRenderer>(yes, "shader");
		Transform bar = Root("CandyBarInShop").transform;
		Add<tk2dTextMesh>(bar, "CenterMe2/numCandies");
		bar.gameObject.AddComponent<CandyBar>();
		Node(null, "timeTravelUnwrap");
		Node(null, "readyToTimeTravel");

		UI.GetPage("sc_newGamePlus").Show();
		Assert.Equal("3", Text(bar, "CenterMe2/numCandies"));
		Tap("bt_yesNewGamePlus");
		Engine.Step(200);
		Assert.Equal("0", Text(bar, "CenterMe2/numCandies"));
		NewGamePlusShop shop = page.GetComponent<NewGamePlusShop>();
		Assert.Equal(3, shop.numAvailableCandies);
		Assert.Equal("3", Text(page, "centerMe/availableCandies"));

		Tap("sc_newGamePlus/newGameTokenMult/raise");
		Tap("sc_newGamePlus/newGameTokenMult/raise");
		Tap("sc_newGamePlus/newGameMoneyMult/raise");
		Tap("sc_newGamePlus/newGameMoneyMult/raise");
		Assert.Equal("2", Text(page, "newGameTokenMult/centerMe/level"));
		Assert.Equal("x3", Text(page, "newGameTokenMult/effect"));
		Assert.Equal("1", Text(page, "newGameMoneyMult/centerMe/level"));
		Assert.Equal(0, shop.numAvailableCandies);
		// The emptied pool brings the button back on its confirm face.
		Engine.Step(60);
		Assert.True(yes.Find("stage2").gameObject.activeSelf);

		Tap("sc_newGamePlus/bt_yesNewGamePlus");
		Assert.True(UI.GetPage("pop_confirmNewGamePlus").isShown);
		Assert.Equal("4", UI.Get<tk2dTextMesh>("numToLosePieces").text);
		Tap("bt_confirmNewGamePlus");
		Assert.Equal(2, prog.tokenMultiplierLevel);
		Assert.Equal(1, prog.cashMultFromNewGameLevel);
		Assert.Equal(0, prog.overclockLevel);
		Assert.Equal(1, prog.ngp);
		Assert.Equal(Mission2State.accomplished, MissionMaster2.Get("achiev_17_title").state);
		Assert.Equal(3, prog.recipePieces);
		Assert.Equal(0, FPI.GetAmountOfFreeCandies());
		Assert.False(UI.GetPage("sc_newGamePlus").isShown);
	}
}
