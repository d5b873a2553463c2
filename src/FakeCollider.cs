using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A script-driven circle collider. Hits are told to the owner (the Base above the collider, or
/// above attachedRigidbody when set) with the OnFakeTriggerEnter2D(FakeCollider) message.
/// </summary>
public class FakeCollider : MonoBehaviour {
	static List<FakeCollider> all = new List<FakeCollider> ();
	public float radius = 50;
	public Vector2 offset;
	public Transform attachedRigidbody;
	List<FakeCollider> touching = new List<FakeCollider> ();

	void OnEnable () {
		all.Add (this);
	}

	void OnDisable () {
		all.Remove (this);
		touching.Clear ();
	}

	Vector2 center {
		get {
			return (Vector2)transform.position + offset;
		}
	}

	Transform body {
		get {
			return attachedRigidbody != null ? attachedRigidbody : transform;
		}
	}

	internal Base owner {
		get {
			return body.GetComponentInParent<Base> ();
		}
	}

	/// <summary>
	/// The enabled colliders overlapping this one now.
	/// </summary>
	public List<FakeCollider> GetCollisionList () {
		List<FakeCollider> list = new List<FakeCollider> ();
		if (!isActiveAndEnabled)
			return list;
		foreach (FakeCollider c in all) {
			float r = radius + c.radius;
			if (c != this && (c.center - center).sqrMagnitude < r * r)
				list.Add (c);
		}
		return list;
	}

	/// <summary>
	/// Tells the owner about each collider that started to overlap since the last check.
	/// </summary>
	public void CheckCollisions () {
		List<FakeCollider> now = GetCollisionList ();
		List<FakeCollider> before = touching;
		touching = now;
		// A copy: an owner that is pooled by the touch clears the list (OnDisable).
		foreach (FakeCollider c in now.ToArray ())
			if (!before.Contains (c))
				Touch (c);
	}

	/// <summary>
	/// Tells the owner about every collider whose centre is right of this one's.
	/// </summary>
	public void checkIfAtMyRight () {
		foreach (FakeCollider c in all.ToArray ())
			if (c != this && c.isActiveAndEnabled && c.center.x > center.x)
				Touch (c);
	}

	void Touch (FakeCollider other) {
		Base b = owner;
		GameObject receiver = b != null ? b.gameObject : body.gameObject;
		receiver.SendMessage ("OnFakeTriggerEnter2D", other, SendMessageOptions.DontRequireReceiver);
	}
}
