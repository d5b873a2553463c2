using System.Collections.Generic;

/// <summary>
/// A hand-simulated particle that the session keeps track of (GameHelper clears the list per
/// session).
/// </summary>
public class PhysicalParticle : BaseParticle
{
    public static List<PhysicalParticle> allParticles = new List<PhysicalParticle>();

    void OnEnable()
    {
        allParticles.Add(this);
    }

    void OnDisable()
    {
        allParticles.Remove(this);
    }
}
