using System;
using System.Collections.Generic;

/// <summary>
/// The saved part of one mission, kept in the save's MissionSave.missions.
/// </summary>
[Serializable]
public class Mission2Data
{
	public string id;

	public float progress;

	public Mission2State state;

	// One value per goal of a MultipleGoalsMission2.
	public List<float> subProgress = new List<float>();
}
