/*
 * Shows the mission's "numTokens" value and counts it down each time decrease is called, hiding
 * the renderer at zero. Every update resets the count from the mission, and progress updates apply
 * only to parts marked as progress displays.
 */
using UnityEngine;

public class MissionCandies : MissionDisplayPart2
{
	private int number;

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
        
        base.GetComponent<Renderer>().enabled = true;
		this.txt.text = mission2.GetCustomData("numTokens").ToString();
		this.number = (int)mission2.GetCustomData("numTokens");
	}

	public void decrease()
	{
		this.number--;
		this.txt.text = this.number.ToString();
		if (this.number <= 0)
		{
            base.GetComponent<Renderer>().enabled = false;
		}
	}
}
