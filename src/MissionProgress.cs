/*
 * Writes saved progress over the goal, such as "3 / 10". This happens on full updates, and on
 * progress updates only when the part is marked as a progress display.
 */
using UnityEngine;

public class MissionProgress : MissionDisplayPart2
{
	private tk2dTextMesh txt;

	private void Awake()
	{
		this.txt = base.GetComponent<tk2dTextMesh>();
	}

	public override void update(Mission2 mission2, bool updateProgress)
	{
		if (this.txt == null) Awake();
		if (updateProgress && !this.isProgressDisplay)
		{
			return;
		}
        this.txt.text = mission2.data.progress + " / " + mission2.goal;
    }
}
