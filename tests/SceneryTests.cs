using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

public class SceneryTests {

	[Fact]
	public void CloudGeneratorSeedsFiveThenSpawnsPooledCloudsThatAreReusedPastMinus2000() {
		Engine.Reset();
		TestAssets.Load();
		var gen = PruneTests.Place<CloudGenerator>("clouds", g => {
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
		TestAssets.Load();
		var gen = PruneTests.Place<GroundAssetsGenerator>("ground", g => {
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
		var stage = PruneTests.Place<RemoveIfTooFar>("stage", r => r.isStage = true);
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
		var field = typeof(ShadowCaster).GetField("ShadowOriginal", BindingFlags.NonPublic | BindingFlags.Instance);
		GameMaster.settings.quality = 3;
		var owner = PruneTests.Place<ShadowCaster>("gummy", s => field.SetValue(s, shadowPrefab)).transform;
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
		owner = PruneTests.Place<ShadowCaster>("gummy", s => field.SetValue(s, shadowPrefab)).transform;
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
}
