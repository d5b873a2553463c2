using UnityEngine;
using Xunit;
using static FrontKit;

// Mission icons as the HUD holds them: hud/icons/<icon> with its display parts, and the sibling
// "missionBeginning" that takes each icon's description.
public class MissionIconTests
{
	static GameObject Icon(int slot, params System.Type[] parts)
	{
		GameObject icons = GameObject.Find("icons");
		if (icons == null)
		{
			GameObject hud = new GameObject("hud");
			Node(hud.transform, "missionBeginning");
			icons = Node(hud.transform, "icons");
		}
		GameObject icon = Node(icons.transform, "icon" + slot);
		icon.SetActive(false);
		GameObject description = Node(icon.transform, "description");
		description.AddComponent<tk2dTextMesh>();
		description.AddComponent<I2.Loc.Localize>();
		description.AddComponent<MissionDescription>();
		foreach (System.Type part in parts)
		{
			GameObject go = Node(icon.transform, part.Name);
			if (part == typeof(MissionIconWithProgress))
			{
				go.AddComponent<tk2dClippedSprite>();
				Node(go.transform, "bg").AddComponent<tk2dSprite>();
			}
			else if (part == typeof(MissionDisplayPicture) || part == typeof(MissionDisplayFlash))
			{
				go.AddComponent<tk2dSprite>();
			}
			else if (part != typeof(MissionFailIcon) && part != typeof(MissionAccomplished))
			{
				go.AddComponent<tk2dTextMesh>();
			}
			((MissionDisplayPart2)go.AddComponent(part)).isProgressDisplay = part == typeof(MissionProgress);
		}
		MissionIcon mi = icon.AddComponent<MissionIcon>();
		Set(mi, "slot", slot);
		icon.SetActive(true);
		return icon;
	}

	static T Part<T>(GameObject icon) where T : Component
	{
		return icon.GetComponentInChildren<T>(true);
	}

	static void Lineup(int chestLevel)
	{
		SaveObject.Get<Progress>().lastStep = 5;
		SaveObject.Get<Progress>().chestLevel = chestLevel;
		MissionPicker2.FillMissionLineup();
	}

