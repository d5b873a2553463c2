using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class SceneryTests {

	static List<Transform> Shown(string env, string part) {
		var shown = new List<Transform>();
		foreach (Transform t in GameObject.Find(env).transform.Find(part)) if (t.gameObject.activeSelf) shown.Add(t);
		return shown;
	}

	[Fact]
	public void ARunShowsCloudsGroundPiecesShadowsAndEachEnvironmentsHills() {
		Engine.Reset();
		int stagesGone = 0;
		MainChar hero = RunKit.Launched();
		GameMaster.caller.Listen("stageDestroyed", () => stagesGone++);
		// The first environment seeds five clouds at the start; the hero and the gummies cast shadows.
		var clouds = Shown("Environment1", "clouds");
		Assert.True(clouds.Count >= 5);
		Assert.All(clouds, c => Assert.StartsWith("env1_cloud1", c.GetComponent<tk2dSprite>().GetCurrentSpriteDef().name));
		Engine.Step(60);
		Assert.NotEmpty(Shown("Environment1", "ground"));
		var casters = Object.FindObjectsOfType<ShadowCaster>();
		Assert.Contains(casters, c => c.gameObject == hero.gameObject);
		Assert.Contains(casters, c => c.GetComponent<BasicEnemy>() != null);
		var shadows = System.Array.FindAll(Object.FindObjectsOfType<tk2dSprite>(), s => s.name.StartsWith("Shadow"));
		var heroShadow = System.Array.Find(shadows, s => s.transform.position == new Vector3(hero.transform.position.x, -625, hero.transform.position.z + 50));
		// It fades with the hero's height: whole on the ground, gone 800 above.
		Assert.Equal(Mathf.Clamp01(1 - (hero.transform.position.y + 625) / 800), heroShadow.color.a, 3);
		Assert.True(GameObject.Find("Ring") == null);
		Assert.Equal(1, stagesGone);

		// After the first door the next environment shows its own hills, clouds and ground pieces.
		Assert.True(RunKit.StepUntil(() => { RunKit.player.Look(); return GameObject.Find("Environment1") == null && !hero.inDoorMode; }, 3000));
		Engine.Step(120);
		Transform cam = Cameraman.inst.transform;
		var hills = Shown("Environment2(Clone)", "hills");
		hills.Sort((a, b) => a.position.x.CompareTo(b.position.x));
		Assert.True(hills[0].position.x <= cam.position.x - 960 && hills[hills.Count - 1].position.x + 1200 >= cam.position.x + 960);
		Assert.Contains(Shown("Environment2(Clone)", "clouds"), c => c.GetComponent<tk2dSprite>().GetCurrentSpriteDef().name.StartsWith("env2_cloud1"));
		Assert.Contains(Shown("Environment2(Clone)", "ground"), c => c.GetComponent<tk2dSprite>().GetCurrentSpriteDef().name.StartsWith("env2_bgForeground_00"));
		// The distance bar's markers lie between its ends: the hero's ahead of the first door's.
		Transform bar = UI.Get("hud_lengthThisRun", true).transform;
		Assert.InRange(bar.Find("PegCharacter(Clone)").localPosition.x, bar.Find("Peg(Clone)").localPosition.x + 1, 300);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void BelowQuality3NoShadowIsCast() {
		Engine.Reset();
		GameMaster.settings.quality = 2;
		MainChar hero = RunKit.Launched();
		Engine.Step(60);
		Assert.False(hero.GetComponent<ShadowCaster>().enabled);
		Assert.All(Object.FindObjectsOfType<ShadowCaster>(), c => Assert.False(c.enabled));
		// Nor is a shadow left showing.
		var shadows = System.Array.FindAll(Object.FindObjectsOfType<tk2dSprite>(), s => s.name.StartsWith("Shadow"));
		Assert.NotEmpty(shadows);
		Assert.All(shadows, s => Assert.False(s.GetComponent<Renderer>().enabled));
	}

	[Fact]
	public void TheHillsKeepCoveringTheViewWithParallaxRecyclePanelsRideTheLevelLoopAndShowTheBackdropOnce() {
		Engine.Reset();
		// The level container loops every 3000 instead of 80000, so a short run crosses loops.
		GameHelper.tresholdForLoop = 3000;
		RunKit.Start();
		Transform hills = GameObject.Find("hills").transform, cam = Cameraman.inst.transform;
		Transform mover = GameHelper.instance.levelContainer, backdrop = hills.Find("hill0");
		int paneLoops = 0, recycled = 0;
		var gone = new HashSet<Transform>();
		RunKit.Launch();
		var last = new Dictionary<Transform, float>();
		for (int i = 0; i < 190; i++) {
			float m = mover.position.x, c = cam.position.x, h = hills.position.x;
			Engine.Step();
			bool loop = mover.position.x > m + 1000;
			if (hills.position.x > h + 1000) paneLoops++;
			// Shown panels lie end to end over the view (1920 wide) and glide by half the level's
			// scroll (and half the camera's move), also across a loop; a pooled one comes back
			// right of the view.
			var shown = new List<Transform>();
			foreach (Transform p in hills) if (p.position.x > -50000) shown.Add(p);
			shown.Sort((a, b) => a.position.x.CompareTo(b.position.x));
			Assert.True(shown[0].position.x <= cam.position.x - 960);
			Assert.True(shown[shown.Count - 1].position.x + 1200 >= cam.position.x + 960);
			for (int k = 1; k < shown.Count; k++) Assert.True(shown[k].position.x - shown[k - 1].position.x <= 1200);
			foreach (Transform p in shown) {
				if (last.TryGetValue(p, out float x) && x > -50000) {
					Assert.InRange(p.position.x - x, -60, 0);
					if (!loop) Assert.Equal((mover.position.x - m + cam.position.x - c) * 0.5f, p.position.x - x, 1);
				} else if (i > 0) {
					if (gone.Contains(p)) recycled++;
					Assert.True(p.position.x > cam.position.x + 960);
				}
			}
			foreach (Transform p in hills) {
				if (last.TryGetValue(p, out float x) && x > -50000 && p.position.x < -50000) gone.Add(p);
				last[p] = p.position.x;
			}
		}
		Assert.True(paneLoops >= 1 && recycled >= 1);
		Assert.True(backdrop == null);
		Assert.Equal(5, hills.childCount);
		Assert.Equal(hills.GetComponent<BGPane>().initialY + (cam.position.y - Cameraman.inst.startY) * 0.3f, hills.position.y, 1);
	}

	[Fact]
	public void SpeedLinesStreamPastWhileTheHeroIsFastAndStopForGoodOnNoGravity() {
		Engine.Reset();
		RunKit.Start();
		Transform gen = GameObject.Find("speedLines").transform, cam = Cameraman.inst.transform;
		Engine.Step(30);
		Assert.Equal(0, gen.childCount);
		RunKit.Launch();
		// Above 54 (0.9 x minSpdForShake) lines come in right of the view, slide left as they shrink
		// and go back to their pool, to be taken again.
		var last = new Dictionary<Transform, float>();
		int made = 0;
		for (int i = 0; i < 120; i++) {
			Engine.Step();
			foreach (Transform l in gen) {
				bool was = last.TryGetValue(l, out float x);
				if (!l.gameObject.activeSelf) { last.Remove(l); continue; }
				if (was) Assert.True(l.position.x < x);
				else {
					made++;
					// One taken again from the pool may make its first step in the frame it comes.
					Assert.True(l.position.x + MainChar.instance.generalSpeed * 0.8f > cam.position.x + 960);
				}
				last[l] = l.position.x;
			}
		}
		Assert.True(made > 5 && gen.childCount < made);

		gen.GetComponent<Puppet>().Call("noGravity");
		GameHelper.instance.generalSpeed = 80;
		Engine.Step(70);
		foreach (Transform l in gen) Assert.False(l.gameObject.activeSelf);
	}
}
