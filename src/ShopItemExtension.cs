/*
 * Detail panel for the item picked in the shop. showItem binds every ShopItemPart child to that
 * item and redraws it, and each shopUpdated broadcast redraws the children that have an item. Both
 * paths switch between the Levels and LevelsOverclock children depending on whether the item can
 * overclock.
 */
using UnityEngine;

public class ShopItemExtension : MonoBehaviour {
	
    ShopItemPart[] childs;
    ShopItem item;
	
	void Awake () {
        childs = GetComponentsInChildren<ShopItemPart>();
        Master.caller.Listen("shopUpdated", OnShopUpdated);
	}
	
    void OnShopUpdated()
    {
        int i = childs.Length;
        while (i-- > 0) {
            // Children with no item bound are skipped until showItem sets one.
            if (childs[i].item != null) {
                childs[i].UpdateMe();
            }
        }
        CheckIfOverclock();
    }

	public void showItem(ShopItem item) {
        this.item = item;
        int i = childs.Length;
        while (i-- > 0) {
            childs[i].Initialize(item);
            childs[i].UpdateMe();
        }

        // In the first-opponent tutorial the pointer moves to the buy button once opponent2 is
        // shown.
        if(FPI.inst.firstOpponentTuto && item.stat == "opponent2")
        {
            UI.PointTo("buyButton", FPI.pointer);
        }
        CheckIfOverclock();
	}

    void CheckIfOverclock()
    {
        if (item == null) return;
        bool overclocking = item.canOverclock;
        transform.FindChild("LevelsOverclock").gameObject.SetActive(overclocking);
        transform.FindChild("Levels").gameObject.SetActive(!overclocking);
    }
}
