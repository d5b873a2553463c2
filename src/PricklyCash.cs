/// <summary>
/// Cash carried by the cactus ride: the hero catches it by touching it, it is missed once it goes
/// back to its pool behind him (past x -2000), and a door crushes it with no reward.
/// </summary>
public class PricklyCash : BasicSimpleEntity
{
    public override void update()
    {
        base.update();
        col.CheckCollisions();
        if (transform.position.x < -2000)
        {
            MissionMaster2.Call("PricklyNotCaught2");
            pup.Pool();
        }
    }

    protected override void Attack(Base colliding, string colIdentity)
    {
        if (colliding is MainChar)
        {
            MissionMaster2.Call("PricklyCashCaught");
            pup.Pool();
        }
    }

    public void dieForNothing()
    {
        MissionMaster2.Call("PricklyNotCaught");
        pup.Pool();
    }
}
