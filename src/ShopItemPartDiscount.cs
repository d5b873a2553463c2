/*
 * Shows the item's combined discount as a whole percent, so 0.28 appears as 28%, and empty text
 * when there is no discount.
 */
using UnityEngine;

public class ShopItemPartDiscount : ShopItemPart {
	tk2dTextMesh text;

	public override void Initialize (ShopItem shopItem) {
		text = GetComponent<tk2dTextMesh>();
		base.Initialize(shopItem);
	}

	public override void UpdateMe () {
		base.UpdateMe();
		float dis = item.discount;
		if (dis == 0) {
			text.text = string.Empty;
		} else {
			text.text = Mathf.RoundToInt(item.discount * 100)+"%";
		}
	}
}
