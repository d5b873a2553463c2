using System.Collections.Generic;

/// <summary>
/// A game modifier the player can switch on; its id is what Progress.activeMods holds.
/// </summary>
public class Mod {
	public string id;
	public string title;
	public string description;

	public Mod (string id, string title, string description) {
		this.id = id;
		this.title = title;
		this.description = description;
	}

	// The mods the game reads from Progress.activeMods (GameHelper).
	public static List<Mod> mods = new List<Mod> {
		new Mod ("launchaSwitch", "mod launchaSwitch title", "mod launchaSwitch desc"),
		new Mod ("rainbowGummies", "mod rainbowGummies title", "mod rainbowGummies desc"),
		new Mod ("strawberryGummies", "mod strawberryGummies title", "mod strawberryGummies desc"),
		new Mod ("reverseScreen", "mod reverseScreen title", "mod reverseScreen desc"),
		new Mod ("jellygenie", "mod jellygenie title", "mod jellygenie desc")
	};

	public bool active {
		get { return SaveObject.Get<Progress> ().activeMods.Contains (id); }
		set {
			List<string> list = SaveObject.Get<Progress> ().activeMods;
			list.Remove (id);
			if (value) list.Add (id);
		}
	}
}
