/*
 * When touched, adds SpecialEvent.NewRift, sends "UnlockLuchadorSwap", then records the id through
 * the base.
 */
using UnityEngine;

public class UnlockLuchadorSwapLevelEvent : LevelEventItem {

	protected override void Touched() {
		GameMaster.playerStats.specialEvents.Add(SpecialEvent.NewRift);
		GameMaster.caller.Call("UnlockLuchadorSwap");
		
		base.Touched();
	}

}
