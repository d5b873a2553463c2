/*
 * When touched, adds SpecialEvent.FinishedGame, sends "RewardPinata", then records the id.
 */
using UnityEngine;

public class GivePinataLevelEvent : LevelEventItem {

	protected override void Touched() {
		GameMaster.playerStats.specialEvents.Add(SpecialEvent.FinishedGame);
		GameMaster.caller.Call("RewardPinata");
		
		base.Touched();
	}

}
