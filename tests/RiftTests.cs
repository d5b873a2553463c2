using UnityEngine;
using Xunit;
using GAF.Core;

public class RiftTests {
	// A player past the first launch; a new rift set up (as the debrief does when a rift is reached).
	static void Run() {
		Engine.Reset();
		SaveObject.Get<Progress>().firstLaunch = false;
		SaveObject.Get<Progress>().newRift = true;
		RunKit.Launched();
	}

	[Fact]
	public void ThePortalOpensWithItsSoundPausingOnlyTheFirstTimeAndClosesStoppingItsLoop() {
		Run();
		int opened = 0, closed = 0;
		GameMaster.caller.Listen("openPortal", () => opened++);
		GameMaster.caller.Listen("closePortal", () => closed++);
		GameHelper gh = GameHelper.instance;
		gh.OpenPortal();
		Assert.Contains("BB3_SFX_Portal_Open", AudioController.played);
		Assert.Equal("BB3_SFX_Portal_Loop", gh.portalLoop.audioID);
		Assert.Equal(GameState.Paused, PuppetMaster.gameState);
		Assert.True(SaveObject.Get<Progress>().portalOpenedOnce);
		gh.ClosePortal();
		Engine.Step();
		Assert.Contains("BB3_SFX_Portal_Close", AudioController.played);
		Assert.True(gh.portalLoop == null);

		PuppetMaster.gameState = GameState.Gameplay;
		gh.OpenPortal();
		Assert.Equal(GameState.Gameplay, PuppetMaster.gameState);
		Assert.Equal(2, opened);
		Assert.Equal(1, closed);
	}

	[Fact]
	public void GotoRiftClearsTheRunAndStartsTheRiftsSpawnsAndDoors() {
		Run();
		Progress prog = SaveObject.Get<Progress>();
		GameHelper gh = GameHelper.instance;
		gh.distance = 14000;
		Engine.Step(5);
		Door door = Object.FindObjectOfType<Door>();
		Assert.NotNull(door);

		gh.GotoRift(1);
		Engine.Step(2);
		Assert.False(door.gameObject.activeSelf);
		Assert.True(gh.distance < 1000);
		Assert.Equal("Environment12(Clone)", gh.environment.name);
		Assert.True(MainChar.instance.inRift);
		Assert.Equal(1, (int)prog.rift);
		// Rift gummies pay more, and the level's doors come again from the start.
		Assert.True(RunKit.StepUntil(() => BasicEnemy.allEnemies.Exists(e => e.isActiveAndEnabled && e.cashToGive == 290), 200));
		Assert.True(RunKit.StepUntil(() => Object.FindObjectOfType<Door>() != null, 600));
		Engine.Step(2);
		Assert.Equal(11, prog.doors.Count);
		Assert.False(prog.newRift);
		Assert.DoesNotContain(Engine.logs, l => l.StartsWith("Error"));
	}

	static LastBoss BossAhead(float health) {
		Engine.Reset();
		SaveObject.Get<Progress>().firstLaunch = false;
		Engine.AddPrefab("enemies/LastBoss", typeof(LastBoss), typeof(Puppet));
		Engine.AddPrefab("enemies/LastBoss/clip", typeof(MovieClip), typeof(GAFMovieClip));
		foreach (string n in "10_38 11_39 12_40 13_41 17_45 18_46 19_47 20_48".Split(' '))
			Engine.AddPrefab("enemies/LastBoss/clip/" + n);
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

	[Fact]
	public void AHitThatEmptiesTheLastBossExplodesItAndItsClipSendsTheHeroBack() {
		LastBoss boss = BossAhead(60);
		MainChar hero = MainChar.instance;
		Assert.True(RunKit.StepUntil(() => hero.onLastBoss, 300));
		Assert.Equal("explode", boss.mc.clip.currentSequence);
		Assert.Contains("BB3_SFX_Final_Explosion", AudioController.played);
		Assert.False(hero.stuck);

		boss.mc.clip.dispatchEvent("explodeForReal");
		Engine.Step(12);
		Assert.False(hero.onLastBoss);
		Assert.True(hero.GetComponent<Renderer>().enabled);
		Assert.False(boss.gameObject.activeSelf);
		Assert.False(UI.GetPage("bossHealth").isShown);
		Assert.DoesNotContain(Engine.logs, l => l.StartsWith("Error"));
	}
}
