/*
 * Destroys its GameObject on Awake whenever the mobile flag is set.
 */
using UnityEngine;

public class DeleteIf : MonoBehaviour {
	public bool mobile;
	public bool webgl = true;
	void Awake () {
		if (mobile) {
			Destroy (gameObject);
		}
	}
}
