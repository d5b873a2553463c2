using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One mission, or an achievement when built without level and group. It follows the named events
/// that MissionMaster2 sends while it is in play: an achievement always, a mission while it sits in
/// a lineup slot (MissionPicker2). When one event plays several roles on one mission, they run in
/// this order:
///   1. nothing happens once the mission is accomplished or collected;
///   2. activation: the activation predicate is asked, the activate trigger switches the mission
///      on, a deactivate trigger switches it off;
///   3. a fail trigger fails the attempt (no more progress until the next gameplay session);
///   4. a reset trigger sets progress back to 0 and the attempt goes on;
///   5. a progress trigger adds its amount (Call: 1, or the frame's time for an "onUpdate"
///      mission; Increment: the amount) or sets its value (Set; the highest value is kept unless
///      SetKeepMax(false)), only while active and not failed;
///   6. custom triggers run their callbacks.
/// Success is tested whenever progress changes, after the verification callback agrees;
/// Achieved() succeeds at once.
/// </summary>
public class Mission2
{
	public string id;

	public float goal;

	public string picture;

	// "" by default; "distance", "onUpdate", "curSpd", "aftermath", "timed" change how it is shown.
	public string type = string.Empty;

	public bool active = true;

	public bool failed;

	public Mission2Data data;

	internal int level;

	internal string group;

	internal bool isAchievement;

	internal List<string> locks = new List<string>();

	protected List<string> progressTriggers = new List<string>();

	protected bool keepMax = true;

	private bool resetOnStartGameplay;

	private string activateTrigger;

	private bool startsInactive;

	private bool resetOnDeactivate;

	// Deactivate trigger -> whether ending an active period there also resets progress.
	private Dictionary<string, bool> deactivateTriggers = new Dictionary<string, bool>();

	private List<string> resetTriggers = new List<string>();

	// Fail trigger -> whether it fails the attempt only while the mission is active.
	private Dictionary<string, bool> failTriggers = new Dictionary<string, bool>();

	private List<KeyValuePair<string, Action<Mission2>>> customTriggers = new List<KeyValuePair<string, Action<Mission2>>>();

	internal Action<Mission2> check;

	private Func<Mission2, bool, bool> verification;

	private Func<Mission2, bool> activeUpdate;

	private Dictionary<string, object> customData = new Dictionary<string, object>();

	private Dictionary<string, float> values = new Dictionary<string, float>();

	public Mission2(string id, string progressTrigger, float goal)
	{
		isAchievement = true;
		Init(id, progressTrigger, goal);
	}

	public Mission2(string id, string trigger, float goal, int level, string group) : this(id, trigger, goal, level, group, 1)
	{
	}

	public Mission2(string id, string trigger, float goal, int level, string group, int n)
	{
		this.level = level;
		this.group = group;
		customData["numTokens"] = n;
		Init(id, trigger, goal);
	}

	private void Init(string id, string trigger, float goal)
	{
		this.id = id;
		this.goal = goal;
		progressTriggers.Add(trigger);
		data = MissionMaster2.LoadData(id);
		MissionMaster2.Register(this);
	}

	public float progress
	{
		get
		{
			return data.progress;
		}
		set
		{
			if (data.state != Mission2State.available)
			{
				return;
			}
			// 0/0 from a check counts as no progress.
			if (float.IsNaN(value))
			{
				value = 0f;
			}
			if (value == data.progress)
			{
				return;
			}
			data.progress = value;
			Notify();
			bool reached = data.progress >= goal;
			if (verification != null && !verification(this, reached))
			{
				return;
			}
			if (reached)
			{
				Accomplish();
			}
		}
	}

	public Mission2State state
	{
		get
		{
			return data.state;
		}
	}

	public float progressPercent
	{
		get
		{
			return Mathf.Clamp01(progress / goal);
		}
	}

	public float amountLeft
	{
		get
		{
			return Mathf.Max(0f, goal - progress);
		}
	}

	public float this[string key]
	{
		get
		{
			float value;
			return values.TryGetValue(key, out value) ? value : 0f;
		}
		set
		{
			values[key] = value;
		}
	}

	public object GetCustomData(string key)
	{
		object value;
		return customData.TryGetValue(key, out value) ? value : null;
	}

	public Mission2 AddProgressTrigger(string trigger)
	{
		progressTriggers.Add(trigger);
		return this;
	}

	public Mission2 ResetOnStartGameplay()
	{
		resetOnStartGameplay = true;
		return this;
	}

	// Every key must be open for the picker to offer the mission; a second call adds its keys.
	public Mission2 SetLock(params string[] keys)
	{
		locks.AddRange(keys);
		return this;
	}

	public Mission2 SetPicture(string picture)
	{
		this.picture = picture;
		return this;
	}

	public Mission2 SetType(string type)
	{
		this.type = type;
		return this;
	}

	public Mission2 SetKeepMax(bool keepMax)
	{
		this.keepMax = keepMax;
		return this;
	}

	public Mission2 SetResetTrigger(string trigger)
	{
		resetTriggers.Add(trigger);
		return this;
	}

