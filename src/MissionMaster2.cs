using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The registry of every mission and achievement by id, and the way the game's events reach them
/// (the order of one event's roles on a mission is in Mission2). Missions keep their saved part
/// in the save's MissionSave, so progress and state come back with the save.
/// </summary>
public class MissionMaster2
{
	public static Action<Mission2Data> UpdateAchievementCallback;

	private static Dictionary<string, Mission2> missions = new Dictionary<string, Mission2>();

	private static bool started;

	internal static IEnumerable<Mission2> All
	{
		get
		{
			return missions.Values;
		}
	}

	public static Mission2 Get(string id)
	{
		Mission2 mission;
		missions.TryGetValue(id, out mission);
		return mission;
	}

	// An event with no amount: progress triggers add 1 ("onUpdate" missions the frame's time).
	public static void Call(string name)
	{
		Dispatch(name, null, false);
	}

	public static void Increment(string name, float amount = 1f)
	{
		Dispatch(name, amount, false);
	}

	public static void Set(string name, float value)
	{
		Dispatch(name, value, true);
	}

	public static void Check(string name)
	{
		foreach (Mission2 mission in InPlay())
		{
			if (mission.check != null && mission.HasProgressTrigger(name))
			{
				mission.check(mission);
			}
		}
	}

	public static void BeginGameplaySession()
	{
		foreach (Mission2 mission in missions.Values)
		{
			mission.BeginSession();
		}
	}

	public static void SubmitAllAchievements()
	{
		foreach (Mission2 mission in missions.Values)
		{
			if (mission.isAchievement && UpdateAchievementCallback != null)
			{
				UpdateAchievementCallback(mission.data);
			}
		}
	}

	internal static void Register(Mission2 mission)
	{
		missions[mission.id] = mission;
		if (!started)
		{
			started = true;
			PuppetMaster.SetUpdate(Update, "missionMaster2");
			Master.caller.Listen("SaveUpdated", OnSaveUpdated);
		}
	}

	internal static Mission2Data LoadData(string id)
	{
		List<Mission2Data> saved = SaveObject.Get<MissionSave>().missions;
		for (int i = 0; i < saved.Count; i++)
		{
			if (saved[i].id == id)
			{
				return saved[i];
			}
		}
		Mission2Data data = new Mission2Data();
		data.id = id;
		saved.Add(data);
		return data;
	}

	// Achievements are always in play, missions while they sit in a lineup slot.
	private static Mission2[] InPlay()
	{
		List<Mission2> list = new List<Mission2>();
		foreach (Mission2 mission in missions.Values)
		{
			if (mission.isAchievement || MissionPicker2.SlotOf(mission) != null)
			{
				list.Add(mission);
			}
		}
		return list.ToArray();
	}

	private static void Dispatch(string name, float? amount, bool isSet)
	{
		foreach (Mission2 mission in InPlay())
		{
			mission.Receive(name, amount, isSet);
		}
	}

	// Each frame: the clocks of timed missions.
	private static void Update()
	{
		foreach (Mission2 mission in InPlay())
		{
			mission.Tick(Time.deltaTime);
		}
	}

	// A replaced save (e.g. from the cloud) brings its own mission data (and lineup).
	private static void OnSaveUpdated()
	{
		foreach (Mission2 mission in missions.Values)
		{
			mission.data = LoadData(mission.id);
		}
	}
}
