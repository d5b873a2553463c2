using UnityEngine;

/// <summary>
/// Base of the Shuriken effects: caches the transform and the effect's particle systems (parts[0]
/// is the main one).
/// </summary>
public class UnityParticleController : MonoBehaviour {
	protected Transform myTrans;
	protected ParticleSystem[] parts;

	protected virtual void Awake () {
		myTrans = transform;
		parts = GetComponentsInChildren<ParticleSystem> (true);
	}
}
