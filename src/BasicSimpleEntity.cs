using UnityEngine;

/// <summary>
/// A pooled moving entity. Each spawn (OnInstantiate) makes update its puppet's main update, moving
/// it by vX, vY per tick times its time scale, and runs updateNT every frame on real time.
/// </summary>
public class BasicSimpleEntity : Base {
	public float vX;
	public float vY;
	public tk2dSpriteAnimator anim;
	public Renderer rend;
	public FakeCollider col;

	public Transform myTrans {
		get {
			return trans;
		}
	}

	protected virtual void Awake () {
		trans = transform;
		anim = GetComponentInChildren<tk2dSpriteAnimator> (true);
		rend = GetComponentInChildren<Renderer> (true);
		col = GetComponentInChildren<FakeCollider> (true);
	}

	public virtual void OnInstantiate () {
		pup.SetUpdate (update);
		pup.SetUpdate (updateNT, "mainUpdateNT", UpdatePhase.Realtime);
	}

	public virtual void update () {
		trans.position += new Vector3 (vX, vY, 0) * time.timeScale;
	}

	protected virtual void updateNT () {
	}

	/// <summary>
	/// Called for each object whose fake collider enters this entity's collider.
	/// </summary>
	protected virtual void Attack (Base colliding, string colIdentity) {
	}

	void OnFakeTriggerEnter2D (FakeCollider other) {
		Base colliding = other.owner;
		if (colliding != null)
			Attack (colliding, colliding.colIdentity);
	}

	/// <summary>
	/// Turns v counter-clockwise by the angle in degrees.
	/// </summary>
	protected Vector2 rotateVector (Vector2 v, float angle) {
		float sin = Mathf.Sin (angle * Mathf.Deg2Rad);
		float cos = Mathf.Cos (angle * Mathf.Deg2Rad);
		return new Vector2 (v.x * cos - v.y * sin, v.x * sin + v.y * cos);
	}
}
