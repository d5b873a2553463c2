using System.Collections.Generic;

/// <summary>
/// A game modifier the player can switch on; its id is what Progress.activeMods holds.
/// </summary>
public class Mod {
	public string id;
	public string title;

	public Mod (string id, string title) {
		this.id = id;
		this.title = title;
	}

	// The mods the game reads from Progress.activeMods (GameHelper).
	public static List<Mod> mods = new List<Mod> {
		new Mod ("launchaSwitch", "mod launchaSwitch title"),
		new Mod ("rainbowGummies", "mod rainbowGummies title"),
		new Mod ("strawberryGummies", "mod strawberryGummies title"),
		new Mod ("reverseScreen", "mod reverseScreen title"),
		new Mod ("jellygenie", "mod jellygenie title")
	};

	public bool active {
		get { return SaveObject.Get<Progress> ().activeMods.Contains (id); }
		set {
			List<string> activeMods = SaveObject.Get<Progress> ().activeMods;
			activeMods.Remove (id);
			if (value) activeMods.Add (id);
		}
	}
}
