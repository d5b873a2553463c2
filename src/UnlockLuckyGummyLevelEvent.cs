/*
 * When touched, adds SpecialEvent.UnlockLuchadorSwap, sends "UnlockLuckyGummy", then records the
 * id through the base.
 */
using UnityEngine;

public class UnlockLuckyGummyLevelEvent : LevelEventItem {

	protected override void Touched() {
		GameMaster.playerStats.specialEvents.Add(SpecialEvent.UnlockLuchadorSwap);
		GameMaster.caller.Call("UnlockLuckyGummy");
		
		base.Touched();
	}

}
