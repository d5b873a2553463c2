/// <summary>
/// Cash carried by the cactus ride; a door crushes it with no reward.
/// </summary>
public class PricklyCash : BasicSimpleEntity
{
    public void dieForNothing()
    {
        MissionMaster2.Call("PricklyNotCaught");
        pup.Pool();
    }
}
