using UnityEngine;

/// <summary>
/// The bomb shown on a full stomp puck ("MainCharEffects/StompInDoorBomb"): it appears after a
/// wait and, when used, blows the cake around it (an explosion that carves without slowing the
/// hero).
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
            CakePartManager.currentManager.VerifyDistanceSections(MainChar.instance.transform.position, 400);
        }
        pup.Pool();
    }
}
