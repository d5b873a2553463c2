using System;
using System.Collections.Generic;
using UnityEngine;
using Chronos;
using DG.Tweening;

/// <summary>
/// An object's scheduler, run by PuppetMaster each frame: named waits counted in ticks, named
/// per-tick updates in an UpdatePhase, named tweens and local events. It is also the object's
/// pool handle: instantiate takes a pooled copy of a Resources prefab (sending OnInstantiate) and
/// Pool puts it back (sending OnPool).
/// </summary>
public class Puppet : MonoBehaviour {
	static Dictionary<string, Stack<Puppet>> pools = new Dictionary<string, Stack<Puppet>>();
	internal static List<Puppet> all = new List<Puppet>();

	internal bool isStatic;
	internal GameState state;
	internal List<Delay> tasks = new List<Delay>();
	Dictionary<string, Tween[]> tweens = new Dictionary<string, Tween[]>();
	Dictionary<string, List<Action>> listeners = new Dictionary<string, List<Action>>();
	Dictionary<string, Action> heard = new Dictionary<string, Action>();
	bool paused;
	bool registered;
	bool inPool;
	string poolPath;
	Timeline _time;

	public Timeline time {
		get {
			if (_time == null) {
				_time = GetComponent<Timeline>();
				if (_time == null)
					_time = gameObject.AddComponent<Timeline>();
			}
			return _time;
		}
	}

	void Awake () {
		Register ();
	}

	void OnDestroy () {
		CancelEverything ();
		StopHearing ();
		all.Remove (this);
	}

	void Register () {
		if (registered)
			return;
		registered = true;
		all.Add (this);
		PuppetMaster.WakeUp ();
	}

	internal bool Runs {
		get {
			return !paused && this != null && enabled && gameObject.activeInHierarchy && (!isStatic || PuppetMaster.Runs (state));
		}
	}

	#region WAITS AND UPDATES
	/// <summary>
	/// Runs the action after the given ticks (0 or 1: next frame), in its phase. A name replaces
	/// the pending wait of that name.
	/// </summary>
	public void WaitToDo (Action action, int frames, string name = null, UpdatePhase phase = UpdatePhase.simulation, int priority = 0) {
		if (name != null)
			CancelWaitToDo (name);
		if (phase == UpdatePhase.ANY)
			phase = UpdatePhase.simulation;
		Delay d = new Delay (this, action, name, phase, priority);
		d.time = frames;
		d.isWait = true;
		Add (d);
	}

	public void CancelWaitToDo (string name) {
		Delay d = GetWaitToDo (name);
		if (d != null)
			Remove (d);
	}

	public Delay GetWaitToDo (string name) {
		foreach (Delay d in tasks)
			if (d.isWait && d.name == name)
				return d;
		return null;
	}

	/// <summary>
	/// Runs the action every tick under the name (one argument: the main update); null removes it.
	/// </summary>
	public void SetUpdate (Action update, string name = "mainUpdate", UpdatePhase phase = UpdatePhase.simulation, int priority = 0) {
		Delay old = null;
		foreach (Delay d in tasks)
			if (!d.isWait && d.name == name)
				old = d;
		if (old != null) {
			Remove (old);
			if (phase == UpdatePhase.ANY)
				phase = old.phase;
		}
		if (update == null)
			return;
		if (phase == UpdatePhase.ANY)
			phase = UpdatePhase.simulation;
		Add (new Delay (this, update, name, phase, priority));
	}

	/// <summary>
	/// An update that removes itself after running count times.
	/// </summary>
	public void SetLimitedUpdate (Action update, string name, int count) {
		SetUpdate (update, name);
		if (update != null && count > 0)
			tasks [tasks.Count - 1].runsLeft = count;
		else
			SetUpdate (null, name);
	}

	void Add (Delay d) {
		tasks.Add (d);
		Register ();
	}

	internal void Remove (Delay d) {
		d.removed = true;
		tasks.Remove (d);
	}
	#endregion

	#region TWEENS
	/// <summary>
	/// Keeps the tweens under the name, killing the ones it held before.
	/// </summary>
	public void Tween (string name, params Tween[] newTweens) {
		CancelTween (name);
		tweens [name] = newTweens;
	}

	public void CancelTween (string name) {
		Tween[] old;
		if (!tweens.TryGetValue (name, out old))
			return;
		tweens.Remove (name);
		foreach (Tween t in old)
			if (t != null)
				t.Kill ();
	}
	#endregion

