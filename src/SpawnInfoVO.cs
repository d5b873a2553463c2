/// <summary>
/// The basic gummy spawns of one step: walker reward, the share of flyers and cops, and the weights
/// of the three spawn patterns (single, pair, group). Rift stage, walker health and cake share are
/// given but not read.
/// </summary>
public class SpawnInfoVO
{
    public int BonusWalker;
    public float percentFlyer;
    public float percentCop;
    public float[] overallWeight;

    public SpawnInfoVO(int riftStage, int BonusWalker, int healthWalker, float percentFlyer, float percentCop, float percentCake, float[] overallWeight)
    {
        this.BonusWalker = BonusWalker;
        this.percentFlyer = percentFlyer;
        this.percentCop = percentCop;
        this.overallWeight = overallWeight;
    }
}
