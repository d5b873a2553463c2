using UnityEngine;
using Xunit;

public class NewGamePlusTests {

	[Fact]
	public void TimeTravelSpreadsTheTokensOverTheUpgradesStartsANewGameAndItsDebriefLeadsBackToTheShop() {
		Engine.Reset();
		Progress prog = SaveObject.Get<Progress>();
		prog.timeTravelUnlocked = true;
		prog.candiesTotal = 3;
		prog.recipePieces = 7;
		ShopTests.InShop();
		ShopTests.Tap("bt_newGamePlus");
		Transform page = UI.Get("sc_newGamePlus");
		System.Func<string, string> text = path => page.Find(path).GetComponent<tk2dTextMesh>().text;
		System.Action<string> tap = path => page.Find(path).GetComponent<UIButton>().Select();
		Assert.True(page.gameObject.activeSelf);
		Assert.Equal("3", text("CandyBarInShop/CenterMe2/numCandies"));
		// The candy bar centres its count; the candy icon beside it is left out and follows.
		Transform bar = page.Find("CandyBarInShop/CenterMe2");
		Assert.Equal(bar.position.x, bar.Find("numCandies").GetComponent<Renderer>().bounds.center.x, 3);
		Assert.Equal(-80, bar.Find("candyIcon").localPosition.x, 3);

		// The first press sends the free tokens into the pool.
		tap("bt_yesNewGamePlus");
		Engine.Step(200);
		Assert.Equal("0", text("CandyBarInShop/CenterMe2/numCandies"));
		Assert.Equal("3", text("centerMe/availableCandies"));
		tap("newGameTokenMult/raise");
		tap("newGameTokenMult/raise");
		tap("newGameMoneyMult/raise");
		tap("newGameMoneyMult/raise");
		Assert.Equal("2", text("newGameTokenMult/centerMe/level"));
		Assert.Equal("x3", text("newGameTokenMult/effect"));
		Assert.Equal("1", text("newGameMoneyMult/centerMe/level"));
		Assert.Equal("x2", text("newGameMoneyMult/effect"));
		// The emptied pool turns the button to its confirm face.
		Engine.Step(60);
		Assert.True(page.Find("bt_yesNewGamePlus/stage2").gameObject.activeSelf);

		tap("bt_yesNewGamePlus");
		Assert.Equal("3", UI.Get<tk2dTextMesh>("numToLosePieces").text);
		ShopTests.Tap("bt_confirmNewGamePlus");
		Assert.Equal(1, prog.ngp);
		Assert.Equal(2, prog.tokenMultiplierLevel);
		Assert.Equal(1, prog.cashMultFromNewGameLevel);
		Assert.Equal(Mission2State.accomplished, MissionMaster2.Get("achiev_17_title").state);
		Assert.Equal(4, prog.recipePieces);
		Assert.Equal(0L, (long)prog.golds);
		Assert.False(page.gameObject.activeSelf);

		// The new game's run ends on the New Game+ debrief, whose shop button opens the shop.
		ShopTests.Tap("bt_play");
		Assert.True(RunKit.PlayUntilShop());
		Transform debrief = UI.Get("sc_debrief2");
		Assert.Equal("2", debrief.Find("newGameMultiplier").GetComponent<tk2dTextMesh>().text);
		Assert.True(prog.golds > 0);
		Assert.Equal(UI.spacify(prog.golds), debrief.Find("fieldTotalCash").GetComponent<tk2dTextMesh>().text);
		Assert.Empty(Engine.exceptions);
	}
}
