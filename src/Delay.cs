using System;
using UnityEngine;

/// <summary>
/// One action a puppet holds: a pending wait (time = ticks left, which callers may set or add to),
/// or a per-tick update (runsLeft below 0 = no limit).
/// </summary>
public class Delay {
	public float time;
	internal Action action;
	internal string name;
	internal UpdatePhase phase;
	internal int priority;
	internal long order;
	internal int frameSet;
	internal bool isWait;
	internal int runsLeft = -1;
	internal bool removed;
	internal Puppet owner;

	static long lastOrder;

	internal Delay (Puppet owner, Action action, string name, UpdatePhase phase, int priority) {
		this.owner = owner;
		this.action = action;
		this.name = name;
		this.phase = phase;
		this.priority = priority;
		order = ++lastOrder;
		frameSet = Time.frameCount;
	}

	/// <summary>
	/// Runs the pending action at once; it will not run again when its time comes.
	/// </summary>
	public void ExecuteNow () {
		if (removed)
			return;
		owner.Remove (this);
		action ();
	}
}
