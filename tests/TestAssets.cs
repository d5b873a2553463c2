using System;
using System.IO;
using UnityEngine;

/// <summary>The example's asset table, which the tests build their prefabs from.</summary>
static class TestAssets {
	public static void Load() {
		var dir = new DirectoryInfo(AppContext.BaseDirectory);
		while (!File.Exists(Path.Combine(dir.FullName, "example", "assets.txt")))
			dir = dir.Parent;
		Engine.LoadAssetTable(Path.Combine(dir.FullName, "example", "assets.txt"));
	}
}
