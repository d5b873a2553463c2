/*
 * When touched, adds SpecialEvent.UnlockLuckyGummy, sends "ThirdDoorPassed", then records the id
 * through the base.
 */
using UnityEngine;

public class ThirdDoorPassedLevelEvent : LevelEventItem {

	protected override void Touched() {
		GameMaster.playerStats.specialEvents.Add(SpecialEvent.UnlockLuckyGummy);
		GameMaster.caller.Call("ThirdDoorPassed");
		
		base.Touched();
	}

}
