/*
 * When touched, adds the UnlockCakeCarver and GetPineapple events and grants the Pineapple star.
 * After a delay of 25 it grants the CakeCarver star with its delay set to 40.
 */
using UnityEngine;

public class PineappleLevelEvent : LevelEventItem {

	protected override void Touched() {
		GameMaster.playerStats.specialEvents.Add(SpecialEvent.UnlockCakeCarver);
		GameMaster.playerStats.specialEvents.Add(SpecialEvent.GetPineapple);
		MainChar.instance.GetStar("Pineapple");
		GameMaster.allPlaysPuppet.WaitToDo(() => {
			MainChar.instance.GetStar("CakeCarver").delay = 40;
		}, 25);
		base.Touched();
	}

}
