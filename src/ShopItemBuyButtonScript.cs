/*
 * Buy-button widget for the item shown in the detail panel. It dims through a shader renderer
 * while the item cannot be bought, allows selection only when a purchase is possible, and after a
 * successful buy adds to numKeys and spawns a key at the button.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using Vectrosity;

public class ShopItemBuyButtonScript : ShopItemPart {
	UIButton button;
    public Renderer shader;

    void Awake() {
        button = GetComponent<ShopItemBuyButton>();
    }

    public override void Initialize(ShopItem shopItem) {
        // Clears the selected flag on the previously bound item before marking the new one, so the
        // old item no longer reads as selected.
        if(item != null)item.selected = false;
        shopItem.selected = true;
        base.Initialize(shopItem);
    }

	public override void UpdateMe () {
        button.available = item.isAvailable;
        shader.enabled = !item.canBeBought;
        base.UpdateMe();
	}

    public bool Select()
    {
        if(FPI.inst.firstOpponentTuto)
        {
            if (item == null) return false;
            return item.stat == "opponent2";
        }
        return item.canBeBought;
    }
    internal void SelectReal()
    {
        if(item.TryToBuy())
        {
            // Keys are granted only when TryToBuy reports that the purchase went through.
            SaveObject.Get<Progress>().numKeys++;
            FPI.inst.SpawnKey(transform.position);
        }
    }
}
