/*
 * Base class for shop widgets: Initialize stores the ShopItem, and subclasses override UpdateMe to
 * redraw from it.
 */
using UnityEngine;

public class ShopItemPart : MonoBehaviour {
    public ShopItem item;
    public virtual void UpdateMe() {

    }
    public virtual void Initialize(ShopItem shopItem) {
        item = shopItem;
    }
}
