using UnityEngine;

/// <summary>
/// A pop-up animated in two GAF parts (the flash sale's "sc_newSale"): myCard is the card part,
/// the child "card" (the page itself when it has none). Its close button ("bt_closeSale") hides it
/// and goes on with the debrief.
/// </summary>
public class GAF2PartsPopup : UIItem
{
    public GameObject myCard;

    void Awake()
    {
        if (myCard == null)
        {
            var card = transform.Find("card");
            myCard = card != null ? card.gameObject : gameObject;
        }
        var close = transform.Find("bt_closeSale");
        if (close != null) close.GetComponent<UIButton>().SetInvoke(FPI.inst.HideMe);
    }
}
