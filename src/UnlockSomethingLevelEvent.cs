/*
 * When touched, adds the SpecialEvent set in eventToPush, then records the id.
 */
using UnityEngine;

public class UnlockSomethingLevelEvent : LevelEventItem {

	public SpecialEvent eventToPush;

	protected override void Touched() {
		GameMaster.playerStats.specialEvents.Add(eventToPush);

		base.Touched();
	}

}
