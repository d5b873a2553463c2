using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A mission with one goal per progress trigger; it succeeds when every goal is reached. Its
/// progress and goal are the sums over the goals (each part counted up to its own goal), and a
/// reset zeroes every part.
/// </summary>
public class MultipleGoalsMission2 : Mission2
{
	private List<float> goals = new List<float>();

	public MultipleGoalsMission2(string id, string trigger, float goal, int level, string group) : base(id, trigger, goal, level, group)
	{
		goals.Add(goal);
	}

	public Mission2 SetGoal(string trigger, float goal)
	{
		progressTriggers.Add(trigger);
		goals.Add(goal);
		this.goal += goal;
		return this;
	}

	protected override void AddProgress(string trigger, float amount, bool isSet)
	{
		List<float> parts = Parts();
		int i = progressTriggers.IndexOf(trigger);
		parts[i] = Apply(parts[i], amount, isSet);
		float sum = 0f;
		for (int j = 0; j < goals.Count; j++)
		{
			sum += Mathf.Min(parts[j], goals[j]);
		}
		progress = sum;
	}

	protected override void ResetProgress()
	{
		List<float> parts = Parts();
		for (int i = 0; i < parts.Count; i++)
		{
			parts[i] = 0f;
		}
		base.ResetProgress();
	}

	private List<float> Parts()
	{
		while (data.subProgress.Count < goals.Count)
		{
			data.subProgress.Add(0f);
		}
		return data.subProgress;
	}
}
