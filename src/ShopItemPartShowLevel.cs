/*
 * Shows the item's level number, or MAX once the cost table is fully bought, which for consumables
 * means level 99.
 */
using UnityEngine;

public class ShopItemPartShowLevel : ShopItemPart {
	tk2dTextMesh text;

	public override void Initialize (ShopItem shopItem) {
        base.Initialize(shopItem);
		text = GetComponent<tk2dTextMesh>();
    }

	public override void UpdateMe ()
    {
        if (!item.isMaxLevel) {
			text.text = item.level.ToString();
        } else {
			text.text = "MAX";
		}
	}
}
