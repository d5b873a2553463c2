/*
 * Shows the item's current description; with a Localize component the description is set as a
 * localization term, and the raw string is used when SetTerm returns false.
 */
using UnityEngine;
using I2.Loc;

[RequireComponent(typeof(tk2dTextMesh))]
public class ShopItemPartDescription : ShopItemPart {
	tk2dTextMesh text;
    Localize loco;

	public override void Initialize (ShopItem shopItem) {
		text = GetComponent<tk2dTextMesh>();
        loco = GetComponent<Localize>();
		base.Initialize(shopItem);
	}

	public override void UpdateMe () {
        if (!loco) {
            text.text = item.curDescription;
            return;
        }
        if (!loco.SetTerm(item.curDescription)) {
		    text.text = item.curDescription;
        }
	}
}
