/// <summary>
/// Spawn tuning of the special gummies: distances are in the units
/// of GameHelper.specialSpawnDistance (33 per frame, so 3300 is about 100 frames), chances are
/// plain fractions; the rarer the gummy, the longer the gap and the lower the chance.
/// </summary>
public static class SpawnStats
{
    public static SpawnStat cashFlyer = new SpawnStat(3000, 6000, 0.5f);
    public static SpawnStat explosiveFlyer = new SpawnStat(3000, 6000, 0.5f);
    public static SpawnStat cashWalker = new SpawnStat(3000, 6000, 0.5f);
    public static SpawnStat explosiveWalker = new SpawnStat(3000, 6000, 0.5f);
    public static SpawnStat balloonSpawn = new SpawnStat(4000, 8000, 0.4f);
    public static SpawnStat policeGoodSpawn = new SpawnStat(5000, 10000, 0.3f);
    public static SpawnStat pogoSpawn = new SpawnStat(5000, 10000, 0.3f);
    public static SpawnStat barrelSpawn = new SpawnStat(5000, 10000, 0.3f);
    public static SpawnStat flappySpawn = new SpawnStat(5000, 10000, 0.3f);
    public static SpawnStat drillSpawn = new SpawnStat(5000, 10000, 0.3f);
    public static SpawnStat hotPepperSpawn = new SpawnStat(5000, 10000, 0.3f);
    public static SpawnStat honeyPotSpawn = new SpawnStat(10000, 20000, 0.2f);
    public static SpawnStat genieSpawn = new SpawnStat(10000, 20000, 0.2f);
    public static SpawnStat nyanSpawn = new SpawnStat(10000, 20000, 0.1f);
}
