/*
 * Opens the shop's mods page through its button and checks that it lists one ModEntry row per
 * Mod.mods entry, in the same order. It then checks that the reverseScreen row's switch turns its
 * check on. A run started afterwards has GameHelper's reverseScreen set and rainbowFlavored off,
 * with the HUD length counter flipped to an x scale of -1.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ModsTests {

	[Fact]
	public void TheShopsModsPageListsTheModsAndASwitchedModShowsInTheNextRun() {
		Engine.Reset();
		ShopTests.InShop();
		UI.GetButton("bt_mods").Select();
		Assert.True(UI.GetPage("sc_mods").isShown);
		ModEntry[] rows = UI.GetPage("sc_mods").GetComponentsInChildren<ModEntry>();
		Assert.Equal(Mod.mods.Select(m => m.id), rows.Select(r => r.mod.id));
		Assert.Equal(-230, rows[2].transform.localPosition.y, 3);
		ModEntry reverse = rows.Single(r => r.mod.id == "reverseScreen");
		Assert.Equal("mod reverseScreen title", reverse.transform.Find("title").GetComponent<tk2dTextMesh>().text);
		Assert.False(reverse.transform.Find("check").gameObject.activeSelf);

		reverse.transform.Find("switch").GetComponent<UIButton>().Select();
		Assert.True(reverse.transform.Find("check").gameObject.activeSelf);
		RunKit.Close("sc_mods");
		UI.GetButton("bt_play").Select();
		RunKit.Launch();
		Assert.True(GameHelper.instance.reverseScreen);
		Assert.False(GameHelper.instance.rainbowFlavored);
		Assert.Equal(-1, UI.Get("hud_lengthThisRun", true).localScale.x);
	}
}
