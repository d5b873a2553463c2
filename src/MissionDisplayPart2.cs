using UnityEngine;

/// <summary>
/// One part of a mission display (MissionIcon): update(mission, false) is a full refresh,
/// update(mission, true) a progress tick, which parts with isProgressDisplay also follow.
/// </summary>
public abstract class MissionDisplayPart2 : MonoBehaviour
{
	public bool isProgressDisplay;

	public abstract void update(Mission2 mission2, bool updateProgress);
}
