using UnityEngine;

/// <summary>
/// The opponent standing in the ring before the launch. The scene holds a placeholder that
/// GameHelper replaces with the current opponent's prefab; coll is where the KO cash pops from.
/// </summary>
public class BasicRingOpponent : MonoBehaviour
{
    public static BasicRingOpponent inst;

    public Component coll;
    public bool isKO;
    public bool destroyed;

    void Awake()
    {
        inst = this;
        if (coll == null)
        {
            coll = transform;
        }
    }

    void OnDestroy()
    {
        if (inst == this)
        {
            inst = null;
        }
    }
}
