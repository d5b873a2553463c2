/*
 * Shows the item's price, or "locked" or "max level". An instance with fullPrice set shows the
 * undiscounted cost, while the discounted instance moves its grandparent container off-screen when
 * no discount applies.
 */
using UnityEngine;

[RequireComponent(typeof(tk2dTextMesh))]
public class ShopItemPartPrice : ShopItemPart {
    tk2dTextMesh text;

    public bool fullPrice;
    Vector3 initPos;

    void Awake() {
        // The grandparent's starting position is stored so it can be restored when a discount
        // appears.
        initPos = transform.parent.parent.localPosition;
        text = GetComponent<tk2dTextMesh>();
    }

    public override void Initialize(ShopItem shopItem) {
        base.Initialize(shopItem);
    }

	public override void UpdateMe ()
    {
        if (!item.isAvailable) {
            text.text = "locked";
        } else if (item.isMaxMaxLevel) {
            text.text = "max level";
        } else {
            text.text = UI.spacify(!fullPrice ? item.neededMoney : item.fullPrice);
        }
        if(!fullPrice)
        {
            // Equal full and discounted prices mean no discount, so the container is moved to y
            // -10000 instead of being disabled.
            if (item.fullPrice == item.neededMoney)
            {
                transform.parent.parent.localPosition = new Vector3(transform.parent.parent.localPosition.x, -10000, transform.parent.parent.localPosition.z);
            }
            else
            {
                transform.parent.parent.localPosition = initPos;
            }
        }
	}
}
