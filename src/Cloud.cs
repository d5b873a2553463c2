/*
 * Returns a cloud to its pool once its world x drops below -2000.
 */
using UnityEngine;

public class Cloud : MonoBehaviour {
	Pooled pool;
	Transform myTrans;
	void Awake () {
		pool = GetComponent<Pooled> ();
		myTrans = transform;
	}
	void Update () {
		if (myTrans.position.x < -2000)
			pool.Pool ();
	}
}
