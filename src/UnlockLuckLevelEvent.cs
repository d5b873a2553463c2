/*
 * When touched, adds SpecialEvent.ThirdDoorPassed, sends "UnlockLuck", then records the id.
 */
using UnityEngine;

public class UnlockLuckLevelEvent : LevelEventItem {

	protected override void Touched() {
		GameMaster.playerStats.specialEvents.Add(SpecialEvent.ThirdDoorPassed);
		GameMaster.caller.Call("UnlockLuck");
		
		base.Touched();
	}

}
