using UnityEngine;

/// <summary>
/// A bystander gummy: it is thrown along with the hero's blasts and dies (splurt) when an
/// explosion or a door reaches it.
/// </summary>
public class EnemyVictim : BasicSimpleEntity
{
    bool dead;

    /// <summary>
    /// Starts it flying off from where it was spawned.
    /// </summary>
    public void Start2()
    {
        dead = false;
        vX = GameHelper.instance != null ? GameHelper.instance.generalSpeed + Random.Range(5, 15) : 10;
        vY = Random.Range(15, 30);
    }

    public void die(bool byDoor, bool byExplosion, bool silent = false)
    {
        if (dead)
        {
            return;
        }
        dead = true;
        MissionMaster2.Call("gummyVictimKilled");
        if (!silent)
        {
            Puppet.instantiate("MainCharEffects/EnemySplurt", transform.position);
        }
        pup.Pool();
    }
}
