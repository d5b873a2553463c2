/*
 * Runs one slot's mission icon. It sends full updates to all its MissionDisplayPart2 children when
 * enabled, and progress updates whenever the slot's "UpdateProgress" fires. In Awake the
 * description child is moved under missionBeginning, so from then on it is shown and localized
 * separately. An empty slot hides both the icon and the description, and Master's
 * "showMissionIcons" turns the icon back on.
 */
using DG.Tweening;
using UnityEngine;

public class MissionIcon : MonoBehaviour
{
	[SerializeField]
	private int slot;

	private MissionSlot2 missionSlot;

	private MissionDisplayPart2[] allMyParts;

	private Vector3 startPos;

	private Transform description;

	private void Awake()
	{
        // Parts are collected before the description is moved, so parts under the description
        // remain in this list.
        allMyParts = GetComponentsInChildren<MissionDisplayPart2>();
        description = transform.FindChild("description");
		this.startPos = base.transform.localPosition;
        Master.caller.Listen("showMissionIcons", ShowMe);
        description.parent = transform.parent.parent.FindChild("missionBeginning");
    }

    void ShowMe()
    {
        gameObject.SetActive(true);
    }

   

	private void OnEnable()
	{
		this.missionSlot = MissionPicker2.GetSlot(this.slot);
		if (this.missionSlot.mission == null)
		{
			base.gameObject.SetActive(false);

            description.gameObject.SetActive(false);
			return;
		}
		this.UpdateAllInfo();
		// This is paired with CancelListen in OnDisable, so each enable registers the handler
		// once.
		this.missionSlot.caller.Listen("UpdateProgress", this.UpdateProgress);

        description.gameObject.SetActive(true);
        description.GetComponent<I2.Loc.Localize>().SetTerm(missionSlot.mission.id);
    }

	private void UpdateProgress()
	{
		int i = this.allMyParts.Length;
		while (i-- > 0)
		{
			this.allMyParts[i].update(this.missionSlot.mission, true);
		}
	}

	private void OnDisable()
	{
		this.missionSlot.caller.CancelListen("UpdateProgress", this.UpdateProgress);
	}

	private void OnDestroy()
	{
		Master.caller.CancelListen("showMissionIcons", ShowMe);
	}

	public void UpdateAllInfo()
	{
		int i = this.allMyParts.Length;
		while (i-- > 0)
		{
			this.allMyParts[i].update(this.missionSlot.mission, false);
		}
	}
}
