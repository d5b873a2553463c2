/*
 * When the quality setting is below disableIf, disables each listed behaviour, or deactivates the
 * whole GameObject if none are listed.
 */
using UnityEngine;

public class DisableIfQualityIsLowerThan : MonoBehaviour {
	public int disableIf;
	public Behaviour[] behaviours;
	void Awake () {
		if (GameMaster.settings.quality < disableIf) {
			if (behaviours == null || behaviours.Length == 0)
				gameObject.SetActive(false);
			else
			for (int i=behaviours.Length;i-->0;) {
				behaviours[i].enabled = false;
			}
		}
	}
}
