/// <summary>
/// The goal of the cactus stomp ("enemies/StompsGoal"): it runs ahead of the hero, counts his
/// ground stomps on the MainCharStateInfiniteStomp that spawned it, escapes once it falls behind,
/// and goes once that state has ended.
/// </summary>
public class EnemyStompGoal : BasicSimpleEntity
{
    public static bool goingAway;

    MainCharStateInfiniteStomp state;

    public override void OnInstantiate()
    {
        base.OnInstantiate();
        goingAway = false;
        state = MainChar.instance.currentState as MainCharStateInfiniteStomp;
        GameMaster.caller.Listen("stompInput", OnStomp);
        GameMaster.caller.Listen("SucceedStomp", OnSuccess);
    }

    void OnStomp()
    {
        if (state == null || MainChar.instance.currentState != state)
        {
            return;
        }
        state.OnStomp();
        if (MainCharStateInfiniteStomp.curNumStomp >= MainCharStateInfiniteStomp.numStompToWin)
        {
            state.Success();
        }
    }

    void OnSuccess()
    {
        goingAway = true;
        Leave();
    }

    void Update()
    {
        if (MainChar.instance.currentState != state)
        {
            Leave();
        }
        else if (!goingAway && transform.position.x < MainChar.instance.transform.position.x - 1500)
        {
            goingAway = true;
            GameMaster.caller.Call("GummyStompGoalEscaped");
            Leave();
        }
    }

    void Leave()
    {
        GameMaster.caller.CancelListen("stompInput", OnStomp);
        GameMaster.caller.CancelListen("SucceedStomp", OnSuccess);
        pup.Pool();
    }
}
