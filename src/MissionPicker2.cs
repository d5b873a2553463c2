using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The lineup: the three slots of missions offered to the player, kept in the save by mission id.
/// A mission is offered when every lock key it carries is open: "tutoMission" once the player has
/// reached door step 5, "newGamePlus" while no New Game+ has begun, "ChestLvlN" from chest level N
/// on. Each group is offered one mission at a time, in level order, lowest level first.
/// </summary>
public class MissionPicker2
{
	public static bool showMissions;

	private static MissionSlot2[] slots = new MissionSlot2[]
	{
		new MissionSlot2(0),
		new MissionSlot2(1),
		new MissionSlot2(2)
	};

	public static bool hasMission
	{
		get
		{
			foreach (MissionSlot2 slot in slots)
			{
				if (slot.mission != null)
				{
					return true;
				}
			}
			return false;
		}
	}

	public static MissionSlot2 GetSlot(int slot)
	{
		return slots[slot];
	}

	// Fills the empty slots, as many as MissionSave.numMissionsAllowed lets the lineup hold.
	public static void FillMissionLineup()
	{
		int allowed = Mathf.Min(slots.Length, SaveObject.Get<MissionSave>().numMissionsAllowed);
		for (int i = 0; i < allowed; i++)
		{
			if (slots[i].mission != null)
			{
				continue;
			}
			Mission2 next = NextMission();
			if (next == null)
			{
				return;
			}
			Put(i, next);
		}
	}

	/// <summary>
	/// Pays the mission's tokens, marks it collected, frees its slot and tells the debrief page
	/// ("missionFinished").
	/// </summary>
	public static void CollectMission(Mission2 mission)
	{
		if (mission.state != Mission2State.finished)
		{
			SaveObject.Get<Progress>().candiesTotal += (int)mission.GetCustomData("numTokens");
			mission.data.state = Mission2State.finished;
		}
		for (int i = 0; i < slots.Length; i++)
		{
			if (slots[i].mission == mission)
			{
				Put(i, null);
			}
		}
		Master.caller.Call("missionFinished");
	}

	internal static MissionSlot2 SlotOf(Mission2 mission)
	{
		foreach (MissionSlot2 slot in slots)
		{
			if (slot.mission == mission)
			{
				return slot;
			}
		}
		return null;
	}

	private static void Put(int i, Mission2 mission)
	{
		List<string> lineup = SaveObject.Get<MissionSave>().lineup;
		while (lineup.Count < slots.Length)
		{
			lineup.Add(string.Empty);
		}
		lineup[i] = mission == null ? string.Empty : mission.id;
	}

	private static Mission2 NextMission()
	{
		Mission2 best = null;
		foreach (Mission2 mission in MissionMaster2.All)
		{
			if (mission.isAchievement || mission.state != Mission2State.available || SlotOf(mission) != null || !IsUnlocked(mission))
			{
				continue;
			}
			if (GroupInLineup(mission.group) || (best != null && best.level <= mission.level))
			{
				continue;
			}
			best = mission;
		}
		return best;
	}

	private static bool GroupInLineup(string group)
	{
		foreach (MissionSlot2 slot in slots)
		{
			if (slot.mission != null && slot.mission.group == group)
			{
				return true;
			}
		}
		return false;
	}

	private static bool IsUnlocked(Mission2 mission)
	{
		foreach (string key in mission.locks)
		{
			if (!IsOpen(key))
			{
				return false;
			}
		}
		return true;
	}

	private static bool IsOpen(string key)
	{
		Progress progress = SaveObject.Get<Progress>();
		if (key == "tutoMission")
		{
			return progress.lastStep >= 5;
		}
		if (key == "newGamePlus")
		{
			return progress.ngp == 0;
		}
		if (key.StartsWith("ChestLvl"))
		{
			return (int)progress.chestLevel >= int.Parse(key.Substring("ChestLvl".Length));
		}
		return false;
	}
}
