/*
 * Speed-line sprite that gets a random size, opacity and fade rate on spawn. Each frame it moves
 * left at 0.8 of the hero's speed, shrinks and fades, all scaled by the hero's time scale. It
 * pools itself once its height reaches zero.
 */
using UnityEngine;

public class SpeedLine : Base
{

    float randOpaciDown;
    void OnInstantiate()
    {
        float x = Random.Range(.66f, 1);
        float y = Random.Range(.66f, 1);
        trans.localScale = new Vector3(x, y, 1);
        float rndCol = Random.Range(.725f, 1f);
        spr.color = new Color(1,1,1,rndCol);
        randOpaciDown = Random.Range(.01f, .275f);
    }

    void Update()
    {
        trans.Translate(new Vector3(MainChar.instance.generalSpeed * -0.8f * MainChar.instance.time.timeScale, 0, 0));
        trans.localScale = new Vector3(trans.localScale.x - 0.01f * MainChar.instance.time.timeScale, trans.localScale.y - 0.015f * MainChar.instance.time.timeScale, 1);
        spr.color = new Color(1, 1, 1, spr.color.a - randOpaciDown * MainChar.instance.time.timeScale);
        // Height falls 0.015 per frame, so a line starting at 0.66 to 1 lasts about 44 to 67
        // frames at time scale 1.
        if (trans.localScale.y <= 0)
        {
            pup.Pool();
        }
    }
}
