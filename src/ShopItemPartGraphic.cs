/*
 * Shows the large icon that matches the item's current sprite.
 */
using UnityEngine;

public class ShopItemPartGraphic : ShopItemPart {

    tk2dSprite spr;

    public override void Initialize(ShopItem shopItem) {
        base.Initialize(shopItem);
        spr = GetComponent<tk2dSprite>();
    }

    public override void UpdateMe() {
        string def = item.spriteDefinition;
        // Keeps the text from the second-to-last underscore onward: "ui_icon_sword_small" gives
        // "_sword_small", so the sprite becomes "ui_icon_large_sword_small".
        int last = def.LastIndexOf('_');
        last = def.LastIndexOf('_', last - 1);
        def = def.Substring(last);
        spr.SetSprite("ui_icon_large" + def);
    }

}
