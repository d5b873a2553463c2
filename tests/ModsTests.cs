using UnityEngine;
using Xunit;
using static FrontKit;

public class ModsTests {

	[Fact]
	public void TheModsListHasOneEntryPerMod115Apart() {
		Engine.Reset();
		GameObject entry = new GameObject("modEntry");
		Add<tk2dTextMesh>(entry.transform, "title");
		entry.AddComponent<ModEntry>();
		GameObject list = Root("mods", false);
		list.AddComponent<ListOfMods>().modPrefab = entry;
		list.SetActive(true);

		ModEntry[] rows = list.GetComponentsInChildren<ModEntry>();
		Assert.Equal(Mod.mods.Count, rows.Length);
		for (int i = 0; i < rows.Length; i++) {
			Assert.Equal(-115 * i, rows[i].transform.localPosition.y, 3);
			Assert.Same(Mod.mods[i], rows[i].mod);
			Assert.Equal(Mod.mods[i].title, Text(rows[i].transform, "title"));
		}
	}
}
