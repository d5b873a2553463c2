using UnityEngine;
using Xunit;

public class RiftTests {
	// A save at the shop's top: every upgrade and the chest at their last level, the level's items met,
	// no New Game+; the last boss hurt in earlier attempts. The player plays with taps.
	static bool Play(System.Func<bool> until, int frames) {
		return RunKit.StepUntil(() => { if (until()) return true; RunKit.player.Look(); return false; }, frames);
	}

	[Fact]
	public void FromTheShopsTopTheBagOpensThePortalTheUnlocksOnTheWayComeTheRiftEndsAtTheLastBossAndBeatingItPlaysTheEnd() {
		Engine.Reset();
		Progress prog = RunKit.AtTheShopsTop();
		prog.firstLaunch = false;
		prog.lastBossHealth = 400;
		RunKit.Launched(true);
		var seen = new System.Collections.Generic.List<string>();
		RunKit.player = new Host.Player(seen.Add);
		// Run after run until the bag.
		Assert.True(Play(() => prog.reachedBag, 40000));
		Assert.True(prog.portalOpen);
		Assert.Contains("BB3_SFX_Portal_Open", AudioController.played);
		// The first opening holds the game until the player's next tap.
		float distance = GameHelper.instance.distance;
		Engine.Step(5);
		Assert.Equal(distance, GameHelper.instance.distance);
		Assert.True(Play(() => GameHelper.instance.riftLevel == 1, 30000));
		Assert.NotEqual(GameState.Paused, PuppetMaster.gameState);
		Assert.True(MainChar.instance.inRift);
		Assert.Equal("Environment12(Clone)", GameHelper.instance.environment.name);

		// The run ends in the rift: the new rift's recipe piece, and the next rift that the portal leads to.
		// The debrief's unlocks met on the way came with their pop-ups, each closed by the player.
		Assert.True(RunKit.PlayUntilShop());
		Assert.True(prog.justFinishedRift);
		Assert.Equal(1, prog.recipePieces);
		Assert.Equal(2, (int)prog.rift);
		Assert.True(prog.isRatingFlowUnlocked && prog.recipesUnlocked && prog.glitchUnlocked && prog.timeTravelUnlocked);
		Assert.Subset(new System.Collections.Generic.HashSet<string>(seen), new System.Collections.Generic.HashSet<string> {
			"Rating pop-up", "Second rating pop-up", "Recipe book pop-up", "Glitch shop pop-up", "Time travel pop-up" });

		// The far-along player (launch power overclocked through New Game+) reaches the rift's end: the
		// last boss stops the hero and takes the hit, until the hit that beats it; the debrief plays the end.
		prog.launchPower = 500;
		Assert.True(Play(() => MainChar.instance.onLastBoss, 8000));
		Assert.True(prog.lastBossHealth < 400);
		Assert.True(UI.GetPage("bossHealth").isShown);
		Assert.True(Play(() => GameHelper.instance != null && GameHelper.instance.isEnding, 12000));
		Assert.Equal(2, GameHelper.instance.riftLevel);
		Assert.True(prog.lastBossHealth <= 0);
		Assert.Contains(SpecialEvent.FinishedGame2, GameMaster.playerStats.specialEvents);
		Assert.True(Play(() => UI.GetPage("comicStrip_end1").isShown, 2000));
		Assert.Contains("BB3_SFX_Allies_Cheer", AudioController.played);
		Assert.Contains("BB3_SFX_Chili_Blasting", AudioController.played);
		Assert.Equal(3, (int)prog.rift);

		// The strip's button leads to the shop, where time travel, unlocked on the way to the bag, opens New Game+.
		UI.GetButton("bt_comicStripToShop").Select();
		Assert.True(UI.GetPage("sc_shop").isShown);
		UI.GetButton("bt_newGamePlus").Select();
		Assert.True(UI.GetPage("sc_newGamePlus").isShown);
		Assert.Empty(Engine.exceptions);
	}

	static LastBoss BossAhead(float health) {
		Engine.Reset();
		SaveObject.Get<Progress>().firstLaunch = false;
		if (health > 0) SaveObject.Get<Progress>().lastBossHealth = health;
		MainChar hero = RunKit.Launched();
		return Puppet.instantiate("enemies/LastBoss", hero.transform.position + new Vector3(2500, 0, 0), GameHelper.instance.levelContainer).GetComponent<LastBoss>();
	}

	static float BossBar() {
		return UI.Get("bossHealth", true).transform.Find("content/meter/fill").GetComponent<tk2dClippedSprite>().ClipRect.width;
	}

	[Fact]
	public void TheLastBossStopsTheHeroTakesHisSpeedAsDamageAndKicksBack() {
		LastBoss boss = BossAhead(0);
		MainChar hero = MainChar.instance;
		Assert.True(UI.GetPage("bossHealth").isShown);
		Assert.Equal(1f, BossBar());
		float speed = 0;
		Assert.True(RunKit.StepUntil(() => { if (!hero.onLastBoss) speed = GameHelper.instance.generalSpeed; return hero.onLastBoss; }, 300));
		Assert.Equal(1000 - 50 - speed, SaveObject.Get<Progress>().lastBossHealth, 0);
		Assert.Equal(SaveObject.Get<Progress>().lastBossHealth / 1000, BossBar(), 3);
		Assert.Equal(0, GameHelper.instance.generalSpeed);
		Assert.True(hero.stuck);
		Assert.False(hero.GetComponent<Renderer>().enabled);
		Assert.Equal("kickback", boss.mc.clip.currentSequence);

		boss.mc.clip.dispatchEvent("askForStop");
		Engine.Step(21);
		Assert.Contains("BB3_SFX_Final_Boss_Cooking_loop", AudioController.played);
	}
}
