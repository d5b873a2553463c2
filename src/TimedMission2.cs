using UnityEngine;

/// <summary>
/// A mission against the clock: the start trigger starts a new attempt with the full time limit,
/// and when currentTime (seconds left) runs out before the goal is reached, the attempt fails.
/// With the progress trigger "time", progress is the time elapsed and the goal is reached by
/// lasting the whole limit: success is tested before the timeout.
/// </summary>
public class TimedMission2 : Mission2
{
	public float currentTime;

	private float timeLimit;

	public TimedMission2(string id, string progressTrigger, string startTrigger, float timeLimit, float goal, int level, string group, int n) : base(id, progressTrigger, goal, level, group, n)
	{
		this.timeLimit = timeLimit;
		currentTime = timeLimit;
		type = "timed";
		SetActivateTrigger(startTrigger, true, false);
	}

	protected override void Activate()
	{
		base.Activate();
		ResetProgress();
	}

	protected override void ResetProgress()
	{
		currentTime = timeLimit;
		base.ResetProgress();
	}

	internal override void BeginSession()
	{
		base.BeginSession();
		currentTime = timeLimit;
	}

	internal override void Tick(float deltaTime)
	{
		if (!active || failed || data.state != Mission2State.available)
		{
			return;
		}
		currentTime -= deltaTime;
		if (progressTriggers[0] == "time")
		{
			progress = Mathf.Min(timeLimit, timeLimit - currentTime);
		}
		if (currentTime <= 0f && data.state == Mission2State.available)
		{
			active = false;
			Fail();
		}
	}
}