	[Fact]
	public void AnIconShowsItsSlotsMissionAndFollowsItsProgress()
	{
		Engine.Reset();
		GameObject icon = Icon(0, typeof(MissionDisplayPicture), typeof(MissionProgress), typeof(MissionCandies), typeof(MissionFailIcon), typeof(MissionAccomplished), typeof(MissionIconWithProgress));
		GameObject description = GameObject.Find("hud").transform.Find("missionBeginning/description").gameObject;
		Assert.NotNull(description);
		// The lineup is empty: the icon and its description hide.
		Assert.False(icon.activeSelf);
		Assert.False(description.activeSelf);

		Mission2 missionDistance3 = new Mission2("distanceUnhurt2", "distanceCovered", 12750f, 12, "distanceUnhurt", 2);
		missionDistance3.SetLock(new string[] { "ChestLvl3" }).ResetOnStartGameplay().SetFailTrigger("hurt", true).SetType("distance").SetFailTrigger("startRift", true).SetPicture("icon_missions_distance");
		Lineup(3);
		MissionMaster2.BeginGameplaySession();
		Master.caller.Call("showMissionIcons");
		Assert.True(icon.activeSelf);
		Assert.True(description.activeSelf);
		Assert.Equal("distanceUnhurt2", description.GetComponent<tk2dTextMesh>().text);
		Assert.Equal("icon_missions_distance", Part<MissionDisplayPicture>(icon).GetComponent<tk2dSprite>().GetCurrentSpriteDef().name);
		Assert.Equal("0 / 12750", Part<MissionProgress>(icon).GetComponent<tk2dTextMesh>().text);
		Assert.Equal("2", Part<MissionCandies>(icon).GetComponent<tk2dTextMesh>().text);
		Assert.False(Part<MissionFailIcon>(icon).gameObject.activeSelf);
		Assert.False(Part<MissionAccomplished>(icon).gameObject.activeSelf);
		tk2dClippedSprite fill = Part<MissionIconWithProgress>(icon).GetComponent<tk2dClippedSprite>();
		Assert.Equal("icon_missions_distance_bg", fill.transform.GetChild(0).GetComponent<tk2dSprite>().GetCurrentSpriteDef().name);

		MissionMaster2.Increment("distanceCovered", 5100f);
		Assert.Equal("5100 / 12750", Part<MissionProgress>(icon).GetComponent<tk2dTextMesh>().text);
		Assert.Equal(0.4f, fill.clipTopRight.y, 3);
		// A hidden icon does not follow; shown again, it catches up.
		icon.SetActive(false);
		MissionMaster2.Increment("distanceCovered", 100f);
		Assert.Equal("5100 / 12750", Part<MissionProgress>(icon).GetComponent<tk2dTextMesh>().text);
		icon.SetActive(true);
		Assert.Equal("5200 / 12750", Part<MissionProgress>(icon).GetComponent<tk2dTextMesh>().text);

		MissionMaster2.Call("hurt");
		Assert.True(Part<MissionFailIcon>(icon).gameObject.activeSelf);
		MissionMaster2.BeginGameplaySession();
		MissionMaster2.Increment("distanceCovered", 12750f);
		Assert.False(Part<MissionFailIcon>(icon).gameObject.activeSelf);
		Assert.True(Part<MissionAccomplished>(icon).gameObject.activeSelf);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void FlashAndCountLeftFollowProgressByMissionType()
	{
		Engine.Reset();
		Mission2 missionCops5 = new Mission2("cop4", "policeKilled", 25f, 14, "cop", 2);
		missionCops5.SetLock(new string[] { "ChestLvl3" }).ResetOnStartGameplay().SetPicture("icon_missions_cops");
		TimedMission2 missionDoor4 = new TimedMission2("timeTrial4", "distanceCovered", "launch", 45f, 12750f, 15, "timeTrial", 4);
		missionDoor4.SetLock(new string[] { "ChestLvl3" }).ResetOnStartGameplay().SetFailTrigger("startRift", true).SetPicture("icon_missions_timeAttack");
		Lineup(3);
		MissionMaster2.BeginGameplaySession();
		GameObject cops = Icon(0, typeof(MissionDisplayFlash), typeof(MissionPopLeft));
		GameObject timed = Icon(1, typeof(MissionDisplayFlash), typeof(MissionPopLeft));
		Assert.False(Part<MissionDisplayFlash>(cops).gameObject.activeSelf);
		Assert.False(Part<MissionPopLeft>(cops).gameObject.activeSelf);

		// A plain mission flashes on every tick and pops the count left.
		MissionMaster2.Call("policeKilled");
		Assert.True(Part<MissionDisplayFlash>(cops).gameObject.activeSelf);
		Assert.Equal("24", Part<MissionPopLeft>(cops).GetComponent<tk2dTextMesh>().text);
		Engine.Step(20);
		Assert.False(Part<MissionDisplayFlash>(cops).gameObject.activeSelf);
		Assert.True(Part<MissionPopLeft>(cops).gameObject.activeSelf);
		Engine.Step(70);
		Assert.False(Part<MissionPopLeft>(cops).gameObject.activeSelf);

		// A timed mission pops its seconds left and flashes only when it fails.
		MissionMaster2.Call("launch");
		Engine.Step(50);
		MissionMaster2.Increment("distanceCovered", 5000f);
		Assert.Equal("44", Part<MissionPopLeft>(timed).GetComponent<tk2dTextMesh>().text);
		Assert.False(Part<MissionDisplayFlash>(timed).gameObject.activeSelf);
		MissionMaster2.Call("startRift");
		Assert.True(Part<MissionDisplayFlash>(timed).gameObject.activeSelf);
		Assert.Empty(Engine.exceptions);
	}
}
