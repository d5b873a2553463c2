using UnityEngine;

/// <summary>
/// A follower of the hero (the chili is one): once the hero is launched it is pulled toward a
/// point dist behind and above him (followForce) and slowed by followFrict each tick, as its
/// puppet's "mainUpdate".
/// </summary>
public class Fairy : Base
{
    public float vX;
    public float vY;
    public float dist = 150f;
    public float followForce = 0.02f;
    public float followFrict = 0.9f;

    protected virtual void OnInstantiate()
    {
        vX = vY = 0;
        if (GameMaster.ingame)
        {
            OnLaunch();
        }
        else
        {
            GameMaster.caller.Listen<float>("launch", OnLaunchEvent);
        }
    }

    void OnLaunchEvent(float percent)
    {
        GameMaster.caller.CancelListen<float>("launch", OnLaunchEvent);
        OnLaunch();
    }

    protected virtual void OnLaunch()
    {
        pup.SetUpdate(Follow, "mainUpdate");
    }

    void Follow()
    {
        var target = MainChar.instance.transform.position + new Vector3(-dist, dist, 0);
        vX += (target.x - transform.position.x) * followForce;
        vY += (target.y - transform.position.y) * followForce;
        vX *= followFrict;
        vY *= followFrict;
        transform.Translate(vX * time.timeScale, vY * time.timeScale, 0);
    }
}
