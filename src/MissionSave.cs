using UnityEngine;

/// <summary>
/// Saved mission state: how many missions the lineup may draw.
/// </summary>
public class MissionSave : MonoBehaviour {
	public int numMissionsAllowed = 3;
}
