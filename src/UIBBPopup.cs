using System;
using I2.Loc;

/// <summary>
/// The debrief's unlock pop-up ("pop_forDebrief"): Show fills its title, card title and
/// description terms and its icon, and shows the page; its close button ("bt_close") hides it and
/// goes on with the debrief (or runs the given close action).
/// </summary>
public class UIBBPopup : UIItem
{
    public string shownTitle;
    Action onClose;

    void Awake()
    {
        var close = transform.Find("bt_close");
        if (close != null && close.GetComponent<UIButton>() != null)
        {
            close.GetComponent<UIButton>().SetInvoke(delegate { Close(); });
        }
    }

    public void Show(string title, string cardTitle, string desc, string icon, Action onClose, Action onShown)
    {
        shownTitle = title;
        this.onClose = onClose;
        SetTerm("title", title);
        SetTerm("cardTitle", cardTitle);
        SetTerm("desc", desc);
        var iconT = transform.Find("icon");
        if (iconT != null && iconT.GetComponent<tk2dSprite>() != null)
        {
            iconT.GetComponent<tk2dSprite>().SetSprite(icon);
        }
        GetComponent<UIPage>().Show();
        if (onShown != null)
        {
            onShown();
        }
    }

    void SetTerm(string child, string term)
    {
        var t = transform.Find(child);
        if (t != null && t.GetComponent<Localize>() != null)
        {
            t.GetComponent<Localize>().SetTerm(term);
        }
    }

    public void Close()
    {
        GetComponent<UIPage>().Hide();
        var action = onClose;
        onClose = null;
        if (action != null)
        {
            action();
        }
        else
        {
            Debrief.inst.DecideNextDebriefScreen();
        }
    }
}
