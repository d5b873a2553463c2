/// <summary>
/// On the debrief pages ("sc_debrief", "sc_debrief2"): showing the page starts the cash count.
/// </summary>
public class DebriefPage : UIItem
{
    void OnShow(bool instant)
    {
        Debrief.inst.OnShowDebrief();
    }
}
