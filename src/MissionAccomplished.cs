/*
 * Shows this object only while its mission is accomplished or finished, on both full and progress
 * updates.
 */
using UnityEngine;

public class MissionAccomplished : MissionDisplayPart2
{
   

	public override void update(Mission2 mission2, bool updateProgress)
	{
		base.gameObject.SetActive(mission2.state == Mission2State.accomplished || mission2.state == Mission2State.finished);
	}
}
