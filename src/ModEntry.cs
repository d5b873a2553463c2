using UnityEngine;
using I2.Loc;

/// <summary>
/// One row of the mods list: the mod's title and a switch that turns it on and off.
/// </summary>
public class ModEntry : MonoBehaviour {
	public Mod mod;

	public void Setup (Mod mod) {
		this.mod = mod;
		Transform title = transform.FindChild ("title");
		if (title != null) {
			Localize loco = title.GetComponent<Localize> ();
			if (loco == null || !loco.SetTerm (mod.title)) title.GetComponent<tk2dTextMesh> ().text = mod.title;
		}
		UIButton button = GetComponentInChildren<UIButton> ();
		if (button != null) button.SetInvoke (Toggle);
		UpdateMe ();
	}

	void Toggle (UIItem itm) {
		mod.active = !mod.active;
		FPI.saveMe = true;
		UpdateMe ();
	}

	void UpdateMe () {
		Transform check = transform.FindChild ("check");
		if (check != null) check.gameObject.SetActive (mod.active);
	}
}
