/*
 * Runs the base UIButton selection, and then the purchase, only when ShopItemBuyButtonScript
 * allows it; it reports true in every case.
 */
using UnityEngine;

public class ShopItemBuyButton : UIButton {
    public override bool Select(bool instant = false)
    {
        Debug.Log("into kd add ShopItemBuyButton Select");

        if(GetComponent<ShopItemBuyButtonScript>().Select())
        {
            if (base.Select(instant))
            {
                GetComponent<ShopItemBuyButtonScript>().SelectReal();
            }
        }
        return true;
    }
}
