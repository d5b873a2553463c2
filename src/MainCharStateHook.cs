using UnityEngine;

/// <summary>
/// The pineapple's hook: its rope (HookVisual) holds a gummy ahead and pulls the hero to its
/// height while the world brings it closer; reaching it lands on it. The hook ends there, or when
/// the gummy is gone or left behind.
/// </summary>
public class MainCharStateHook : MainCharState
{
    BasicEnemy target;
    HookVisual rope;

    public MainCharStateHook(BasicEnemy target)
    {
        this.target = target;
    }

    public override void OnStart()
    {
        base.OnStart();
        target.hooked = true;
        rope = myChar.GetComponentInChildren<HookVisual>(true);
        rope.HookTo(target.transform, !target.isFlying);
        MissionMaster2.Call("beginHook");
    }

    public override void OnUpdate()
    {
        Vector2 d = target.transform.position - myChar.transform.position;
        if (target.isDead || !target.gameObject.activeInHierarchy || d.x < -200)
        {
            myChar.QuitSpecial();
            return;
        }
        myChar.vY = d.y * 0.2f;
        if (d.magnitude < target.radius + myChar.originalRadius)
        {
            // The landing comes within the hook; a special's effect may already have ended it.
            myChar.BounceOnGummy(target);
            if (myChar.currentState == this)
            {
                myChar.QuitSpecial();
            }
        }
    }

    public override void OnClick()
    {
    }

    public override void OnFinish()
    {
        target.hooked = false;
        rope.Stop();
        MissionMaster2.Call("endHook");
    }
}
