/*
 * When touched, adds SpecialEvent.RatingFlowBeginning, sends the matching call, then records the
 * id through the base.
 */
using UnityEngine;

public class RatingFlowBeginningLevelEvent : LevelEventItem {

	protected override void Touched() {
		GameMaster.playerStats.specialEvents.Add(SpecialEvent.RatingFlowBeginning);
		GameMaster.caller.Call("RatingFlowBeginning");
		
		base.Touched();
	}

}
