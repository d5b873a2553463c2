/*
 * Passes the bound item to the shared detail panel, FPI.shopItemExtension, when its button is
 * selected.
 */
using UnityEngine;

public class ShopItemPartButtonScript : ShopItemPart {

    public void Select()
    {
        FPI.shopItemExtension.showItem(item);
    }
}
