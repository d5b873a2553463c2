/// <summary>
/// A bonus barrel; a door crushes it with no reward.
/// </summary>
public class BarrelBonus : BasicSimpleEntity
{
    public void dieForNothing()
    {
        pup.Pool();
    }
}
