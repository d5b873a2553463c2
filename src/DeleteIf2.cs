/*
 * Destroys its GameObject on Awake whenever the android flag is set.
 */
using UnityEngine;

public class DeleteIf2 : MonoBehaviour {
	public bool webgl;
	public bool android;
	public bool ios;
	void Awake () {
		if (android) {
			Destroy (gameObject);
		}
	}
}
