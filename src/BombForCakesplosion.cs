using UnityEngine;

/// <summary>
/// A cake bomb: shown on a full stomp puck ("MainCharEffects/StompInDoorBomb", appearing after a
/// wait) or lying in a door ("Doors/DoorBomb", set off when the carving or a blast reaches it). It
/// blows the cake around it: an explosion that carves without slowing the hero.
/// </summary>
public class BombForCakesplosion : Base
{
    public void appear(int waitFrames)
    {
        gameObject.SetActive(false);
        GameMaster.allPlaysPuppet.WaitToDo(delegate { if (this != null) gameObject.SetActive(true); }, waitFrames);
    }

    public void GoExplode()
    {
        Puppet.instantiate("MainCharEffects/ExplosionBig", transform.position + new Vector3(0, 0, -30)).GetComponent<Explosion>().init2();
        if (CakePartManager.currentManager != null)
        {
            CakePartManager.currentManager.touchChar = false;
            CakePartManager.currentManager.VerifyDistanceSections(transform.position, 400);
        }
        pup.Pool();
    }

    void Touched()
    {
        GoExplode();
    }

    void TouchedByChar()
    {
        GoExplode();
    }
}
