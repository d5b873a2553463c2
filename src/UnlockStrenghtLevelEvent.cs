/*
 * When touched, adds SpecialEvent.NewChest, sends "UnlockStrength", then records the id.
 */
using UnityEngine;

public class UnlockStrenghtLevelEvent : LevelEventItem {

	protected override void Touched() {
		GameMaster.playerStats.specialEvents.Add(SpecialEvent.NewChest);
		GameMaster.caller.Call("UnlockStrength");
		
		base.Touched();
	}

}
