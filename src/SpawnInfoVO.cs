/// <summary>
/// The basic gummy spawns of one step: walker reward and health, the share of flyers, cops and
/// cakes, and the weights of the three spawn patterns (single, pair, group).
/// </summary>
public class SpawnInfoVO
{
    public int riftStage;
    public int BonusWalker;
    public int healthWalker;
    public float percentFlyer;
    public float percentCop;
    public float percentCake;
    public float[] overallWeight;

    public SpawnInfoVO(int riftStage, int BonusWalker, int healthWalker, float percentFlyer, float percentCop, float percentCake, float[] overallWeight)
    {
        this.riftStage = riftStage;
        this.BonusWalker = BonusWalker;
        this.healthWalker = healthWalker;
        this.percentFlyer = percentFlyer;
        this.percentCop = percentCop;
        this.percentCake = percentCake;
        this.overallWeight = overallWeight;
    }
}
