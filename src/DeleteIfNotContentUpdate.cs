/*
 * Destroys its GameObject in Start unless Master.isContentUpdate is true.
 */
using UnityEngine;

public class DeleteIfNotContentUpdate : MonoBehaviour {
	void Start () {
		if (!Master.isContentUpdate) {
			Destroy (gameObject);
		}
	}
}
