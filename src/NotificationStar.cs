/// <summary>
/// The star over a reached peg of the distance bar: it waits for the debrief's "nature" call of
/// its event, then rises for 30 frames and goes back to its pool.
/// </summary>
public class NotificationStar : Base
{
    string nature;
    int rising = -1;

    public void ListenToNaturesCall(string nature)
    {
        this.nature = "nature" + nature;
        rising = -1;
        GameMaster.caller.Listen(this.nature, OnNature);
    }

    void OnNature()
    {
        GameMaster.caller.CancelListen(nature, OnNature);
        rising = 0;
        AudioController.Play("BB3_SFX_Star_Unlock");
    }

    void Update()
    {
        if (rising < 0)
        {
            return;
        }
        transform.Translate(0, 10f, 0);
        if (++rising > 30)
        {
            rising = -1;
            pup.Pool();
        }
    }
}
