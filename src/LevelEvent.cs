/// <summary>
/// One entry of a level's timeline: a "door" or a level item named by type, due at a distance.
/// </summary>
public class LevelEvent
{
    public string type;
    public float time;
    public int id;

    public LevelEvent(string type, float time, int id = 0)
    {
        this.type = type;
        this.time = time;
        this.id = id;
    }
}
