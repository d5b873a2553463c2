/*
 * Shows the item's current title, either as a localization term or as raw text when there is no
 * Localize component or SetTerm fails.
 */
using UnityEngine;
using I2.Loc;

[RequireComponent(typeof(tk2dTextMesh))]
public class ShopItemPartTitle : ShopItemPart {
	tk2dTextMesh text;
    Localize loco;

	public override void Initialize (ShopItem shopItem) {
		text = GetComponent<tk2dTextMesh>();
        loco = GetComponent<Localize>();
		base.Initialize(shopItem);
	}

	public override void UpdateMe () {
        if (!loco) {
            text.text = item.curTitle;
        } else {
            if (!loco.SetTerm(item.curTitle)) {
                text.text = item.curTitle;
            }
        }
        // The net change is zero; the only effect of this line is to run the wordWrapHeight setter
        // twice.
        text.wordWrapHeight++; text.wordWrapHeight--;
	}
}
