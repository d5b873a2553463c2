/*
 * Each frame, the hidden runner made by WakeUp runs the phases in updatePhases order from Update,
 * and LATE from LateUpdate. Run gathers the matching delays of every running puppet, orders them,
 * then counts down waits or counts off runs before calling each action. A failing action is
 * captured into the shared error field and rethrown by ThrowError only after the whole pass.
 * Static puppets are made on demand, one per state, and gameState decides through Runs which
 * puppets tick.
 */
using System;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// Runs every puppet, phase by phase, from one hidden object; within a phase the higher priority
/// runs first, then the older. Also holds one static puppet per GameState for global waits,
/// updates and tweens.
/// </summary>
public class PuppetMaster : MonoBehaviour {
	public static GameState gameState;
	static PuppetMaster runner;
	/// <summary>
	/// Holds the first exception captured since the last ThrowError; all phases of a frame share
	/// it.
	/// </summary>
	static ExceptionDispatchInfo error;
	static Dictionary<GameState, Puppet> staticPuppets = new Dictionary<GameState, Puppet> ();
	static UpdatePhase[] updatePhases = {
		UpdatePhase.FixedUpdate, UpdatePhase.BEFORE, UpdatePhase.MIDDLE, UpdatePhase.simulation,
		UpdatePhase.Update, UpdatePhase.Realtime, UpdatePhase.unscaledUseThis
	};

	internal static void WakeUp () {
		// A second runner would run every phase twice per frame.
		if (runner != null)
			return;
		GameObject go = new GameObject ("PuppetMaster");
		go.hideFlags = HideFlags.HideAndDontSave;
		DontDestroyOnLoad (go);
		runner = go.AddComponent<PuppetMaster> ();
	}

	/// <summary>
	/// While Paused, only the Paused and gameIndependant puppets tick.
	/// </summary>
	internal static bool Runs (GameState state) {
		// With gameState Paused, a Gameplay puppet gives false and a Paused puppet true; with any
		// other gameState every puppet runs.
		return state == GameState.gameIndependant || state == GameState.Paused || gameState != GameState.Paused;
	}

	public static Puppet GetStaticPuppet (GameState state) {
		// The wrappers default to undefined, so they all share the Gameplay puppet unless a state
		// is given.
		if (state == GameState.undefined)
			state = GameState.Gameplay;
		Puppet p;
		// p == null also catches a destroyed puppet still in the dictionary, which is then
		// rebuilt.
		if (!staticPuppets.TryGetValue (state, out p) || p == null) {
			GameObject go = new GameObject ("PuppetMaster " + state);
			go.hideFlags = HideFlags.HideAndDontSave;
			DontDestroyOnLoad (go);
			p = go.AddComponent<Puppet> ();
			p.isStatic = true;
			p.state = state;
			staticPuppets [state] = p;
		}
		return p;
	}

	public static void WaitToDo (Action action, int frames, string name = null, GameState state = GameState.undefined, int priority = 0, UpdatePhase phase = UpdatePhase.simulation) {
		GetStaticPuppet (state).WaitToDo (action, frames, name, phase, priority);
	}

	public static void CancelWaitToDo (string name, GameState state = GameState.undefined) {
		GetStaticPuppet (state).CancelWaitToDo (name);
	}

	public static void SetUpdate (Action update, string name, GameState state = GameState.undefined, int priority = 0, UpdatePhase phase = UpdatePhase.simulation) {
		GetStaticPuppet (state).SetUpdate (update, name, phase, priority);
	}

	public static void Tween (string name, params Tween[] tweens) {
		GetStaticPuppet (GameState.undefined).Tween (name, tweens);
	}

	void Update () {
		Puppet.all.RemoveAll (p => p == null);
		foreach (UpdatePhase phase in updatePhases)
			Run (phase);
		// Rethrowing after every phase keeps one failure from skipping the later phases.
		ThrowError ();
	}

	void LateUpdate () {
		Run (UpdatePhase.LATE);
		ThrowError ();
	}

	/// <summary>
	/// An error in one action does not stop the others; the first is thrown again at the end.
	/// </summary>
	static void ThrowError () {
		ExceptionDispatchInfo e = error;
		// Cleared before throwing, so the next frame starts with no pending error.
		error = null;
		if (e != null)
			e.Throw ();
	}

	static void Run (UpdatePhase phase) {
		List<Delay> due = new List<Delay> ();
		// Both the puppet list and the due list are snapshots, so actions that add puppets or
		// tasks do not change what this pass runs.
		foreach (Puppet p in Puppet.all.ToArray ())
			if (p.Runs)
				foreach (Delay d in p.tasks)
					if (d.phase == phase)
						due.Add (d);
		// Priority 5 runs before 0; at equal priority, order 3 runs before 7.
		due.Sort ((a, b) => a.priority != b.priority ? b.priority.CompareTo (a.priority) : a.order.CompareTo (b.order));
		foreach (Delay d in due) {
			// An action that ran earlier in this pass may have removed this delay or paused its
			// owner.
			if (d.removed || !d.owner.Runs)
				continue;
			// A non-wait with runsLeft 2 runs twice and is removed on the second run; runsLeft of
			// 0 or less runs every pass.
			if (d.isWait) {
				// A wait set this frame starts counting next frame.
				if (d.frameSet == Time.frameCount)
					continue;
				// With time 3 and timeScale 0.5, the wait fires on the sixth pass; the real-time
				// phases ignore timeScale.
				d.time -= (phase == UpdatePhase.Realtime || phase == UpdatePhase.unscaledUseThis) ? 1 : d.owner.time.timeScale;
				if (d.time > 0)
					continue;
				// Removed before the action runs, so it fires once even if the action throws.
				d.owner.Remove (d);
			} else if (d.runsLeft > 0 && --d.runsLeft == 0)
				d.owner.Remove (d);
			try {
				d.action ();
			} catch (Exception e) {
				// Only the first exception keeps its stack trace for the rethrow; the rest are
				// only logged.
				if (error == null)
					error = ExceptionDispatchInfo.Capture (e);
				else
					Debug.LogError (e.GetType ().Name + ": " + e.Message);
			}
		}
	}
}
