using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class SceneryTests {

	[Fact]
	public void CloudGeneratorSeedsFiveThenSpawnsPooledCloudsThatAreReusedPastMinus2000() {
		Engine.Reset();
		Host.LoadAssets();
		var gen = FrontKit.Place<CloudGenerator>("clouds", g => {
			g.myCloud = "1"; g.minDistForCloud = 100; g.maxDistForCloud = 200;
			g.minCloudHeight = 100; g.maxCloudHeight = 300; g.minScale = 1; g.maxScale = 1; g.color = Color.white;
		}).transform;

		Engine.Step();
		Assert.Equal(1, gen.childCount);
		Assert.Equal(2000, gen.GetChild(0).position.x, 3);
		Engine.Step();
		Assert.Equal(6, gen.childCount);

		// The set travels 100 left a frame: a cloud appears at x 2000 every 130..260 of travel, and a
		// cloud past x -2000 goes back to its pool until it is taken again.
		var pooled = new HashSet<GameObject>();
		int made = 0, reused = 0;
		for (int i = 0; i < 100; i++) {
			gen.Translate(-100, 0, 0);
			Engine.Step();
			foreach (Transform cloud in gen) {
				if (!cloud.gameObject.activeSelf) {
					Assert.True(cloud.position.x < -2000);
					pooled.Add(cloud.gameObject);
				} else if (Mathf.Abs(cloud.position.x - 2000) < 0.01f) {
					made++;
					if (pooled.Remove(cloud.gameObject)) reused++;
					Assert.InRange(cloud.localPosition.y, 100, 300);
				}
			}
		}
		Assert.InRange(made, 38, 77);
		Assert.True(reused > 10);
		Assert.Equal(made + 6 - reused, gen.childCount);
	}

	[Fact]
	public void GroundAssetsGeneratorPlacesDecorationsAtRandomGapsWhileScrolling() {
		Engine.Reset();
		Host.LoadAssets();
		var gen = FrontKit.Place<GroundAssetsGenerator>("ground", g => {
			g.myAssets = "2"; g.minDistForAsset = 300; g.maxDistForAsset = 600;
		}).transform;

		// A decoration is placed at x 2000 on the frame its gap has been scrolled.
		var gaps = new List<float>();
		float lastAt = 0;
		for (int i = 0; i < 80; i++) {
			Engine.Step();
			foreach (Transform piece in gen)
				if (piece.gameObject.activeSelf && Mathf.Abs(piece.position.x - 2000) < 0.01f) {
					if (i > 0) gaps.Add(-gen.position.x - lastAt);
					lastAt = -gen.position.x;
					Assert.Matches("^env2_bgForeground_00[01]$", piece.GetComponent<tk2dSprite>().GetCurrentSpriteDef().name);
				}
			gen.Translate(-100, 0, 0);
		}
		Assert.True(gaps.Count > 8);
		Assert.All(gaps, g => Assert.InRange(g, 300, 700));
		Assert.True(gaps.Exists(g => g != gaps[0]));
	}

	[Fact]
	public void RemoveIfTooFarDestroysSceneryPastMinus2000AndAStageTellsTheRun() {
		Engine.Reset();
		int stagesGone = 0;
		GameMaster.caller.Listen("stageDestroyed", () => stagesGone++);
		var tree = new GameObject("tree");
		tree.AddComponent<RemoveIfTooFar>();
		var stage = FrontKit.Place<RemoveIfTooFar>("stage", r => r.isStage = true);
		tree.transform.position = stage.transform.position = new Vector3(-1990, 0, 0);
		Engine.Step();
		Assert.True(tree != null && stage != null);

		tree.transform.position = new Vector3(-2010, 0, 0);
		stage.transform.position = new Vector3(-2010, 0, 0);
		Engine.Step();
		Assert.True(tree == null);
		Assert.True(stage == null);
		Assert.Equal(1, stagesGone);
	}

	[Fact]
	public void ShadowCasterFadesItsShadowWithHeightOnlyAtQuality3AndAbove() {
		Engine.Reset();
		var shadowPrefab = Engine.AddPrefab("shadow", typeof(tk2dSprite));
		GameMaster.settings.quality = 3;
		var owner = FrontKit.Place<ShadowCaster>("gummy", s => FrontKit.Set(s, "ShadowOriginal", shadowPrefab)).transform;
		var shadow = FindShadow();

		owner.position = new Vector3(300, -625, 0);
		Engine.Step();
		Assert.Equal(new Vector3(300, -625, 50), shadow.transform.position);
		Assert.Equal(1f, shadow.color.a, 3);
		owner.position = new Vector3(320, -225, 0);
		Engine.Step();
		Assert.Equal(0.5f, shadow.color.a, 3);
		Assert.True(shadow.GetComponent<Renderer>().enabled);
		owner.position = new Vector3(320, -700, 0);
		Engine.Step();
		Assert.False(shadow.GetComponent<Renderer>().enabled);
		// Pooling the owner parks its shadow off screen.
		owner.gameObject.AddComponent<Puppet>().Pool();
		Assert.Equal(new Vector3(-10000, -10000, -10000), shadow.transform.position);

		Engine.Reset();
		shadowPrefab = Engine.AddPrefab("shadow", typeof(tk2dSprite));
		GameMaster.settings.quality = 2;
		owner = FrontKit.Place<ShadowCaster>("gummy", s => FrontKit.Set(s, "ShadowOriginal", shadowPrefab)).transform;
		shadow = FindShadow();
		owner.position = new Vector3(300, -225, 0);
		Engine.Step();
		Assert.False(owner.GetComponent<ShadowCaster>().enabled);
		Assert.Equal(Color.white, shadow.color);
	}

	static tk2dSprite FindShadow() {
		foreach (var s in Object.FindObjectsOfType<tk2dSprite>())
			if (s.name.StartsWith("shadow")) return s;
		return null;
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
					Assert.True(l.position.x > cam.position.x + 960);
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