	/// <summary>
	/// Listens to a local event; the run's hub (GameMaster.caller) raises it too, e.g. "ClearEverything".
	/// </summary>
	public void Listen (string name, Action action) {
		List<Action> list;
		if (!listeners.TryGetValue (name, out list)) {
			listeners [name] = list = new List<Action> ();
			heard [name] = () => Call (name);
			GameMaster.caller.Listen (name, heard [name]);
		}
		list.Add (action);
	}

	void StopHearing () {
		foreach (KeyValuePair<string, Action> h in heard)
			GameMaster.caller.CancelListen (h.Key, h.Value);
		heard.Clear ();
	}

	/// <summary>
	/// Raises a local event: its listeners run.
	/// </summary>
	public void Call (string name) {
		List<Action> list;
		if (listeners.TryGetValue (name, out list))
			foreach (Action a in list.ToArray ())
				a ();
	}

	public void Pause () {
		paused = true;
	}

	public void Resume () {
		paused = false;
	}

	/// <summary>
	/// Drops every wait, update and tween.
	/// </summary>
	public void CancelEverything () {
		foreach (Delay d in tasks)
			d.removed = true;
		tasks.Clear ();
		foreach (string name in new List<string> (tweens.Keys))
			CancelTween (name);
	}

	/// <summary>
	/// Stops everything the object had going, sends OnPool, deactivates it and keeps it for the next
	/// instantiate of its prefab.
	/// </summary>
	public void Pool () {
		if (inPool)
			return;
		CancelEverything ();
		listeners.Clear ();
		StopHearing ();
		paused = false;
		gameObject.SendMessage ("OnPool", null, SendMessageOptions.DontRequireReceiver);
		gameObject.SetActive (false);
		if (poolPath != null) {
			inPool = true;
			GetPool (poolPath).Push (this);
		}
	}

	#region POOLS
	/// <summary>
	/// The prefab's pool, without the copies a scene load destroyed.
	/// </summary>
	static Stack<Puppet> GetPool (string path) {
		Stack<Puppet> pool;
		if (!pools.TryGetValue (path, out pool))
			pools [path] = pool = new Stack<Puppet> ();
		foreach (Puppet p in pool) {
			if (p == null) {
				List<Puppet> live = new List<Puppet> (pool).FindAll (q => q != null);
				live.Reverse ();
				pools [path] = pool = new Stack<Puppet> (live);
				break;
			}
		}
		return pool;
	}

	static Puppet Create (string path, GameObject prefab) {
		GameObject go = (GameObject)Instantiate (prefab);
		Puppet p = go.GetComponent<Puppet> ();
		if (p == null)
			p = go.AddComponent<Puppet> ();
		p.poolPath = path;
		return p;
	}

	static GameObject Spawn (string path, Vector3? position, Transform parent) {
		GameObject prefab = (GameObject)Resources.Load (path);
		Stack<Puppet> pool = GetPool (path);
		Puppet p = pool.Count > 0 ? pool.Pop () : Create (path, prefab);
		p.inPool = false;
		Transform t = p.transform;
		t.parent = parent;
		t.position = position.HasValue ? position.Value : prefab.transform.position;
		p.gameObject.SetActive (true);
		p.gameObject.SendMessage ("OnInstantiate", null, SendMessageOptions.DontRequireReceiver);
		return p.gameObject;
	}

	public static GameObject instantiate (string path) {
		return Spawn (path, null, null);
	}

	public static GameObject instantiate (string path, Transform parent) {
		return Spawn (path, null, parent);
	}

	public static GameObject instantiate (string path, Vector3 position, Transform parent = null) {
		return Spawn (path, position, parent);
	}

	/// <summary>
	/// Fills the prefab's pool up to count copies. Copies made with wake false stay asleep (no
	/// Awake) until they are first spawned.
	/// </summary>
	public static void preload (string path, int count = 1, bool wake = true) {
		GameObject prefab = (GameObject)Resources.Load (path);
		Stack<Puppet> pool = GetPool (path);
		bool wasActive = prefab.activeSelf;
		if (!wake)
			prefab.SetActive (false);
		while (pool.Count < count) {
			Puppet p = Create (path, prefab);
			if (wake)
				p.gameObject.SetActive (false);
			p.inPool = true;
			pool.Push (p);
		}
		prefab.SetActive (wasActive);
	}
	#endregion
}
