/// <summary>
/// A bag of cash ("MainCharEffects/CashBagDoor") that bursts into coins for the hero.
/// </summary>
public class CashBag : BasicSimpleEntity
{
    public float money;

    void Update()
    {
        if (money > 0 && MainChar.instance != null)
        {
            MainChar.instance.receiveGolds(money, transform, true, true);
            money = 0;
            pup.Pool();
        }
    }
}
