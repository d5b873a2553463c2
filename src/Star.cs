/// <summary>
/// The unlock star over the hero ("MainCharEffects/Star"): it waits delay frames, rises for 60
/// frames and goes back to its pool.
/// </summary>
public class Star : Base
{
    public string starId;
    public int delay;
    int age;

    public void Begin(string id)
    {
        starId = id;
        age = 0;
        AudioController.Play("BB3_SFX_Star_Unlock");
    }

    void Update()
    {
        if (++age <= delay)
        {
            return;
        }
        transform.Translate(0, 15f, 0);
        if (age > delay + 60)
        {
            pup.Pool();
        }
    }
}
