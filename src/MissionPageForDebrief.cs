/*
 * Checks missions after a run on the debrief page. Slots 0 to 2 are walked in order; at the first
 * accomplished or finished mission the walk collects it and pauses. Each "missionFinished" call
 * from Master then resumes the walk while the page is active. After the third slot, missions are
 * refilled, displays refresh after delays, and the continue button appears. continueAction holds
 * ContinueAfterReward during the walk and HideMe afterwards.
 */
using System;
using DG.Tweening;
using UnityEngine;

public class MissionPageForDebrief: MonoBehaviour
{
    private System.Action continueAction;
    /// <summary>
    /// Index of the last slot checked. It starts at -1 so the first increment reaches slot 0.
    /// </summary>
    private int missionToVerify;

    public bool hadMissions;
    public bool somethingMoved;

    void Awake()
    {
        Master.caller.Listen("missionFinished", OnMissionFinished);
    }

    void OnMissionFinished()
    {
        if (!gameObject.activeInHierarchy) return;
        VerifyNextMission();
    }

    public void VerifyIfMissionsCompleted()
    {
        continueAction = ContinueAfterReward;
        missionToVerify = -1;
        VerifyNextMission();
        
    }

    void ContinueAfterReward()
    {
        Master.caller.Call("rewardReceived");
        Master.caller.Call("missionFinished0");
        
        // The button used is "missionContinue" once the bag is reached or ngp is positive, and
        // "missionContinue1" otherwise.
        if (SaveObject.Get<Progress>().reachedBag || SaveObject.Get<Progress>().ngp > 0)
        {
            UI.Get("missionContinue", true).gameObject.SetActive(false);
        } else
        {
            UI.Get("missionContinue1", true).gameObject.SetActive(false);
        }
    }

    void VerifyNextMission()
    {
        missionToVerify++;
        if (missionToVerify >= 3)
        {
            AllMissionsVerified();
            return;
        }
           
        Mission2 mission = MissionPicker2.GetSlot(missionToVerify).mission;
        if (mission != null &&(mission.data.state == Mission2State.accomplished || mission.data.state == Mission2State.finished))
        {
          
            // The walk waits here until "missionFinished" arrives.
            MissionPicker2.CollectMission(mission);
        }
        else
        {
           // Empty or unfinished slots are skipped by moving straight to the next one.
           VerifyNextMission();
            
        }
    }

    void AllMissionsVerified()
    {
        RefillMissions();
        continueAction = HideMe;
        // The continue button appears after 60 ticks if somethingMoved was set, otherwise after
        // 10. The flag is cleared for the next check.
        if (somethingMoved)
        {
            somethingMoved = false;
            PuppetMaster.WaitToDo(() => {  CanContinue();
            }, 60);
        } else
        {
            PuppetMaster.WaitToDo(() => {  CanContinue();
            }, 10);
        }
      
    }

    void HideMe()
    {
        FPI.inst.HideMe(GetComponent<UIItem>());
        if (SaveObject.Get<Progress>().reachedBag || SaveObject.Get<Progress>().ngp > 0)
        {
            UI.Get("missionContinue", true).gameObject.SetActive(false);
        }
        else
        {
            UI.Get("missionContinue1", true).gameObject.SetActive(false);
        }
    }

    public void CanContinue()
    {
        if (SaveObject.Get<Progress>().reachedBag || SaveObject.Get<Progress>().ngp > 0)
        {
            UI.Get("missionContinue", true).gameObject.SetActive(true);
        }
        else
        {
            UI.Get("missionContinue1", true).gameObject.SetActive(true);
        }
    }

    void OnShow()
    {
        if (SaveObject.Get<Progress>().reachedBag || SaveObject.Get<Progress>().ngp > 0)
        {
            UI.Get("missionContinue", true).gameObject.SetActive(false);
        }
        else
        {
            UI.Get("missionContinue1", true).gameObject.SetActive(false);
        }

        // Text for an empty board: desc3 before lastStep 5, desc2 until the bag is reached, and
        // desc after that.
        if (SaveObject.Get<Progress>().lastStep < 5)
        {
            UI.Get<I2.Loc.Localize>("descriptionForNoMission").SetTerm("missions waiting on missions desc3");
            UI.Get<I2.Loc.Localize>("descriptionForNoMission2").SetTerm("missions waiting on missions desc3");
        }
        else if (!SaveObject.Get<Progress>().reachedBag)
        {
            UI.Get<I2.Loc.Localize>("descriptionForNoMission").SetTerm("missions waiting on missions desc2");
            UI.Get<I2.Loc.Localize>("descriptionForNoMission2").SetTerm("missions waiting on missions desc2");
        }
        else
        {
            UI.Get<I2.Loc.Localize>("descriptionForNoMission").SetTerm("missions waiting on missions desc");
            UI.Get<I2.Loc.Localize>("descriptionForNoMission2").SetTerm("missions waiting on missions desc");
        }
    }

    private void RefillMissions()
	{
        // Records whether missions existed before the refill.
        hadMissions = MissionPicker2.hasMission;
        MissionPicker2.FillMissionLineup();
        // After 25 ticks, the lineup is filled again if FPI asks for it, displays refresh, and
        // strips hide if no mission is left. The queue display updates at 5 ticks when missions
        // exist, and at 35 ticks otherwise, which is after this step.
        PuppetMaster.WaitToDo(() => {
            if(FPI.inst.willUpdateMissions)
            {
                MissionPicker2.FillMissionLineup();
            }
            Master.caller.Call("refreshMissions");
            if(!MissionPicker2.hasMission)
            {
                HideAll();
            }
        }, 25);

        PuppetMaster.WaitToDo(() => {
            FPI.inst.UpdateMissionQueueShown();   
        },  MissionPicker2.hasMission ? 5 : 35);
	}

    void HideAll()
    {
        MissionStrip2[] strips = GetComponentsInChildren<MissionStrip2>();
        int i = strips.Length;
        while(i-- > 0)
        {
            MissionStrip2 strip = strips[i];
            // Each strip rotates to 90 degrees on x over 0.2 seconds and then deactivates. The
            // local copy gives each closure its own strip.
            strip.transform.DORotate(new Vector3(90, 0,0), .2f).OnComplete(()=> {
                strip.gameObject.SetActive(false);
            });
        }
    }

    void OnDestroy()
    {
        Master.caller.CancelListen("missionFinished", OnMissionFinished);
    }

    internal void Continue()
    {
        // Runs whichever step continueAction currently holds.
        continueAction();
        
    }
}
