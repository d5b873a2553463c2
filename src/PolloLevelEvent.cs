/*
 * When touched, adds SpecialEvent.FirstCorruptedCopHit, grants the Pollo star, then records the
 * id.
 */
using UnityEngine;

public class PolloLevelEvent : LevelEventItem {

	protected override void Touched() {
		GameMaster.playerStats.specialEvents.Add(SpecialEvent.FirstCorruptedCopHit);
		MainChar.instance.GetStar("Pollo");
		
		base.Touched();
	}

}
