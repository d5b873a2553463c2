using System.Linq;
using UnityEngine;
using Xunit;

public class PowerUpTests {
	[Fact]
	public void TheRocketSlamMeterShowsTheStompsHeldAndItsFullPucksShowBombsInADoor() {
		Engine.Reset();
		SaveObject.Get<Progress>().maxStomp = 1;
		MainChar hero = RunKit.Launched();
		var meter = Object.FindObjectOfType<PucksCollection>();
		Assert.Equal(2, meter.pucks.Length);
		var fills = meter.pucks.Select(p => p.GetComponentInChildren<tk2dClippedSprite>()).ToArray();
		Assert.Equal(2, meter.val);
		Assert.All(fills, f => Assert.Equal(1, f.clipTopRight.y));

		// A stomp empties the top puck, gummies' stomp points fill it again.
		Assert.True(RunKit.StepUntil(() => hero.vY < 0 && hero.y > hero.floorY + 100));
		hero.OnTap();
		Assert.Equal(1, meter.val);
		Assert.Equal(0, fills[1].clipTopRight.y);
		hero.receiveStompBoost(0.5f);
		Assert.Equal(0.5f, fills[1].clipTopRight.y, 3);
		AudioController.played.Clear();
		hero.receiveStompBoost(0.5f);
		Assert.Equal(new[] { "BB3_SFX_Rocket_Meter_Refill" }, AudioController.played);

		// In a door each full puck shows a bomb; past the door they go.
		hero.beginThroughDoor(false);
		Engine.Step(3);
		var bombs = meter.pucks.Select(p => p.GetComponentInChildren<BombForCakesplosion>()).ToArray();
		Assert.All(bombs, b => Assert.True(b.gameObject.activeInHierarchy));
		// A stomp there spends the top puck, whose bomb goes off; past the door the other goes.
		Assert.True(RunKit.StepUntil(() => !hero.stomping && hero.y > hero.floorY + 100));
		hero.OnTap();
		Assert.False(bombs[1].gameObject.activeSelf);
		Assert.NotNull(Object.FindObjectOfType<Explosion>());
		hero.exitDoor(0, 0);
		Assert.False(bombs[0].gameObject.activeSelf);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void TheHotPepperStartsTheCactusStompWhoseStompsReachTheGoalAndTheBalloonPropelsTheHero() {
		Engine.Reset();
		MainChar hero = RunKit.Launched();
		RunKit.LandOn("enemies/HotPepper");
		Assert.IsType<MainCharStateInfiniteStomp>(hero.currentState);
		Assert.True(hero.infiniteStomp);
		Engine.Step();
		Assert.NotNull(Object.FindObjectOfType<EnemyStompGoal>());

		// Every tap in the air is a stomp, with no stomp points spent; each one counts at the goal.
		hero.stompPoints = 0;
		float speed = GameHelper.instance.generalSpeed;
		Assert.True(RunKit.StepUntil(() => {
			if (hero.y > hero.floorY + hero.groundHeightMod + 1) hero.OnTap();
			return MainCharStateInfiniteStomp.curNumStomp >= MainCharStateInfiniteStomp.numStompToWin;
		}, 370));
		Assert.True(GameHelper.instance.generalSpeed > speed);
		Assert.Null(Object.FindObjectOfType<EnemyStompGoal>());
		Assert.Equal(0, hero.groundHeightMod);

		// The deflating balloon drives him on, then the power-up ends.
		speed = GameHelper.instance.generalSpeed;
		Engine.Step(30);
		Assert.True(GameHelper.instance.generalSpeed > speed);
		Assert.True(RunKit.StepUntil(() => hero.inNormalState, 200));
		Assert.False(hero.infiniteStomp);
		// The tutorial page of the first one is closed by the player.
		RunKit.Close("pop_tutoCactus");
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void ACactusStompThatRunsOutBeforeItsGoalGivesAHopAndLeavesTheHeroOnTheRealGround() {
		Engine.Reset();
		MainChar hero = RunKit.Launched();
		RunKit.LandOn("enemies/HotPepper");
		GameHelper.instance.generalSpeed = 10;
		Assert.True(RunKit.StepUntil(() => hero.inNormalState, 371));
		Assert.True(hero.vY > 0);
		Assert.Equal(0, hero.groundHeightMod);
		Assert.Equal(hero.originalRadius, hero.col.radius);
		// Its goal goes with it: the next cactus counts each stomp once.
		Engine.Step();
		Assert.Null(Object.FindObjectOfType<EnemyStompGoal>());
		RunKit.LandOn("enemies/HotPepper");
		Assert.True(RunKit.StepUntil(() => {
			if (hero.y > hero.floorY + hero.groundHeightMod + 1) hero.OnTap();
			return MainCharStateInfiniteStomp.curNumStomp > 0;
		}, 370));
		Assert.Equal(1, MainCharStateInfiniteStomp.curNumStomp);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void TheHoneyPotStartsTheNyanFlightThatRisesHoversFallsAndEndsOnTheGroundOrAtADoor() {
		Engine.Reset();
		MainChar hero = RunKit.Launched();
		RunKit.LandOn("enemies/HoneyPot");
		GameHelper.instance.generalSpeed = 10;
		Assert.IsType<MainCharStateNyan>(hero.currentState);
		Assert.True(hero.immune);
		Assert.True(hero.music.IsPaused());

		// It rises, then hovers: its vertical speed swings up and down while the flight lasts.
		float start = hero.y;
		Engine.Step(30);
		Assert.True(hero.y > start + 200);
		int swings = 0;
		for (int i = 0; i < 100; i++) {
			float vY = hero.vY;
			Engine.Step();
			if (vY < 0 != hero.vY < 0) swings++;
			Assert.True(hero.y > start + 200);
		}
		Assert.True(swings >= 4);
		Assert.IsType<MainCharStateNyan>(hero.currentState);

		// After 210 frames it falls and the landing ends it with a bounce.
		Assert.True(RunKit.StepUntil(() => hero.inNormalState, 300));
		Assert.Equal(hero.floorY, hero.y);
		Engine.Step();
		Assert.True(hero.vY > 20);
		Assert.False(hero.music.IsPaused());
		Engine.Step(6);
		Assert.False(hero.immune);

		// Another flight ends where the hero breaks into a door, whose slow-down its one boost
		// makes up for.
		GameHelper.instance.distance = 15000 - 1500;
		Engine.Step(2);
		RunKit.LandOn("enemies/HoneyPot");
		GameHelper.instance.generalSpeed = 60;
		float speed = 0;
		Assert.True(RunKit.StepUntil(() => {
			if (Time.timeScale > 0 && !hero.inDoorMode) speed = GameHelper.instance.generalSpeed;
			return hero.inDoorMode;
		}, 300));
		Assert.True(hero.inNormalState);
		float once = speed - Level1.doorForce[0] * 0.25f + GummyStats.nyanHorizontal / 3;
		Assert.InRange(GameHelper.instance.generalSpeed, once - 3, once + 3);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void AtTheEndOfTheGameTheChiliComesWithTheAlliesFliesToTheHeroAndEndsTheChili() {
		Engine.Reset();
		MainChar hero = RunKit.Launched(metTheLevelItems: true);
		// The last run of the game: its debrief finishes the game.
		GameHelper.instance.isEnding = true;
		GameMaster.playerStats.specialEvents.Add(SpecialEvent.FinishedGame2);
		Assert.True(RunKit.StepUntil(() => Object.FindObjectOfType<ChiliBomb>() != null));
		var chili = Object.FindObjectOfType<ChiliBomb>();
		Assert.True((chili.transform.position - hero.transform.position).magnitude > 300);

		// 100 frames later it flies to the hero; there the end goes on to the comic strip.
		Assert.True(RunKit.StepUntil(() => !chili.gameObject.activeSelf, 600));
		Assert.True(((Vector2)(chili.transform.position - hero.transform.position)).magnitude <= 90);
		Assert.Equal(GameState.launching, PuppetMaster.gameState);
		Assert.True(RunKit.StepUntil(() => UI.GetPage("comicStrip_end1").isShown, 300));
		// The same chili, spawned and used again, flies to the hero again.
		hero.SpawnMyAllies();
		Assert.Same(chili, Object.FindObjectOfType<ChiliBomb>());
		hero.tryChili();
		Assert.True(RunKit.StepUntil(() => !chili.gameObject.activeSelf, 600));
		Assert.True(((Vector2)(chili.transform.position - hero.transform.position)).magnitude <= 90);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void PineappleAndPolloCaughtInARunGiveTheirStarsAndTheirLuchadorsAtTheDebrief() {
		Engine.Reset();
		RunKit.Start();
		var events = GameHelper.instance.currentLevel.events;
		events.Insert(0, new LevelEvent("Pollo", 5000, 21));
		events.Insert(0, new LevelEvent("Pineapple", 4000, 20));
		RunKit.Launch();
		var stars = new System.Collections.Generic.List<string>();
		Assert.True(RunKit.StepUntil(() => {
			foreach (var star in Object.FindObjectsOfType<Star>())
				if (!stars.Contains(star.starId + star.delay)) stars.Add(star.starId + star.delay);
			return stars.Count == 3;
		}, 1000));
		Assert.Equal(new[] { "Pineapple0", "Pollo0", "CakeCarver40" }, stars.ToArray());
		Assert.Equal(new[] { 20, 21 }, SaveObject.Get<Progress>().listOfCaughtSpecials.Where(id => id >= 20));
		Assert.Contains(SpecialEvent.GetPineapple, GameMaster.playerStats.specialEvents);

		// The run ends; the debrief shows each new luchador.
		GameHelper.instance.generalSpeed = 0;
		Assert.True(RunKit.PlayUntilShop());
		Assert.Contains("pineapple", SaveObject.Get<Progress>().characters);
		Assert.Contains("pollo", SaveObject.Get<Progress>().characters);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void ThePineapplesHookRopeReachesTheGummyItHoldsFollowsItAndGoesWhenTheHookEnds() {
		Engine.Reset();
		SaveObject.Get<Progress>().characters.Add("pineapple");
		SaveObject.Get<ConfigureStats>().currentChar = 1;
		MainChar hero = RunKit.Launched();
		Assert.True(hero.isPineapple);
		var rope = hero.GetComponentInChildren<HookVisual>(true);
		Assert.False(rope.gameObject.activeSelf);

		var gummy = Puppet.instantiate("enemies/01_base/basic1", new Vector3(hero.x + 900, hero.floorY, 0)).GetComponent<BasicEnemy>();
		gummy.transform.parent = GameHelper.instance.levelContainer;
		hero.OnTap();
		Assert.IsType<MainCharStateHook>(hero.currentState);
		Assert.True(gummy.hooked);
		Engine.Step(9);
		// The hook has reached the gummy, 70 above it on the ground, and the rope spans the gap (its
		// art is 50 wide).
		Transform hook = rope.transform.Find("hook");
		Assert.Equal((Vector2)(gummy.transform.position + new Vector3(0, 70, 0)), (Vector2)hook.position);
		float gap = ((Vector2)(hook.position - rope.transform.position)).magnitude;
		Assert.Equal(gap / 50, rope.transform.Find("rope").localScale.x, 2);

		// The hero is pulled onto it and lands on it: the hook ends.
		Assert.True(RunKit.StepUntil(() => gummy.isDead, 200));
		Assert.True(hero.inNormalState);
		Assert.False(rope.gameObject.activeSelf);
		Assert.Empty(Engine.exceptions);
	}
}
