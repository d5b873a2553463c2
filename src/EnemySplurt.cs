/*
 * Drives a splurt's horizontal speed: it decays each update, with a one-time +15 kick when first
 * marked important. The piece also scrolls left with the world, and door pieces skip the base
 * update.
 */
using UnityEngine;

public class EnemySplurt : BasicSimpleEntity
{
    public bool isImportant;
    bool beginImportant;
    public bool isDoor;
    public override void OnInstantiate()
    {
        beginImportant = isImportant = false;
        vX = GameHelper.instance.generalSpeed + 10;
        base.OnInstantiate();
    }

    public override void update()
    {
        if (isImportant && !beginImportant)
        {
            beginImportant = true;
            vX += 15;
        }
        // Under 15 the speed only shrinks by 10% per update; above it, it shrinks by 0.1% and
        // loses 1.5, or 1 when important.
        if (vX < 15 )
            vX *= 0.9f;
        else
        {
            vX *= 0.999f;
            vX -= (isImportant == false) ? 1.5f : 1;
        }
        x -= GameHelper.instance.generalSpeed * GameHelper.timeTimeScale;
        if (!isDoor)
            base.update();
    }
}
