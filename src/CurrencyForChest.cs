/*
 * Currency piece that stays hidden for the given delay, then eases out to a random point around
 * the target. On the "GoToPoint" message it flies to the target in 0.15 s and destroys itself, and
 * it drops that listener when destroyed.
 */
using UnityEngine;
using DG.Tweening;

public class CurrencyForChest : BasicSimpleEntity
{
    public Transform target;

    public void init2(int time)
    {
        Master.caller.Listen("GoToPoint", OnGotoPoint);
        rend.enabled = false;
        pup.WaitToDo(init22, time);
    }

    void init22()
    {
        rend.enabled = true;
        Vector3 pos = target.position + (Vector3)rotateVector(new Vector2(0, Random.Range(-50, 175)), Random.Range(0, 360));
        pup.Tween("tween", transform.DOMove(pos, 1f).SetEase(Ease.OutExpo));
    }

    void OnGotoPoint()
    {
        Vector3 pos = target.position;
        pup.Tween("tween", transform.DOMove(pos, 0.15f).OnComplete(() => Destroy(gameObject)).SetEase(Ease.InQuad));
    }

    void OnDestroy()
    {
        Master.caller.CancelListen("GoToPoint", OnGotoPoint);
    }
}
