using UnityEngine;

/// <summary>
/// An occasional spawn of a level: the prefab, the gap between two tries (spawnRange), the height
/// range (zero means on the ground), the chance of a try, the distances it is active between
/// (endDistance -1 means no end). The category is given but not read.
/// </summary>
public class SpecialSpawner
{
    public string prefab;
    public Vector2 spawnRange;
    public Vector2 heightRange;
    public float percent;
    public float startDistance;
    public float endDistance;
    public float nextSpawn;

    public SpecialSpawner(string prefab, Vector2 spawnRange, Vector2 heightRange, float percent, float startDistance, float endDistance, string category)
    {
        this.prefab = prefab;
        this.spawnRange = spawnRange;
        this.heightRange = heightRange;
        this.percent = percent;
        this.startDistance = startDistance;
        this.endDistance = endDistance;
    }
}
