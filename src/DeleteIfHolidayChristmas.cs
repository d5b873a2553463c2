/*
 * Destroys its GameObject in Start while Master.isHolidayEvent2016 is true.
 */
using UnityEngine;

public class DeleteIfHolidayChristmas : MonoBehaviour {
	void Start () {
		if (Master.isHolidayEvent2016) {
			Destroy (gameObject);
		}
	}
}