	public Mission2 SetFailTrigger(string trigger, bool onlyWhileActive)
	{
		failTriggers[trigger] = onlyWhileActive;
		return this;
	}

	/// <summary>
	/// Progress counts only from `activate` to `deactivate`. startsInactive: the mission waits for
	/// `activate` at each gameplay session; resetOnDeactivate: `deactivate` ending an active
	/// period also sets progress back to 0.
	/// </summary>
	public Mission2 SetActivateDeactivateTrigger(string activate, string deactivate, bool startsInactive, bool resetOnDeactivate)
	{
		SetActivateTrigger(activate, startsInactive, false);
		return SetDeactivateTrigger(deactivate, resetOnDeactivate);
	}

	// resetOnDeactivate here is for Deactivate() calls.
	public Mission2 SetActivateTrigger(string activate, bool startsInactive, bool resetOnDeactivate)
	{
		activateTrigger = activate;
		this.startsInactive = startsInactive;
		this.resetOnDeactivate = resetOnDeactivate;
		active = !startsInactive;
		return this;
	}

	public Mission2 SetDeactivateTrigger(string deactivate, bool resetOnDeactivate)
	{
		deactivateTriggers[deactivate] = resetOnDeactivate;
		return this;
	}

	// The mission is active while the predicate says so, asked at each event.
	public Mission2 SetActivateDeactivateUpdate(Func<Mission2, bool> update)
	{
		activeUpdate = update;
		return this;
	}

	public Mission2 SetCustomTrigger(string trigger, Action<Mission2> callback)
	{
		customTriggers.Add(new KeyValuePair<string, Action<Mission2>>(trigger, callback));
		return this;
	}

	// Runs on MissionMaster2.Check of a progress trigger, whatever the state.
	public Mission2 SetCheck(Action<Mission2> callback)
	{
		check = callback;
		return this;
	}

	// Asked (mission, goal reached) at each progress change; false keeps it from succeeding.
	public Mission2 SetVerification(Func<Mission2, bool, bool> verification)
	{
		this.verification = verification;
		return this;
	}

	public void Achieved()
	{
		if (data.state == Mission2State.available)
		{
			Accomplish();
		}
	}

	public void Deactivate()
	{
		EndActive(resetOnDeactivate);
	}

	internal bool HasProgressTrigger(string trigger)
	{
		return progressTriggers.Contains(trigger);
	}

	// amount null: a Call.
	internal void Receive(string e, float? amount, bool isSet)
	{
		if (data.state != Mission2State.available)
		{
			return;
		}
		if (activeUpdate != null)
		{
			active = activeUpdate(this);
		}
		if (e == activateTrigger)
		{
			Activate();
		}
		if (deactivateTriggers.TryGetValue(e, out bool resetOnDeactivate))
		{
			EndActive(resetOnDeactivate);
		}
		if (failTriggers.TryGetValue(e, out bool onlyWhileActive) && (active || !onlyWhileActive))
		{
			Fail();
		}
		if (resetTriggers.Contains(e))
		{
			ResetProgress();
		}
		if (active && !failed && progressTriggers.Contains(e))
		{
			float step = amount ?? (type == "onUpdate" ? Time.deltaTime : 1f);
			AddProgress(e, step, isSet);
		}
		for (int i = 0; i < customTriggers.Count; i++)
		{
			if (customTriggers[i].Key == e)
			{
				customTriggers[i].Value(this);
			}
		}
	}

	protected virtual void AddProgress(string trigger, float amount, bool isSet)
	{
		progress = Apply(progress, amount, isSet);
	}

	protected float Apply(float current, float amount, bool isSet)
	{
		if (!isSet)
		{
			return current + amount;
		}
		return keepMax ? Mathf.Max(current, amount) : amount;
	}

	protected virtual void Activate()
	{
		active = true;
	}

	private void EndActive(bool reset)
	{
		if (!active)
		{
			return;
		}
		active = false;
		if (reset)
		{
			ResetProgress();
		}
	}

	protected void Fail()
	{
		if (failed)
		{
			return;
		}
		failed = true;
		Notify();
	}

	protected virtual void ResetProgress()
	{
		progress = 0f;
	}

	internal virtual void Tick(float deltaTime)
	{
	}

	internal virtual void BeginSession()
	{
		if (data.state != Mission2State.available)
		{
			return;
		}
		failed = false;
		active = !startsInactive;
		if (resetOnStartGameplay)
		{
			ResetProgress();
		}
	}

	private void Accomplish()
	{
		data.state = Mission2State.accomplished;
		Notify();
		if (!isAchievement)
		{
			MissionMaster2.Increment("missionComplete");
		}
	}

	// Tells the slot's displays, and the achievement service for an achievement.
	protected void Notify()
	{
		MissionSlot2 slot = MissionPicker2.SlotOf(this);
		if (slot != null)
		{
			slot.caller.Call("UpdateProgress");
		}
		if (isAchievement && MissionMaster2.UpdateAchievementCallback != null)
		{
			MissionMaster2.UpdateAchievementCallback(data);
		}
	}
}
