/*
 * When touched, adds SpecialEvent.UnlockCopControl, sends "UnlockCakeCarver", then records the id
 * through the base.
 */
using UnityEngine;

public class UnlockCakeCarverLevelEvent : LevelEventItem {

	protected override void Touched() {
		GameMaster.playerStats.specialEvents.Add(SpecialEvent.UnlockCopControl);
		GameMaster.caller.Call("UnlockCakeCarver");
		base.Touched();
	}

}
