using UnityEngine;
using Xunit;

public class ExplosionTests {
	// A gummy that stays where it is put (flying gummies do not walk).
	static BasicEnemy Gummy(Vector3 at) {
		var gummy = Puppet.instantiate("enemies/01_base/basic1", at).GetComponent<BasicEnemy>();
		gummy.isFlying = true;
		return gummy;
	}

	[Fact]
	public void AStompLandingBlastsTheGummiesAroundPaysTheHeroAndShakesTheCamera() {
		Engine.Reset();
		MainChar hero = RunKit.Launched();
		hero.y = hero.floorY + 150;
		hero.vY = 0;
		hero.stompPoints = 1;
		// The blast (radius 50, 30 under the hero) reaches gummies 95 to the side, which he does not land on.
		var ground = new Vector3(hero.x, hero.floorY, 0);
		BasicEnemy near = Gummy(ground + new Vector3(95, 0, 0)), rich = Gummy(ground - new Vector3(95, 0, 0));
		BasicEnemy far = Gummy(ground + new Vector3(300, 0, 0));
		rich.specialEffect = SpecialEnemyType.cash;
		long cash = GameMaster.playerStats.killMoney;
		float speed = GameHelper.instance.generalSpeed;
		hero.OnTap();
		Assert.True(RunKit.StepUntil(() => !hero.stomping, 10));
		Assert.True(near.isDead && rich.isDead);
		Assert.False(far.isDead);
		// Two gummies' stomp points and the best horizontal boost.
		Assert.Equal(0.2f, hero.stompPoints, 3);
		Assert.True(GameHelper.instance.generalSpeed > speed + 3);
		Explosion blast = Object.FindObjectOfType<Explosion>();

		Transform cam = GameHelper.instance.shaker.transform;
		float shake = 0;
		for (int i = 0; i < 10; i++) {
			Engine.Step();
			shake = Mathf.Max(shake, cam.localPosition.magnitude);
		}
		Assert.True(shake > 20);
		// Its animation over, the blast went back to its pool.
		Assert.False(blast.gameObject.activeSelf);
		// Their cash (75% for a stomp) and the cash gummy's double come as coins.
		Engine.Step(60);
		Assert.True(GameMaster.playerStats.killMoney >= cash + 15 + 20);
		Assert.Same(blast.gameObject, Puppet.instantiate("MainCharEffects/stompExplosion"));
		Assert.DoesNotContain(Engine.logs, l => l.StartsWith("Error"));
	}

