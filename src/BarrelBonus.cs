/// <summary>
/// A bonus barrel: the hero who touches it gets in and is shot out at once with its boosts (about
/// one launch, as a special gummy's) as it breaks into its pieces (two plain, one golden, as
/// GameHelper preloads them); a door crushes it with no reward, and it goes back to its pool past
/// x -2000.
/// </summary>
public class BarrelBonus : BasicSimpleEntity
{
    public float shotVertical = 45f;
    public float shotHorizontal = 40f;

    public override void update()
    {
        base.update();
        col.CheckCollisions();
        if (transform.position.x < -2000)
        {
            pup.Pool();
        }
    }

    protected override void Attack(Base colliding, string colIdentity)
    {
        MainChar hero = colliding as MainChar;
        if (hero == null)
        {
            return;
        }
        MissionMaster2.Call("touchBarrel");
        hero.receiveVerticalBoost(shotVertical, 18, true, true);
        hero.receiveHorizontalBoost(shotHorizontal, 0.5f, true);
        MissionMaster2.Call("barrelShoot");
        foreach (string part in new[] { "BarrelSinglePart", "BarrelSinglePart", "BarrelSingleGoldenPart" })
        {
            Puppet.instantiate("enemies/02_particles/" + part, transform.position, GameHelper.instance.levelContainer);
        }
        pup.Pool();
    }

    public void dieForNothing()
    {
        pup.Pool();
    }
}
