using System.Collections.Generic;

/// <summary>
/// A gummy. It rides the level container (so it scrolls with the world), walkers stroll left,
/// and it goes back to its pool once far behind the hero. Landing on it or an explosion pays the
/// hero its reward: a basic gummy gives a bounce of 28 (above the
/// 18 minimum bounce), 4 speed, 10 cash and a tenth of a stomp point.
/// </summary>
public class BasicEnemy : BasicSimpleEntity
{
    public static List<BasicEnemy> allEnemies = new List<BasicEnemy>();

    public bool invincible;
    public bool hooked;
    public bool isDead;
    public bool isPolice;
    public bool isFlying;
    bool passed;
    public float cashToGive = 10f;
    public float stompToGive = 0.1f;
    public float bounceBoostToGive = 28f;
    public float horizontalBoostToGive = 4f;
    public float walkSpeed = 1f;
    public float radius = 40f;
    public SpecialEnemyType specialEffect = SpecialEnemyType.none;

    public override void OnInstantiate()
    {
        base.OnInstantiate();
        isDead = false;
        hooked = false;
        passed = false;
        if (!allEnemies.Contains(this))
        {
            allEnemies.Add(this);
        }
    }

    void OnDisable()
    {
        allEnemies.Remove(this);
    }

    void Update()
    {
        if (isDead)
        {
            return;
        }
        if (!isFlying)
        {
            transform.Translate(-walkSpeed * time.timeScale, 0, 0);
        }
        if (isPolice && !passed && MainChar.instance != null && x < MainChar.instance.x)
        {
            passed = true;
            MissionMaster2.Call("policePassed");
        }
        if (transform.position.x < -2000)
        {
            Remove();
        }
    }

    public virtual void getExploded(bool isCotton = false, bool sustain = false)
    {
        if (isDead)
        {
            return;
        }
        isDead = true;
        MissionMaster2.Call(isPolice ? "policeKilled" : isFlying ? "flyingGummyKilled" : "groundGummyKilled");
        if (isCotton)
        {
            MissionMaster2.Call("gummyKilledBySweetImpact");
        }
        Puppet.instantiate("MainCharEffects/EnemySplurt", transform.position);
        Remove();
    }

    /// <summary>
    /// Killed with no reward (crushed by a door).
    /// </summary>
    public virtual void dieForNothing()
    {
        isDead = true;
        Remove();
    }

    protected void Remove()
    {
        pup.Pool();
    }
}
