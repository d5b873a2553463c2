/// <summary>
/// Base of the hero's state machine. The hero (myChar) calls these hooks; the base versions are
/// the normal play, and the special states override them to filter or replace it.
/// </summary>
public class MainCharState
{
    public static MainChar myChar;
    public static Puppet pup;
    public static bool canControl = true;

    public int priority;

    public virtual void OnStart()
    {
    }

    public virtual void OnFinish()
    {
    }

    public virtual void OnUpdate()
    {
    }

    /// <summary>
    /// A tap in the air starts a stomp; the pineapple throws its hook when a gummy is in reach.
    /// </summary>
    public virtual void OnClick()
    {
        if (!canControl || (myChar.isPineapple && myChar.Hook()))
        {
            return;
        }
        myChar.Stomp();
    }

    /// <summary>
    /// Ground contact: a stomp lands, otherwise the hero bounces.
    /// </summary>
    public virtual void OnLand()
    {
        if (myChar.stomping)
        {
            LandStomp();
        }
        else
        {
            BounceOnGround();
        }
    }

    /// <summary>
    /// A stomp hits the ground: in normal play it blasts the gummies around (StompExplosion) and
    /// throws the hero back up; the stomp ends after the blast, so its kills count for the stomp.
    /// </summary>
    public virtual void LandStomp()
    {
        myChar.stomping = false;
        myChar.fallStomping = false;
        myChar.wasStomping = true;
        if (myChar.inNormalState)
        {
            myChar.StompExplosion();
            myChar.vY = myChar.calcFinalRebound(30, 1);
        }
        MissionMaster2.Call("stompFinished");
    }

    public virtual void BounceOnGround()
    {
        myChar.BounceOnGroundNormal();
    }

    public virtual void OnLandOnGummy(BasicEnemy enem)
    {
        myChar.BounceOnGummy(enem);
    }

    public virtual void OnDoor()
    {
    }

    public virtual void Success()
    {
    }

    public virtual bool IsAnimOk(string anim)
    {
        return true;
    }

    public virtual void receiveVerticalBoost(float boost, float minBounce = 18, bool isBigBoost = false, bool forceBoost = false, float bounceAbsorb = 0)
    {
        myChar.ApplyVerticalBoost(boost, minBounce, bounceAbsorb);
    }

    public virtual void receiveHorizontalBoost(float horizontalBoost, float strugglHelpPercent = 0.5f, bool forceBoost = false)
    {
        myChar.ApplyHorizontalBoost(horizontalBoost, strugglHelpPercent);
    }

    public void StopControlFor(int frames)
    {
        canControl = false;
        pup.WaitToDo(delegate { canControl = true; }, frames, "stopControl");
    }
}
