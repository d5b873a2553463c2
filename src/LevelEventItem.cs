/*
 * Fires Touched once when its x drops below 200 and pools itself below -500. The base Touched
 * records id in Progress.listOfCaughtSpecials, and each subclass calls it last.
 */
using UnityEngine;

public class LevelEventItem : Base {

	bool hasBeenTouched = false;
	public float strength;
	public int id;

	void Update() {
		
		if(x < 200 && !hasBeenTouched) {
			hasBeenTouched = true;
			Touched();
		}

		if(x < -500) {
			pup.Pool();
		}

	}

	protected virtual void Touched() {
		SaveObject.Get<Progress>().listOfCaughtSpecials.Add(id);
	}

}
