/*
 * Pickup that pays out a cash bag when touched, sized by the door step in the normal game and by
 * the rift level in rifts. After paying it plays an explosion, carves a radius-160 hole around
 * itself as non-character carving, and destroys itself.
 */
using UnityEngine;

public class CashInDoor : MonoBehaviour
{

    bool touchedAlready;

    public bool touchMe;
    /// <summary>
    /// Captured in Awake, so the payout follows the step current when the pickup was created.
    /// </summary>
    int doorStep;

    void Awake()
    {
        doorStep = GameHelper.instance.currentStep;
    }

    void Touched()
    {

        // Ensures the payout happens once even if Touched is delivered again.
        if (touchedAlready)
        {
            return;
        }
        touchedAlready = true;

        if (GameHelper.instance.riftLevel == 0)
        {
            // Steps other than 0 to 4 pay nothing.
            switch (doorStep)
            {
                case 0:
                    receiveCashBagDoor(transform, 250);
                    break;
                case 1:
                    receiveCashBagDoor(transform, 1300);
                    break;
                case 2:
                    receiveCashBagDoor(transform, 8000);
                    break;
                case 3:
                    receiveCashBagDoor(transform, 40000);
                    break;
                case 4:
                    receiveCashBagDoor(transform, 200000);
                    break;
            }
        }
        else
        {
            int amount=0;
            if(GameHelper.instance.riftLevel == 1)
                amount = 800000;
            if(GameHelper.instance.riftLevel == 2)
                amount = 1250000;
            if(GameHelper.instance.riftLevel == 3)
                amount = 3500000;
            if(GameHelper.instance.riftLevel == 4)
                amount = 7500000;
            if(GameHelper.instance.riftLevel == 5)
                amount = 15000000;
            if (GameHelper.instance.riftLevel == 6)
                amount = 27500000;
            if (GameHelper.instance.riftLevel == 7)
                amount = 50000000;
            if (GameHelper.instance.riftLevel == 8)
                amount = 75000000;
            // Beyond level 8 the amount grows by 2,000,000 a level; e.g. level 10 gives 79,000,000
            // and the bag receives half, 39,500,000.
            if (GameHelper.instance.riftLevel > 8)
                amount = 75000000 + 2000000 * (GameHelper.instance.riftLevel-8);
            receiveCashBagDoor(transform,amount/2);
        }
        Puppet.instantiate("MainCharEffects/ExplosionSoft",transform.position + new Vector3(0, 0, -30)).GetComponent<Explosion>().init2();
        // Cleared so the carve below uses the local box and costs no speed; its default chance of
        // 1 also checks other pickups in reach.
        CakePartManager.currentManager.touchChar = false;
        CakePartManager.currentManager.VerifyDistanceSections(transform.position, 160);
        Destroy(gameObject);
    }

    void TouchedByChar()
    {
        Touched();
    }

    private void receiveCashBagDoor(Transform trans, float money)
    {
        CashBag cashBag = Puppet.instantiate("MainCharEffects/CashBagDoor", trans.position).GetComponent<CashBag>();
        cashBag.money = money;
    }
}
