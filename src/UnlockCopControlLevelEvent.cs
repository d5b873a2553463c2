/*
 * When touched, adds SpecialEvent.UnlockPepper, sends "UnlockCopControl", then records the id
 * through the base.
 */
using UnityEngine;

public class UnlockCopControlLevelEvent : LevelEventItem {

	protected override void Touched() {
		GameMaster.playerStats.specialEvents.Add(SpecialEvent.UnlockPepper);
		GameMaster.caller.Call("UnlockCopControl");
		base.Touched();
	}

}
