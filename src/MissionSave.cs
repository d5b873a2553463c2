using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Saved mission state: how many missions the lineup may draw, every mission's saved part and the
/// lineup's mission ids.
/// </summary>
public class MissionSave : MonoBehaviour {
	public int numMissionsAllowed = 3;
	public List<Mission2Data> missions = new List<Mission2Data>();
	public List<string> lineup = new List<string>();
}
