using UnityEngine;
using Chronos;

/// <summary>
/// Base of the game's objects: shortcuts to the object's puppet, transform, sprite, clock and
/// position, and the identity it shows in fake collisions. A pooled spawn sends it OnInstantiate.
/// </summary>
public class Base : MonoBehaviour {
	public string colIdentity;
	Puppet _pup;
	Transform _trans;
	tk2dSprite _spr;

	public Puppet pup {
		get {
			if (_pup == null) {
				_pup = GetComponent<Puppet> ();
				if (_pup == null)
					_pup = GetComponentInParent<Puppet> ();
				if (_pup == null)
					_pup = gameObject.AddComponent<Puppet> ();
			}
			return _pup;
		}
	}

	public Transform trans {
		get {
			if (_trans == null)
				_trans = transform;
			return _trans;
		}
		set {
			_trans = value;
		}
	}

	public tk2dSprite spr {
		get {
			if (_spr == null)
				_spr = GetComponentInChildren<tk2dSprite> (true);
			return _spr;
		}
	}

	public Timeline time {
		get {
			return pup.time;
		}
	}

	public float x {
		get {
			return trans.position.x;
		}
		set {
			Vector3 p = trans.position;
			p.x = value;
			trans.position = p;
		}
	}

	public float y {
		get {
			return trans.position.y;
		}
		set {
			Vector3 p = trans.position;
			p.y = value;
			trans.position = p;
		}
	}
}