	[Fact]
	public void ABlastWhoseGummyEndsTheFlightWithAnotherBlastStillExplodesEveryGummyItTouched() {
		Engine.Reset();
		MainChar hero = RunKit.Launched();
		RunKit.LandOn("enemies/HoneyPot");
		// The flight's landing blast reaches a hot pepper between two gummies: the pepper's state ends
		// the flight, with a blast of its own, in the middle of the first.
		var at = hero.transform.position;
		BasicEnemy pepper = Puppet.instantiate("enemies/HotPepper", at).GetComponent<BasicEnemy>();
		pepper.isFlying = true;
		BasicEnemy first = Gummy(at + new Vector3(20, 0, 0)), last = Gummy(at - new Vector3(20, 0, 0));
		hero.currentState.BounceOnGround();
		Assert.True(first.isDead && pepper.isDead && last.isDead);
		Assert.Empty(Explosion.enemsTouched);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void AKilledGummysSplurtRunsAheadThenFallsBehindAndGoesBackToItsPool() {
		Engine.Reset();
		RunKit.Launched();
		BasicEnemy gummy = Gummy(MainChar.instance.transform.position + new Vector3(200, 0, 0));
		gummy.getExploded();
		EnemySplurt splurt = Object.FindObjectOfType<EnemySplurt>();
		float x = splurt.x;
		Engine.Step();
		Assert.True(splurt.x > x);
		Assert.True(RunKit.StepUntil(() => !splurt.gameObject.activeSelf, 100));
		Assert.True(splurt.x < -2000);
		Assert.Same(splurt.gameObject, Puppet.instantiate("MainCharEffects/EnemySplurt"));
	}

	[Fact]
	public void LeftoversAndBouldersFlyBounceOnTheFloorAndGoBackToTheirPools() {
		Engine.Reset();
		RunKit.Launched();
		var floor = new GameObject("floor");
		floor.transform.position = new Vector3(0, -570, 0);
		floor.AddComponent<RegisterMeToParticleColliders>();
		Vector3 at = MainChar.instance.transform.position;
		// Leftovers ride the level; boulders scroll themselves.
		var leftover = Puppet.instantiate("enemies/02_particles/BarrelSinglePart", at, GameHelper.instance.levelContainer).GetComponent<BonusLeftovers>();
		Transform piece = leftover.transform.Find("piece");
		var boulder = Puppet.instantiate("enemies/02_particles/CottonCandyPart", at).GetComponent<CottonExplosionBoulders>();

		// A boulder explodes the gummy it hits once its collider is on.
		Engine.Step(3);
		Assert.True(piece.position.y > at.y && boulder.x > at.x && boulder.y > at.y);
		BasicEnemy gummy = Gummy(boulder.transform.position + new Vector3(boulder.vX - GameHelper.instance.generalSpeed, boulder.vY, 0));
		Engine.Step();
		Assert.True(gummy.isDead);

		// Both come down, bounce off the floor going left, and are pooled behind the hero.
		float lowest = 0, boulderLowest = 0;
		bool bounced = false;
		Assert.True(RunKit.StepUntil(() => {
			lowest = Mathf.Min(lowest, piece.position.y);
			boulderLowest = Mathf.Min(boulderLowest, boulder.y);
			bounced |= leftover.vY > 0 && leftover.vX < 0;
			return !leftover.gameObject.activeSelf && !boulder.gameObject.activeSelf;
		}, 400));
		Assert.True(bounced);
		Assert.InRange(lowest, -700, -570);
		Assert.InRange(boulderLowest, -650, -500);
		Assert.True(piece.position.x < -1200 && boulder.x < -2000);
		Assert.Same(boulder.gameObject, Puppet.instantiate("enemies/02_particles/CottonCandyPart"));
		Assert.DoesNotContain(Engine.logs, l => l.StartsWith("Error"));
	}

	[Fact]
	public void AParticleBurstFallsShrinksAwayAndGoesBackToItsPool() {
		Engine.Reset();
		MainChar hero = RunKit.Launched();
		Engine.AddPrefab("fx/parts", typeof(NormalParticleExplosion), typeof(Puppet));
		Engine.AddPrefab("fx/parts/a", typeof(ScaleDownParticle)).GetComponent<ScaleDownParticle>().scaleDownAfterXFrames = 20;
		Engine.AddPrefab("fx/parts/b", typeof(ScaleDownParticle)).GetComponent<ScaleDownParticle>().scaleDownAfterXFrames = 20;
		GameHelper.instance.spawnParticles(hero, "fx/parts");
		var burst = Object.FindObjectOfType<NormalParticleExplosion>();
		Transform part = burst.transform.Find("a");
		Vector3 start = part.position;

		// Thrown up and along, it slows under gravity and starts shrinking after 10 to 20 frames.
		Engine.Step();
		float vY = part.position.y - start.y;
		Assert.True(vY > 0 && part.position.x != start.x);
		Engine.Step(9);
		Assert.Equal(1, part.localScale.x);
		Assert.True(part.position.y - start.y < vY * 10);
		Assert.True(RunKit.StepUntil(() => part.localScale.x < 1, 11));
		Assert.True(RunKit.StepUntil(() => !burst.gameObject.activeSelf, 21));

		// Spawned again and again, it starts whole from its place in the burst and still waits 10
		// to 20 frames before it shrinks.
		for (int i = 0; i < 3; i++) {
			GameHelper.instance.spawnParticles(hero, "fx/parts");
			Assert.True(burst.gameObject.activeSelf);
			Assert.Equal(1, part.localScale.x);
			Assert.Equal(hero.transform.position, part.position);
			Engine.Step(9);
			Assert.Equal(1, part.localScale.x);
			Assert.True(RunKit.StepUntil(() => !burst.gameObject.activeSelf, 32));
		}
	}
}
