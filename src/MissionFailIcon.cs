/*
 * Active only while the mission is marked failed.
 */
using UnityEngine;

public class MissionFailIcon : MissionDisplayPart2
{
	public override void update(Mission2 mission2, bool updateProgress)
	{
		base.gameObject.SetActive(mission2.failed);
	}
}
