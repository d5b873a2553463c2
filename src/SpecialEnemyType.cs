/// <summary>
/// The special effect an enemy hands to the hero when it is exploded.
/// </summary>
public enum SpecialEnemyType
{
    none,
    police,
    goodPolice,
    cash,
    airCash,
    explosive,
    airExplosive,
    hotPepper,
    honeyPot
}
