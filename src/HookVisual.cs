/*
 * Draws a grappling rope from this object to a target transform. HookTo shows it and tweens a
 * progress value from 0 to 1 over 0.15 s. A late-phase puppet update then moves the hook head that
 * fraction of the way to the target each frame and rotates and stretches the rope to span the gap.
 * Stop cancels both and hides the object.
 */
using UnityEngine;
using DG.Tweening;
public class HookVisual : MonoBehaviour
{

    Transform toHook;
    Transform hook;
    Puppet pup;
    float lerpPercent;
    Transform parent;
    Transform rope;
    float startingWidth;
    Vector3 hookModif;
    void Awake()
    {
        hook = transform.FindChild("hook");
        rope = transform.FindChild("rope");
        parent = transform.parent;
        pup = GetComponentInParent<Puppet>();
        // Rope width at Awake turns distance into x scale, e.g. width 50 and a 200-unit gap give
        // scale 4.
        startingWidth = rope.GetComponent<Renderer>().bounds.extents.x*2;


        
    }

    public void HookTo(Transform target, bool onGround = false)
    {
        gameObject.SetActive(true);
        toHook = target;
        if (onGround)
            hookModif = new Vector3(0, 70, 0);
        else
            hookModif = Vector3.zero;
        hook.localPosition = Vector3.zero;
        lerpPercent = 0;
        pup.Tween("hookVisual", DOTween.To(() => lerpPercent, x => lerpPercent = x, 1, 0.15f).SetEase(Ease.Linear));
        // Runs once at once so the first frame is placed before the late update takes over.
        update();
        pup.SetUpdate(update, "updateTheHook", UpdatePhase.LATE, -100000002);
    }

    public void update()
    {
        Vector3 ourPos = transform.position;
        Vector3 toHookPos = Vector2.Lerp(ourPos, toHook.position + hookModif, lerpPercent);
        // The lerp is done in 2D, so the head gets a fixed depth.
        toHookPos.z = -50;
        hook.position = toHookPos;
        Debug.DrawLine(toHookPos, ourPos, Color.red);
        Vector3 dif = toHookPos - ourPos;
        dif.z = 0;
        float rotZ = Mathf.Atan2(dif.normalized.y, dif.normalized.x) * Mathf.Rad2Deg;
        hook.rotation = rope.rotation = Quaternion.AngleAxis(rotZ, Vector3.forward);
        rope.localScale = new Vector3(dif.magnitude / startingWidth, 1, 1);
        
    }

    public void Stop()
    {
        pup.CancelTween("hookVisual");
        pup.SetUpdate(null, "updateTheHook");
        gameObject.SetActive(false);
    }
}
