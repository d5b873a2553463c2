using UnityEngine;

/// <summary>
/// A burst of hand-simulated particles (its BaseParticle children): explode() places it, throws
/// each particle with the forces, and drives them each frame (withSpeed: scrolled with the run)
/// until all are out or 180 frames passed, then pools itself.
/// </summary>
public class NormalParticleExplosion : Base
{
    public float explosionXForce;
    public float explosionYForce;
    public bool withSpeed = true;

    BaseParticle[] parts;
    int age = -1;

    public void explode(Vector3 pos)
    {
        transform.position = pos;
        parts = GetComponentsInChildren<BaseParticle>(true);
        for (int i = 0; i < parts.Length; i++)
        {
            parts[i].Awake();
            parts[i].pup = pup;
            parts[i].begin();
            parts[i].vX = explosionXForce * Random.Range(0.5f, 1f) - (withSpeed ? GameHelper.instance.generalSpeed : 0);
            parts[i].vY = explosionYForce + Random.Range(5f, 20f);
            parts[i].vR = Random.Range(-10f, 10f);
        }
        age = 0;
    }

    void Update()
    {
        if (age < 0)
        {
            return;
        }
        bool allOut = true;
        for (int i = 0; i < parts.Length; i++)
        {
            if (parts[i] == null || !parts[i].gameObject.activeInHierarchy)
            {
                continue;
            }
            parts[i].fixUpdate();
            parts[i].update();
            allOut &= parts[i].isOut;
        }
        if (allOut || ++age > 180)
        {
            age = -1;
            pup.Pool();
        }
    }
}
