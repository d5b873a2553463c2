/*
 * Keeps this transform in the shared particle-collider list only while the component is enabled.
 */
using UnityEngine;

public class RegisterMeToParticleColliders : MonoBehaviour
{
    void OnEnable()
    {
        UnityParticleExplosion.allColliders.Add(transform);
    }

    void OnDisable()
    {
        UnityParticleExplosion.allColliders.Remove(transform);

    }
}
