using System;
using UnityEngine;

/// <summary>Starts the game as the example does (its asset table and start) and plays it.</summary>
static class RunKit {
	public static Host.Player player;

	/// <summary>The game's start on the example's assets, up to the hero waiting in the ring.</summary>
	public static void Start() {
		Host.LoadAssets();
		new GameObject("GameStart").AddComponent<GameStart>();
		player = new Host.Player(s => { });
		Engine.Step(2);
	}

	/// <summary>The start, then the player's launch; gives the hero. A player who met the level's
	/// items (ids 1 to 14) in earlier runs meets none of them again.</summary>
	public static MainChar Launched(bool metTheLevelItems = false) {
		if (metTheLevelItems) SaveObject.Get<Progress>().listOfCaughtSpecials.AddRange(System.Linq.Enumerable.Range(1, 14));
		Start();
		Launch();
		return MainChar.instance;
	}

	public static void Launch() {
		Engine.Step(40);
		MainChar.instance.OnTap();
		Engine.Step();
	}

	/// <summary>A gummy (or a special one) put right under the falling hero, who lands on it the next frame.</summary>
	public static GameObject LandOn(string prefab = "enemies/01_base/basic1") {
		MainChar hero = MainChar.instance;
		Xunit.Assert.True(StepUntil(() => hero.vY < -5));
		GameObject gummy = Puppet.instantiate(prefab, hero.transform.position - new Vector3(0, 20, 0));
		Engine.Step();
		return gummy;
	}

	/// <summary>Frames until the condition holds (false if it never did within max).</summary>
	public static bool StepUntil(Func<bool> done, int max = 3000) {
		for (int i = 0; i < max; i++) {
			if (done()) return true;
			Engine.Step();
		}
		return done();
	}

	/// <summary>A save at the shop's top: every upgrade and the chest at their last level; gives the player's progress.</summary>
	public static Progress AtTheShopsTop() {
		Progress prog = SaveObject.Get<Progress>();
		foreach (string upgrade in new[] { "bounciness", "maxStomp", "oil", "extractor", "launchPower", "copControl", "cakecarver", "pickpocket", "speedometer", "bodybuilding", "strength" })
			typeof(Progress).GetField(upgrade).SetValue(prog, (CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)ShopStats.upgradeCosts.Length);
		prog.chestLevel = ShopStats.chestCosts.Length;
		return prog;
	}

	/// <summary>The player closes the shown page with its close button.</summary>
	public static void Close(string page) {
		Xunit.Assert.True(UI.GetPage(page).isShown);
		UI.Get(page).Find("bt_close").GetComponent<UIButton>().Select();
		Xunit.Assert.False(UI.GetPage(page).isShown);
	}

	/// <summary>The player goes on until the shop (pop-ups closed, missions page and debrief).</summary>
	public static bool PlayUntilShop() {
		int shops = player.shopsSeen;
		return StepUntil(() => { player.Look(); return player.shopsSeen > shops; }, 20000);
	}
}
