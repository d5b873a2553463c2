using UnityEngine;

/// <summary>
/// Keeps a group centred on this object after its text changes.
/// </summary>
public class CenterMe : MonoBehaviour {
	public void UpdateMe () {
		float min = float.MaxValue, max = float.MinValue;
		foreach (Renderer r in GetComponentsInChildren<Renderer> ()) {
			// Renderers under a DontCountWhenCenter are left out of the group's width.
			if (r.GetComponentInParent<DontCountWhenCenter> () != null) continue;
			min = Mathf.Min (min, r.bounds.min.x);
			max = Mathf.Max (max, r.bounds.max.x);
		}
		if (min > max) return;
		// The middle of the children's bounds is moved onto this object's x.
		float dx = transform.position.x - (min + max) / 2;
		foreach (Transform child in transform) {
			child.position += new Vector3 (dx, 0, 0);
		}
	}
}
