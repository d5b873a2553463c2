/*
 * When touched, adds SpecialEvent.UnlockLuck, sends "UnlockPinata", then records the id.
 */
using UnityEngine;

public class UnlockPinataLevelEvent : LevelEventItem {

	protected override void Touched() {
		GameMaster.playerStats.specialEvents.Add(SpecialEvent.UnlockLuck);
		GameMaster.caller.Call("UnlockPinata");
		
		base.Touched();
	}

}
