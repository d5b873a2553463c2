/// <summary>
/// Spawn tuning of one special gummy: the distance between two tries and the chance of a try.
/// </summary>
public class SpawnStat
{
    public float minSpawn;
    public float maxSpawn;
    public float percentSpawn;

    public SpawnStat(float minSpawn, float maxSpawn, float percentSpawn)
    {
        this.minSpawn = minSpawn;
        this.maxSpawn = maxSpawn;
        this.percentSpawn = percentSpawn;
    }
}
