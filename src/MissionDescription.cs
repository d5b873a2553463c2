/*
 * Describes the mission by its id. It uses the Localize term when a Localize component exists, and
 * falls back to the lowercased id when there is no Localize component or SetTerm returns false.
 */
using System;
using I2.Loc;
using UnityEngine;

public class MissionDescription : MissionDisplayPart2
{
	private tk2dTextMesh txt;
    Localize loco;

	private void Awake()
	{
		this.txt = base.GetComponent<tk2dTextMesh>();
        loco = GetComponent<Localize>();
	}

	public override void update(Mission2 mission2, bool updateProgress)
	{
		if (this.txt == null) Awake();
		if (updateProgress && !this.isProgressDisplay)
		{
			return;
		}

        if(loco)
        {
            if(!loco.SetTerm(mission2.id))
            {
                this.txt.text = mission2.id.ToLower();
            }
        }
        else
        {
            this.txt.text = mission2.id.ToLower();
        }
		
	}
}
