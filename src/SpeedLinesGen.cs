/*
 * Spawns speed lines at the camera's right edge while the hero runs faster than 90% of the shake
 * speed. A repeating timer fires needASpdLine, which makes one or two lines and schedules itself
 * again, and the wait shrinks as speed rises. The "noGravity" message turns off this component and
 * its puppet.
 */
using UnityEngine;

public class SpeedLinesGen : Base
{

    float genFrequency;
    bool generatingLines;
    void Start()
    {
        pup.Listen("noGravity", OnNoGrav);
    }

    void OnNoGrav()
    {
        pup.enabled = false;
        this.enabled = false;
    }

    void Update()
    {
        float spdModifier = (MainChar.instance.generalSpeed - MainChar.instance.minSpdForShake * 0.9f) / 100;
        if (spdModifier > 0)
        {
            // E.g. 50 over the threshold gives a modifier of 0.5 and a wait of 13.5; at 100 or
            // more over it bottoms out at 1.
            genFrequency = 26 - Mathf.Min(spdModifier * 25, 25);
            if (!generatingLines)
            {
                generatingLines = true;
                // The wait is divided by the time scale, so slow motion spaces lines out.
                pup.WaitToDo(needASpdLine, (int)(genFrequency / MainChar.instance.time.timeScale), "SpdGeneration");
            }
        }
        // At exactly zero the generator neither starts nor stops.
        if (spdModifier < 0)
        {
            generatingLines = false;
            pup.CancelWaitToDo("SpdGeneration");
        }
    }

    void needASpdLine()
    {
        // Half the time a second line is made.
        if (Random.value < 0.5f)
        {
            createASpdLine();
        }
        createASpdLine();
        pup.WaitToDo(needASpdLine, (int)(genFrequency / MainChar.instance.time.timeScale), "SpdGeneration");
    }

    void createASpdLine()
    {
        // Starts at the viewport's right edge at a random height, then is pushed 25 to 550 further
        // right and parented here.
        Transform spdLine = Puppet.instantiate("MainCharEffects/SpeedLineFX", Cameraman.inst.cam.ViewportToWorldPoint(new Vector3(1, Random.value, 1))).GetComponent<Transform>();
        spdLine.transform.position = new Vector3(spdLine.transform.position.x + Random.Range(25, 550), spdLine.transform.position.y, spdLine.transform.position.z);
        spdLine.parent = trans;
    }
}
