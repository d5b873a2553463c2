/*
 * On touch it adds nothing of its own and just records its id through the base.
 */
using UnityEngine;

public class UnlockCorruptedCopLevelEvent : LevelEventItem {

	protected override void Touched() {
		base.Touched();
	}

}
