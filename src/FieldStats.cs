/// <summary>
/// Field tuning: a cake block costs the hero a tenth of a speed unit
/// (PartSection floors it at 0.05), so a door path of some 150-200 blocks takes 15-20 speed.
/// </summary>
public static class FieldStats
{
    public static float speedRemovedPerBlock = 0.1f;
}
