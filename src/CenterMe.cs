using UnityEngine;

/// <summary>
/// Keeps a group centred on this object after its text changes.
/// </summary>
public class CenterMe : MonoBehaviour {
	public void UpdateMe () {
		Renderer[] rends = GetComponentsInChildren<Renderer> ();
		if (rends.Length == 0) return;
		float min = float.MaxValue, max = float.MinValue;
		foreach (Renderer r in rends) {
			min = Mathf.Min (min, r.bounds.min.x);
			max = Mathf.Max (max, r.bounds.max.x);
		}
		// The middle of the children's bounds is moved onto this object's x.
		float dx = transform.position.x - (min + max) / 2;
		foreach (Transform child in transform) {
			child.position += new Vector3 (dx, 0, 0);
		}
	}
}
