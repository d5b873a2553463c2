using UnityEngine;
using Xunit;

public class RunTests {
	[Fact]
	public void TheLaunchedHeroFliesBouncesOnGummiesWhileTheWorldScrollsAndTheRunEndsWhenHeStops() {
		Engine.Reset();
		RunKit.Start();
		MainChar hero = MainChar.instance;
		float ringY = hero.y;
		RunKit.Launch();
		Engine.Step(10);
		Assert.True(hero.y > ringY + 100);
		Assert.True(GameHelper.instance.generalSpeed > 40);

		// He comes down and bounces off the ground, which takes some of his speed.
		float before = 0;
		Assert.True(RunKit.StepUntil(() => {
			bool bounced = hero.y <= hero.floorY + 1 && hero.vY > 0;
			if (!bounced) before = GameHelper.instance.generalSpeed;
			return bounced;
		}));
		Assert.True(GameHelper.instance.generalSpeed < before);

		// Gummies come ahead of the hero.
		Assert.True(RunKit.StepUntil(() => BasicEnemy.allEnemies.Exists(e => e.x > hero.x + 1000)));
		// A gummy under the falling hero bounces him up and speeds him on.
		Assert.True(RunKit.StepUntil(() => hero.vY < -5));
		BasicEnemy gummy = Puppet.instantiate("enemies/01_base/basic1", hero.transform.position - new Vector3(0, 20, 0)).GetComponent<BasicEnemy>();
		float speed = GameHelper.instance.generalSpeed;
		Engine.Step();
		Assert.True(gummy.isDead);
		Assert.True(hero.vY > 20);
		Assert.True(GameHelper.instance.generalSpeed > speed);

		// The world scrolls by the distance run, and the level container loops past its threshold.
		Transform mover = GameHelper.instance.levelContainer;
		float distance = GameHelper.instance.distance, x = mover.position.x;
		Engine.Step(5);
		Assert.True(GameHelper.instance.distance > distance);
		Assert.True(mover.position.x < x);
		mover.position = new Vector3(-79990, 0, 0);
		Engine.Step(2);
		Assert.True(mover.position.x > 0);

		// He slows on the ground, stops, and the run ends into the debrief (past its unlock pop-ups).
		Assert.True(RunKit.StepUntil(() => hero.finished2));
		Assert.Equal(0, GameHelper.instance.generalSpeed);
		Assert.True(RunKit.StepUntil(() => {
			if (UI.GetPage("sc_missionsInDebrief1").isShown) return true;
			RunKit.player.Look();
			return false;
		}, 300));
		Assert.DoesNotContain(Engine.logs, l => l.StartsWith("Error"));
	}
}
