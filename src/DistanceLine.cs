/*
 * Draws a horizontal progress line whose left and right child markers stand for distance 0 and
 * totalDistance, and places pegs on it for level events, doors, the best distance and the moving
 * character. InitializeSession destroys old pegs and calls GetNextDoorWithBestDist to set
 * totalDistance and peg the events before the goal door. Only then does it add the best-distance
 * and character pegs, because every AddPeg places its peg using the current totalDistance. A
 * per-update callback moves the character peg, and OnDoorSmashed pegs the next stretch and tweens
 * totalDistance outward, repositioning all pegs on each tween step.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class DistanceLine : MonoBehaviour
{

    /// <summary>
    /// Local x of the left marker in x and of the right marker in y, the positions for 0 and 1
    /// along the line.
    /// </summary>
    Vector2 borders;
    public float totalDistance;
    List<DistancePeg> pegs = new List<DistancePeg>();

    void Awake()
    {
        borders.x = transform.FindChild("leftPeg").transform.localPosition.x;
        borders.y = transform.FindChild("rightPeg").transform.localPosition.x;
    }

    /// <summary>
    /// Interpolates between the two marker x positions: with left -5, right 5 and percent 0.3 the
    /// item lands at -5 + 0.3 * 10 = -2. y is reset to 0 while z is kept, so the depth AddPeg sets
    /// survives.
    /// </summary>
    private void placePercent(Transform item, float percent)
    {
        Vector3 tempV = item.localPosition;
        tempV.x = borders.x + (percent * (borders.y - borders.x));
        tempV.y = 0;
        item.localPosition = tempV;
    }

    float GetPercent(DistancePeg peg)
    {
        return peg.myDistance / totalDistance;
    }

    public void PlacePeg(DistancePeg peg)
    {
        // Only the upper end is clamped, so a peg at 1500 on a line of 1000 sits on the right
        // marker instead of past it.
        placePercent(peg.trans, Mathf.Min(GetPercent(peg), 1));

    }


    DistancePeg charPeg;
    public void InitializeSession()
    {
        int i = pegs.Count;
        while (i-- > 0)
        {
            Destroy(pegs[i].trans.gameObject);
        }

        PuppetMaster.SetUpdate(UpdateChar, "updateCharInLine");
        pegs.Clear();

        // Sets totalDistance, which the AddPeg calls below need for placement.
        GetNextDoorWithBestDist();

        // Dist
        if (SaveObject.Get<Progress>().bestDistance > 0)
        {
            if (GameHelper.instance.riftLevel > 0)
            {
                // In a rift the best-distance peg appears only when the rift best exceeds the
                // cumulated best by more than 2000.
                if (SaveObject.Get<Progress>().bestDistanceRift - SaveObject.Get<Progress>().bestDistanceCumulated > 2000)
                {
                    AddPeg(SaveObject.Get<Progress>().bestDistanceRift - SaveObject.Get<Progress>().bestDistanceCumulated, "distance");
                }

            }
            else // if they are not in the rift
            {
                AddPeg(SaveObject.Get<Progress>().bestDistance, "distance");
            }

        }

        // charPeg
        charPeg = AddPeg(0, "character");

    }

    void UpdateChar()
    {
        charPeg.myDistance = GameHelper.instance.distance;
        PlacePeg(charPeg);

    }

    public void GetNextDoorWithBestDist()
    {
        int i = -1;
        float currDist = 0;
        float dist = SaveObject.Get<Progress>().bestDistance;

        if (dist == 0 || GameHelper.instance.riftLevel > SaveObject.Get<Progress>().rift)
        {
            dist = 1;
        }

        float nextDist = 0;
        // Counts doors while the count has not passed numDoors, so it stops on door number
        // numDoors + 1 or past the last event; with numDoors 1 it stops at the second door and
        // currDist holds that door's time. ++i sits after the && so i only advances while the
        // count holds.
        while (SaveObject.Get<Progress>().numDoors >= nextDist && ((++i) < GameHelper.instance.currentLevel.events.Count))
        {// Set i as an index
            if (GameHelper.instance.currentLevel.events[i].type == "door")
            {
                nextDist++;
                currDist = GameHelper.instance.currentLevel.events[i].time;
            }
        }

        totalDistance = currDist;
        // Runs from the entry before the stopping index down to 0, so the stopping door gets no
        // peg here. Doors at time 0 are skipped, and other events get a peg named by their type.
        while (i-- > 0)
        {//All the rest at the right pace
            if (GameHelper.instance.currentLevel.events[i].type == "door")
            {
                currDist = GameHelper.instance.currentLevel.events[i].time;
                if (currDist != 0)
                {
                    AddPeg(currDist, "door");
                }
            }
            else
            {
                AddPeg(GameHelper.instance.currentLevel.events[i].time, GameHelper.instance.currentLevel.events[i].type);
            }
        }

    }

    public void OnDoorSmashed(float dist)
    {
        if (dist < totalDistance - 200)
        {
            return;
        }

        dist = dist + 201;
        int i = -1;
        float currDist = 0;
        // Post-increment starts i at 0 and stops after the last event; the scan ends at the first
        // door at or beyond dist + 201, or at the last door seen. With totalDistance 3000 and a
        // smash at 2900 it seeks the first door at 3101 or later.
        while (currDist < dist && ((i++) < GameHelper.instance.currentLevel.events.Count - 1))
        {// Set i as an index
            if (GameHelper.instance.currentLevel.events[i].type == "door")
            {
                currDist = GameHelper.instance.currentLevel.events[i].time;
            }
        }
        // Pegs non-door events strictly between totalDistance + 1000 and the new end door; they
        // are placed with the old totalDistance, so they clamp to the right marker until the tween
        // rescales them.
        AddPegsBetweenDists(totalDistance + 1000, currDist);

        // The old end door gets its peg here, since GetNextDoorWithBestDist never pegs its
        // stopping door.
        AddPeg(totalDistance, "door");

        // Grows totalDistance to the new door time over 0.8 seconds with OutQuad easing, calling
        // UpdateAllPegs each step so existing pegs slide left as the scale widens.
        PuppetMaster.Tween("changeMe",
             DOTween.To(() => totalDistance, x => totalDistance = x, currDist, 0.8f).SetEase(Ease.OutQuad)
             .OnUpdate(UpdateAllPegs));

    }


    void AddPegsBetweenDists(float first, float far)
    {
        int i = GameHelper.instance.currentLevel.events.Count;
        while (i-- > 0)
        {// Set i as an index
            if (GameHelper.instance.currentLevel.events[i].time > first && GameHelper.instance.currentLevel.events[i].time < far && GameHelper.instance.currentLevel.events[i].type != "door")
            {
                AddPeg(GameHelper.instance.currentLevel.events[i].time, GameHelper.instance.currentLevel.events[i].type);
            }

        }

    }

    void UpdateAllPegs()
    {
        int i = pegs.Count;
        while (i-- > 0)
        {
            PlacePeg(pegs[i]);
        }
    }


    /// <summary>
    /// "door", "distance" and "character" have fixed prefabs and depths; any other nature loads
    /// "Peg" followed by the nature. The new peg joins the list and is placed at once.
    /// </summary>
    DistancePeg AddPeg(float doorDist, string nature = "door")
    {
        Transform pegBody = null;
        if (nature == "door")
        {
            pegBody = ((GameObject)Instantiate(Resources.Load("Peg"))).transform;
            pegBody.parent = transform;
            Vector3 tempV = pegBody.transform.localPosition;
            tempV.z = -0.01f;
            pegBody.transform.localPosition = tempV;
        }
        else if (nature == "distance")
        {
            pegBody = ((GameObject)Instantiate(Resources.Load("PegHiDistance"))).transform;
            pegBody.parent = transform;
            Vector3 tempV = pegBody.transform.localPosition;
            tempV.z = -0.02f;
            pegBody.transform.localPosition = tempV;
        }
        else if (nature == "character")
        {

            pegBody = ((GameObject)Instantiate(Resources.Load("PegCharacter"))).transform;
            switch (GameHelper.instance.currentChar)
            {
                case 0:
                    pegBody.FindChild("char").GetComponent<tk2dSprite>().SetSprite("ui_hud_distancemeter_burrito");
                    break;
                case 1:
                    pegBody.FindChild("char").GetComponent<tk2dSprite>().SetSprite("ui_hud_distancemeter_pineapple");
                    break;
                case 2:
                    pegBody.FindChild("char").GetComponent<tk2dSprite>().SetSprite("ui_hud_distancemeter_pollo");
                    break;
                case 3:
                    pegBody.FindChild("char").GetComponent<tk2dSprite>().SetSprite("ui_hud_distancemeter_beast");
                    break;
            }

            pegBody.parent = transform;
            Vector3 tempV = pegBody.transform.localPosition;
            tempV.z = -0.03f;
            pegBody.transform.localPosition = tempV;
        }
        else
        {
            pegBody = ((GameObject)Instantiate(Resources.Load("Peg" + nature))).transform;
            pegBody.parent = transform;
            Vector3 tempV = pegBody.transform.localPosition;
            tempV.z = -0.03f;
            pegBody.transform.localPosition = tempV;

            Transform trans = pegBody;
            // The child starts hidden and is revealed by OnPegReached when the event fires.
            if (trans.FindChild("hide").GetComponent<Renderer>())
            {
                trans.FindChild("hide").GetComponent<Renderer>().enabled = false;
            }


            GameMaster.caller.Listen(nature, () => this.OnPegReached(trans, nature));
        }

        DistancePeg peg = new DistancePeg(doorDist, pegBody);

        pegs.Add(peg);
        PlacePeg(peg);

        return peg;

    }

    void OnPegReached(Transform pg, string nature)
    {
        // Unity's == null is true for destroyed objects, so events reaching a peg removed by
        // InitializeSession stop here.
        if (pg == null)
        {
            return;
        }

        if(nature == "RatingFlowBeginning")
        {
            return;
        }


        Transform hide = pg.FindChild("hide");
        if (hide.GetComponent<Renderer>())
        {
            hide.GetComponent<Renderer>().enabled = true;
        }


        GameObject star = Puppet.instantiate("ui/notificationStar", hide.position + new Vector3(0, 0, -1));
        star.GetComponent<NotificationStar>().ListenToNaturesCall(nature);
    }

}
