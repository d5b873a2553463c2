/*
 * Floats the best-distance banner near the camera and starts pushing it upward once the
 * "beginDebrief" event fires. ShowNewRecord and ShowRecord fill both text meshes with the stored
 * best distance, for either rift or normal mode, followed by a localized unit.
 */
using UnityEngine;

public class HiDistance : MonoBehaviour {
	float floatDiff;
	float phase;
	bool newRecording;
	public GameObject newRecordgo;
	public tk2dTextMesh distance;
	public tk2dTextMesh distance2;

	void Awake () {
		newRecordgo.SetActive(false);
		GameMaster.caller.Listen("beginDebrief", OnNewRecord);
		phase = 1;
	}

	void OnNewRecord () {
		newRecording = true;
	}

	public void ShowNewRecord () {
		newRecordgo.SetActive(true);
		distance.gameObject.SetActive(false);
		ShowRecord();
	}

	public void ShowRecord () {
		string mySpacedDistance;
		if (GameHelper.instance.riftLevel > 0) {
			// The stored distance is scaled by 0.01 and truncated before spacing, so 12345 becomes
			// 123.
			mySpacedDistance = UI.spacify((int)(SaveObject.Get<Progress>().bestDistanceRift * 0.01f));
			mySpacedDistance += I2.Loc.LocalizationManager.GetTermTranslation("debrief distance mesure");
			distance.text = mySpacedDistance;
			distance2.text = mySpacedDistance;
		} else {
			mySpacedDistance = UI.spacify((int)(SaveObject.Get<Progress>().bestDistance * 0.01f));
			mySpacedDistance += I2.Loc.LocalizationManager.GetTermTranslation("debrief distance mesure");
			distance.text = mySpacedDistance;
			distance2.text = mySpacedDistance;
		}
	}

	int vY;
	void Update () {
		try {
			if (newRecording) {
				Vector3 p = transform.position;
				if (p.y<10000f) {
					// Upward speed grows by 2 each frame until y reaches 10000.
					vY+=2;
					transform.Translate(0, vY, 0);
				}
			}
			// This bob has an amplitude of ±50 units, and 0.08 radians per frame gives a cycle of
			// about 79 frames.
			floatDiff = Mathf.Sin(phase) * 50f;
			phase += 0.08f;
			Vector3 pos = transform.position;
			// Each frame closes 15% of the gap toward the camera's y plus 50 plus the bob.
			pos.y = Mathf.Lerp(pos.y, Cameraman.inst.transform.position.y + 50f + floatDiff, 0.15f);
			transform.position = pos;
		} catch {
			// Any exception during the frame disables this component, so Update stops running.
			base.enabled = false;
		}
	}
}
