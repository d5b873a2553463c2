using UnityEngine;
using Xunit;

public class RiftTests {
	// A save far along: the shop's upgrades at their top and a launch power past it (the level's
	// end is 7200 m away), the last boss hurt in earlier attempts. The player plays with taps.
	static bool Play(System.Func<bool> until, int frames) {
		return RunKit.StepUntil(() => { if (until()) return true; RunKit.player.Look(); return false; }, frames);
	}

	[Fact]
	public void FromTheStartTheBagOpensThePortalTheRiftEndsAtTheLastBossAndBeatingItPlaysTheEnd() {
		Engine.Reset();
		Progress prog = SaveObject.Get<Progress>();
		prog.firstLaunch = false;
		prog.strength = prog.bounciness = prog.maxStomp = 10;
		prog.launchPower = 500;
		prog.lastBossHealth = 400;
		RunKit.Start();
		Assert.True(Play(() => prog.reachedBag, 3000));
		Assert.True(prog.portalOpen);
		Assert.Contains("BB3_SFX_Portal_Open", AudioController.played);
		// The first opening holds the game until the player's next tap.
		float distance = GameHelper.instance.distance;
		Engine.Step(5);
		Assert.Equal(distance, GameHelper.instance.distance);
		Assert.True(Play(() => GameHelper.instance.riftLevel == 1, 300));
		Assert.NotEqual(GameState.Paused, PuppetMaster.gameState);
		Assert.True(MainChar.instance.inRift);
		Assert.Equal("Environment12(Clone)", GameHelper.instance.environment.name);

		// The rift's end: the last boss stops the hero and takes the hit; the run ends in the rift.
		Assert.True(Play(() => MainChar.instance.onLastBoss, 5000));
		Assert.InRange(prog.lastBossHealth, 1, 399);
		Assert.True(UI.GetPage("bossHealth").isShown);
		Assert.True(RunKit.PlayUntilShop());
		Assert.True(prog.justFinishedRift);
		// The new rift's recipe piece, and the next rift that the portal leads to.
		Assert.Equal(1, prog.recipePieces);
		Assert.Equal(2, (int)prog.rift);
		// The new rift pulled the overclocked launch power back to the shop's top (ShopItem.ResetOverclocks);
		// the far-along player has overclocked it again.
		Assert.Equal(10, (int)prog.launchPower);
		prog.launchPower = 500;

		// Again, until the hit that beats it: the camera goes to the bag, the debrief plays the end.
		bool comic = false;
		Assert.True(Play(() => GameHelper.instance != null && GameHelper.instance.isEnding, 12000));
		Assert.Equal(2, GameHelper.instance.riftLevel);
		Assert.True(prog.lastBossHealth <= 0);
		Assert.Contains(SpecialEvent.FinishedGame2, GameMaster.playerStats.specialEvents);
		int shops = RunKit.player.shopsSeen;
		Assert.True(RunKit.StepUntil(() => { comic |= UI.GetPage("comicStrip_end1").isShown; RunKit.player.Look(); return RunKit.player.shopsSeen > shops; }, 2000));
		Assert.Contains("BB3_SFX_Allies_Cheer", AudioController.played);
		Assert.Contains("BB3_SFX_Chili_Blasting", AudioController.played);
		Assert.True(comic);
		Assert.Equal(3, (int)prog.rift);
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
