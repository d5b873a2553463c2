/*
 * Pooled particle that, after a delay chosen per use, shrinks by 0.05 scale each tick until it is
 * pooled.
 */
using UnityEngine;
using DG.Tweening;
public class ScaleDownParticle : BaseParticle
{
    public int scaleDownAfterXFrames;

    float scaleGoingDown=1;
	
    public override void begin()
    {
        base.begin();
        int delay = scaleDownAfterXFrames;
        // E.g. 20 frames gives a delay from 10 to 20; zero keeps no delay.
        if (scaleDownAfterXFrames != 0)
        {
            // Multiplies the delay by a random 0.5–1, leaving the field as it was for the next use.
            delay = (int)(scaleDownAfterXFrames * Random.Range(0.5f, 1f));
        }
        // Keys carry the instance id so particles sharing a puppet don't replace each other's
        // timers.
        pup.WaitToDo(startScaleDown, delay, "particlesScaleDown" + gameObject.GetInstanceID());
        scaleGoingDown = 1;
    }

    void startScaleDown()
    {
        pup.SetUpdate(scalingDown, "particlesScalingDown" + gameObject.GetInstanceID());
    }

    void scalingDown()
    {
        scaleGoingDown -= 0.05f;
        trans.localScale = new Vector3(scaleGoingDown, scaleGoingDown, 1);
        // From scale 1 this takes about 20 ticks.
        if (trans.localScale.x <= 0.01f)
        {
            pup.Pool();
        }
    }
}
