/*
 * Checks several small visual components. They are Shaker's camera shake with overlapping shocks,
 * the looping drag hint, and the hook and rope that follow a target. It also checks pooled
 * particle explosions and the static list of particle colliders, which follows each collider's
 * enabled state.
 */
using UnityEngine;
using Xunit;

public class EffectTests {

	[Fact]
	public void ShakerShockMovesTheCameraContainerAndSettlesBack() {
		Engine.Reset();
		var container = new GameObject("CamContainer");
		container.AddComponent<Puppet>();
		var shaker = container.AddComponent<Shaker>();

		shaker.Shock(0.5f, new Vector2(40, 20), 10, 0.1f);
		float most = 0;
		for (int i = 0; i < 30; i++) {
			Engine.Step();
			most = Mathf.Max(most, container.transform.localPosition.magnitude);
		}
		// Within 30 frames, the container's offset peaks above 10 units.
		Assert.True(most > 10);
		// Past the shake, the container eases back by 10% a frame.
		Engine.Step(60);
		Assert.True(container.transform.localPosition.magnitude < 0.01f);

		// A shock made in the frame before another (6 frames long) ends throws nothing and still
		// shakes once the other has ended, and the next shakes.
		shaker.Shock(0.1f, new Vector2(40, 20), 10, 0.1f);
		Engine.Step(5);
		// This 0.3 s shock is 18 frames at 60 per second.
		shaker.Shock(0.3f, new Vector2(40, 20), 10, 0.1f);
		Engine.Step(3);
		most = 0;
		for (int i = 0; i < 12; i++) {
			Engine.Step();
			most = Mathf.Max(most, container.transform.localPosition.magnitude);
		}
		Assert.True(most > 10);
		// The 15 idle frames let the 18-frame shock end before a fresh one starts, since 3 + 12
		// frames had already run.
		Engine.Step(15);
		shaker.Shock(0.3f, new Vector2(40, 20), 10, 0.1f);
		most = 0;
		for (int i = 0; i < 18; i++) {
			Engine.Step();
			most = Mathf.Max(most, container.transform.localPosition.magnitude);
		}
		Assert.True(most > 10);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void ClickAndDragDisplayLoopsItsHintThroughTheParentPuppet() {
		Engine.Reset();
		var page = new GameObject("hint");
		page.AddComponent<Puppet>();
		var hand = FrontKit.Place<ClickAndDragDisplay>("hand", h => {
			h.transform.SetParent(page.transform, false);
			h.transform.localPosition = new Vector3(0, 50, 0);
		}).transform;

		// The hand stays at x 0 for the first 6 frames.
		Engine.Step(6);
		Assert.Equal(0, hand.localPosition.x);
		float minX = 0;
		int backUp = 0;
		float lastY = 0;
		for (int i = 0; i < 150; i++) {
			Engine.Step();
			minX = Mathf.Min(minX, hand.localPosition.x);
			// Counts each return to the starting height of 50, that is, each completed loop.
			if (lastY < 49.99f && hand.localPosition.y >= 49.99f) backUp++;
			lastY = hand.localPosition.y;
		}
		// The hint reaches exactly 200 units to the left and never goes further.
		Assert.Equal(-200, minX, 1);
		Assert.True(backUp >= 2);
		Assert.InRange(hand.localPosition.x, -200, 0);
	}

	[Fact]
	public void HookVisualReachesItsTargetAndKeepsTheRopeStretchedUntilStop() {
		Engine.Reset();
		var hero = new GameObject("hero");
		hero.AddComponent<Puppet>();
		var visual = new GameObject("hookVisual");
		visual.transform.SetParent(hero.transform, false);
		new GameObject("hook").transform.SetParent(visual.transform, false);
		var rope = new GameObject("rope");
		rope.transform.SetParent(visual.transform, false);
		rope.AddComponent<MeshRenderer>().localBounds = new Bounds(Vector3.zero, new Vector3(50, 10, 0));
		visual.SetActive(false);
		var hookVisual = visual.AddComponent<HookVisual>();
		var target = new GameObject("gummy").transform;
		target.position = new Vector3(300, 400, 0);
		var hook = visual.transform.Find("hook");

		hookVisual.HookTo(target);
		Engine.Step();
		Assert.True(hook.position.x > 0 && hook.position.x < 300);
		Engine.Step(9);
		// After 10 frames, the hook sits on the target at z -50.
		Assert.Equal(new Vector3(300, 400, -50), hook.position);
		// The rope spans the hook's distance: sqrt(300² + 400²) = 500, divided by the rope's
		// 50-unit width, gives a scale of 10. It is turned atan(400 / 300) = 53.13 degrees.
		Assert.Equal(10, rope.transform.localScale.x, 3);
		Assert.Equal(53.13f, rope.transform.eulerAngles.z, 1);

		target.position = new Vector3(-400, 300, 0);
		Engine.Step();
		// Once attached, the hook follows a moved target within one frame, and the new distance is
		// again 500.
		Assert.Equal(new Vector3(-400, 300, -50), hook.position);
		Assert.Equal(10, rope.transform.localScale.x, 3);

		hookVisual.Stop();
		target.position = new Vector3(100, 100, 0);
		Engine.Step();
		Assert.False(visual.activeSelf);
		// After Stop the visual is off and the hook keeps its last position.
		Assert.Equal(new Vector3(-400, 300, -50), hook.position);
	}

	[Fact]
	public void ParticleExplosionsGoBackToTheirPoolWhenDone() {
		Engine.Reset();
		Engine.AddPrefab("fx/burst", typeof(Puppet), typeof(UnityParticleExplosion), typeof(ParticleSystem));
		Engine.AddPrefab("fx/splurt", typeof(Puppet), typeof(SplurtExplosion), typeof(ParticleSystem));

		var burst = Puppet.instantiate("fx/burst", new Vector3(100, 0, 0));
		var splurt = Puppet.instantiate("fx/splurt", new Vector3(100, 0, 0));
		// The burst returns to its pool between frames 59 and 61, while the splurt stays active
		// longer.
		Engine.Step(59);
		Assert.True(burst.activeSelf);
		Engine.Step(2);
		Assert.False(burst.activeSelf);
		Assert.True(splurt.activeSelf);
		// Instantiating the same prefab again hands back the pooled object.
		Assert.Same(burst, Puppet.instantiate("fx/burst", new Vector3(0, 0, 0)));
		Engine.Step(30);
		Assert.True(burst.activeSelf);

		// Moved to x -2100, the splurt returns to its pool on the next frame.
		splurt.transform.position = new Vector3(-2100, 0, 0);
		Engine.Step();
		Assert.False(splurt.activeSelf);
		Assert.Same(splurt, Puppet.instantiate("fx/splurt"));
	}

	[Fact]
	public void ParticleCollidersListFollowsTheirObjectsBeingEnabled() {
		Engine.Reset();
		var floor = new GameObject("floor");
		var register = floor.AddComponent<RegisterMeToParticleColliders>();
		var wall = new GameObject("wall");
		wall.AddComponent<RegisterMeToParticleColliders>();
		// Each component registers its transform when enabled, in order of creation.
		Assert.Equal(new[] { floor.transform, wall.transform }, UnityParticleExplosion.allColliders);

		register.enabled = false;
		wall.SetActive(false);
		// Disabling the component and deactivating its object both remove the entry.
		Assert.Empty(UnityParticleExplosion.allColliders);
		wall.SetActive(true);
		Assert.Equal(new[] { wall.transform }, UnityParticleExplosion.allColliders);
		Object.Destroy(wall);
		// Destroy takes effect at the end of the frame, so the list empties only after a step.
		Engine.Step();
		Assert.Empty(UnityParticleExplosion.allColliders);
	}
}
