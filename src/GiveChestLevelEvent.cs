/*
 * When touched, adds SpecialEvent.CakeCarver to player stats, then records the id.
 */
using UnityEngine;

public class GiveChestLevelEvent : LevelEventItem {

	protected override void Touched() {
		GameMaster.playerStats.specialEvents.Add(SpecialEvent.CakeCarver);
		base.Touched();
	}

}
