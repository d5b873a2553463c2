/// <summary>
/// Boosts of the special gummies, sized to the hero's launch speeds (40-70) and bounces (18-45):
/// a pepper blast or a nyan flight is worth about one launch.
/// </summary>
public static class GummyStats
{
    public static float hotPepperVertical = 45f;
    public static float hotPepperHorizontal = 40f;
    public static float nyanVertical = 40f;
    public static float nyanHorizontal = 30f;
}
