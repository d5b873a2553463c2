using System.Linq;
using UnityEngine;
using Xunit;

public class PowerUpTests {
	static MainChar LaunchedHero() {
		RunKit.Start();
		RunKit.Launch();
		return MainChar.instance;
	}

	// A special gummy right under the falling hero, as the rift's special spawns bring it.
	static void LandOn(MainChar hero, string prefab) {
		Assert.True(RunKit.StepUntil(() => hero.vY < -5));
		Puppet.instantiate(prefab, hero.transform.position - new Vector3(0, 20, 0));
		Engine.Step();
	}

	[Fact]
	public void TheRocketSlamMeterShowsTheStompsHeldAndItsFullPucksShowBombsInADoor() {
		Engine.Reset();
		SaveObject.Get<Progress>().maxStomp = 1;
		MainChar hero = LaunchedHero();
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
		var bombs = Object.FindObjectsOfType<BombForCakesplosion>().Where(b => b.transform.parent != null && b.transform.parent.GetComponent<StompPuck>() != null).ToArray();
		Assert.Equal(2, bombs.Length);
		Assert.All(bombs, b => Assert.True(b.gameObject.activeInHierarchy));
		hero.exitDoor(0, 0);
		Assert.All(bombs, b => Assert.False(b.gameObject.activeSelf));
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void TheHotPepperStartsTheCactusStompWhoseStompsReachTheGoalAndTheBalloonPropelsTheHero() {
		Engine.Reset();
		MainChar hero = LaunchedHero();
		LandOn(hero, "enemies/HotPepper");
		var state = Assert.IsType<MainCharStateInfiniteStomp>(hero.currentState);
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
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void TheHoneyPotStartsTheNyanFlightThatRisesHoversFallsAndEndsOnTheGroundOrAtADoor() {
		Engine.Reset();
		MainChar hero = LaunchedHero();
		LandOn(hero, "enemies/HoneyPot");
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

		// Another flight ends where the hero breaks into a door, which speeds him on.
		LandOn(hero, "enemies/HoneyPot");
		float speed = GameHelper.instance.generalSpeed;
		hero.beginThroughDoor(false);
		Assert.True(hero.inNormalState);
		Assert.True(GameHelper.instance.generalSpeed >= speed + GummyStats.nyanHorizontal / 3);
		Assert.Empty(Engine.exceptions);
	}
}
