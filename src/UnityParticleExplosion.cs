/*
 * Pooled particle effect that returns itself to the pool and clears its particle systems. It does
 * so past x -1000 or, with a Puppet, once its first system has no live particles; SplurtExplosion
 * only checks x -2000.
 */
using UnityEngine;
using System.Collections.Generic;

public class SplurtExplosion : UnityParticleExplosion
{
    protected override void Update()
    {
        if (myTrans.position.x < -2000)
        {
            PoolMe();
        }
    }
}

public class UnityParticleExplosion : UnityParticleController
{
    /// <summary>
    /// Filled and emptied by RegisterMeToParticleColliders.
    /// </summary>
    public static List<Transform> allColliders = new List<Transform>();
    Puppet pup;
    protected override void Awake()
    {
        pup = GetComponent<Puppet>();
        base.Awake();
    }
    protected virtual void Update()
    {
        if (myTrans.position.x < -1000 || ((pup != null) && parts[0].IsAlive() == false))
        {
            PoolMe();
        }
    }

    protected void PoolMe()
    {
        // Any failure while pooling or clearing is swallowed.
        try
        {
            pup.Pool();
            int j = parts.Length;
            while (j-- > 0)
            {
                parts[j].Clear();
            }
        }
        catch
        {
        }
    }
}
