/*
 * Builds the game's whole mission and achievement catalogue at startup and forwards achievement
 * progress to the platform's social service. StartMissions creates every Mission2, TimedMission2
 * and MultipleGoalsMission2 and configures each one with chained calls. Some of those calls hook a
 * mission to a static handler in this class, which the mission then calls with itself as the
 * argument. A few handlers share static counters (gummiesKilled, numLaunches), so their results
 * depend on the order in which the game raises events. StartMissions finally installs
 * OnAchievement2 as MissionMaster2's achievement callback; that callback queues one deferred
 * report per id, and SubmitNewAchievement sends the queue one report at a time with a wait between
 * reports.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Every member is static, so all mission handlers and the report queue share one set of state for
/// the whole program.
/// </summary>
public class FPM
{
	/// <summary>
	/// Maps each of the 19 achievement keys to a second identifier. The keys are the same strings
	/// passed as the first argument of the first 19 missions in StartMissions, and the Android
	/// table below uses exactly the same key set.
	/// </summary>
	private static Dictionary<string, string> iosAchievementsDictionairy = new Dictionary<string, string>
	{
		{
			"achiev_01_title",
			"01_FirstPinata"
		},
		{
			"achiev_02_title",
			"02_NewLaunchador"
		},
		{
			"achiev_03_title",
			"03_ThreeLaunchadores"
		},
		{
			"achiev_04_title",
			"04_100GummyBomb"
		},
		{
			"achiev_05_title",
			"05_AllLittleBuddies"
		},
		{
			"achiev_06_title",
			"06_CottonCandy"
		},
		{
			"achiev_07_title",
			"07_AllOpponentsDefeated"
		},
		{
			"achiev_08_title",
			"08_CookingBook"
		},
		{
			"achiev_09_title",
			"09_MixTheFlavours"
		},
		{
			"achiev_10_title",
			"10_FirstRecipe"
		},
		{
			"achiev_11_title",
			"11_SmallBuddyBought"
		},
		{
			"achiev_12_title",
			"12_BuffedOut"
		},
		{
			"achiev_13_title",
			"13_BunkerBomb"
		},
		{
			"achiev_14_title",
			"14_CakeEater"
		},
		{
			"achiev_15_title",
			"15_YesSir"
		},
		{
			"achiev_16_title",
			"16_Rifts"
		},
		{
			"achiev_17_title",
			"17_TimeTravel"
		},
		{
			"achiev_18_title",
			"18_Glitches"
		},
		{
			"achiev_19_title",
			"19_TheChef"
		}
	};

	/// <summary>
	/// Turns an achievement key into the identifier passed to Social.Active.ReportProgress in
	/// OnAchievement2. The lookup uses the Dictionary indexer, so a key missing here throws
	/// KeyNotFoundException when the queued report runs, and only if the local user is
	/// authenticated at that moment.
	/// </summary>
	private static Dictionary<string, string> androidAchievementsDictionairy = new Dictionary<string, string>
	{
		{
			"achiev_01_title",
			"PLAY_GAMES_ACHIEVEMENT_ID_01"
		},
		{
			"achiev_02_title",
			"PLAY_GAMES_ACHIEVEMENT_ID_02"
		},
		{
			"achiev_03_title",
			"PLAY_GAMES_ACHIEVEMENT_ID_03"
		},
		{
			"achiev_04_title",
			"PLAY_GAMES_ACHIEVEMENT_ID_04"
		},
		{
			"achiev_05_title",
			"PLAY_GAMES_ACHIEVEMENT_ID_05"
		},
		{
			"achiev_06_title",
			"PLAY_GAMES_ACHIEVEMENT_ID_06"
		},
		{
			"achiev_07_title",
			"PLAY_GAMES_ACHIEVEMENT_ID_07"
		},
		{
			"achiev_08_title",
			"PLAY_GAMES_ACHIEVEMENT_ID_08"
		},
		{
			"achiev_09_title",
			"PLAY_GAMES_ACHIEVEMENT_ID_09"
		},
		{
			"achiev_10_title",
			"PLAY_GAMES_ACHIEVEMENT_ID_10"
		},
		{
			"achiev_11_title",
			"PLAY_GAMES_ACHIEVEMENT_ID_11"
		},
		{
			"achiev_12_title",
			"PLAY_GAMES_ACHIEVEMENT_ID_12"
		},
		{
			"achiev_13_title",
			"PLAY_GAMES_ACHIEVEMENT_ID_13"
		},
		{
			"achiev_14_title",
			"PLAY_GAMES_ACHIEVEMENT_ID_14"
		},
		{
			"achiev_15_title",
			"PLAY_GAMES_ACHIEVEMENT_ID_15"
		},
		{
			"achiev_16_title",
			"PLAY_GAMES_ACHIEVEMENT_ID_16"
		},
		{
			"achiev_17_title",
			"PLAY_GAMES_ACHIEVEMENT_ID_17"
		},
		{
			"achiev_18_title",
			"PLAY_GAMES_ACHIEVEMENT_ID_18"
		},
		{
			"achiev_19_title",
			"PLAY_GAMES_ACHIEVEMENT_ID_19"
		}
	};

	/// <summary>
	/// Pending ground kills for the elPollo1 mission during one flight. AddKill raises it,
	/// BeginFlying and the touchGround handler set it to zero, and CompileKill reports it as one
	/// batch and then zeroes it.
	/// </summary>
	private static int gummiesKilled = 0;

	/// <summary>
	/// Number of times PlayWithNose has run. It starts at zero and nothing in this class resets it,
	/// so it keeps counting across runs for as long as the program lives.
	/// </summary>
	private static int numLaunches = 0;
	
	/// <summary>
	/// Creates all missions, then connects achievement reporting. FPI.inst must already be set,
	/// because the last step calls FPI.inst.OnSaveRefresh. Most constructed missions are not kept
	/// in variables; later in this class missions are reached only through MissionMaster2.Get in
	/// OnAchievement2.
	/// </summary>
	public static void StartMissions()
	{
		// The first 19 missions pass the achievement keys of both tables as their first argument.
		// Their second string is an event name, and some event names are shared, such as
		// numLaunchador used here with floats 1 and 2.
		new Mission2("achiev_01_title", "pinataOpened", 1f);
		new Mission2("achiev_02_title", "numLaunchador", 1f);
		new Mission2("achiev_03_title", "numLaunchador", 2f);
		new Mission2("achiev_04_title", "killBombCarrier", 100f);
		new Mission2("achiev_05_title", "buddiesMet", 4f);
		new Mission2("achiev_06_title", "cottonCandyImpact", 1f);
		new Mission2("achiev_07_title", "opponentsDefeated", 5f);
		new Mission2("achiev_08_title", "storyCompleted", 1f);
		// Kept in a local only so ResetOnStartGameplay can be called on it; achiev_09 is the only
		// achievement mission given that call.
		Mission2 missionFlavours = new Mission2("achiev_09_title", "mixTheFlavours", 6f);
		missionFlavours.ResetOnStartGameplay();
		new Mission2("achiev_10_title", "recipeUnlocked", 1f);
		new Mission2("achiev_11_title", "buddiesLaunch", 4f);
		// SetCheck installs CheckShopBought. That handler overwrites this mission's progress from
		// shop data scaled by its goal, and sets save flags once the mission is accomplished.
		Mission2 missionBuddyOut = new Mission2("achiev_12_title", "buffedOut", 200f);
		missionBuddyOut.SetCheck(CheckShopBought);
		new Mission2("achiev_13_title", "chiliBunkerPortal", 1f);
		new Mission2("achiev_14_title", "cakeEaten", 0.9f);
		new Mission2("achiev_15_title", "missionComplete", 105f);
		new Mission2("achiev_16_title", "unlockAerodynamism", 1f);
		new Mission2("achiev_17_title", "timeTravel", 1f);
		new Mission2("achiev_18_title", "boughtGlitch", 3f);
		// achiev_19 and achiev_10 share the event name recipeUnlocked, with floats 4 and 1.
		new Mission2("achiev_19_title", "recipeUnlocked", 4f);
		// From here on, the constructor also takes an int and a group string, plus an optional
		// trailing int. The three initialMission entries pass -10 as that int; later missions pass
		// 0 or levelTen plus an offset from 0 to 5.
		Mission2 initialMission = new Mission2("initialMission1", "jellyRogerKilled", 5f, -10, "jellyRoger", 2);
		// Each configuration call returns a Mission2, which is what lets the calls chain;
		// missionPollo2 below stores such a result and keeps configuring through it.
		initialMission.AddProgressTrigger("jellyRogerFlyingKilled").SetActivateDeactivateTrigger("startStomp", "stompFinished", true, false).SetPicture("icon_missions_jellyRoger").SetLock(new string[]
		{
			"tutoMission"
		});
		Mission2 initialMission2 = new Mission2("initialMission2", "inPuncheus", 1f, -10, "puncheusPilot");
		initialMission2.SetPicture("icon_missions_puncheusPilot").SetLock(new string[]
		{
			"tutoMission"
		});
		Mission2 initialMission3 = new Mission2("initialMission3", "doorExit", 1f, -10, "initialMission3", 3);
		initialMission3.SetPicture("icon_missions_doorsGiant").SetLock(new string[]
		{
			"tutoMission"
		});
		// basicGummies0 adds flyingGummyKilled through AddProgressTrigger alongside the
		// constructor's groundGummyKilled, and uses startStomp and stompFinished as its activate
		// and deactivate triggers.
		Mission2 missionBasic0 = new Mission2("basicGummies0", "groundGummyKilled", 150f, 0, "basicGummies");
		missionBasic0.AddProgressTrigger("flyingGummyKilled").SetActivateDeactivateTrigger("startStomp", "stompFinished", true, false).SetLock(new string[]
		{
			"newGamePlus"
		}).SetPicture("icon_missions_rocketSlam");
		// levelTen is 10, so this passes 11 as the int; basicGummies2 to basicGummies4 pass 12 to
		// 14 the same way. Static field initializers run before the field is first read, so
		// levelTen already holds 10 here even though it is declared further down.
		Mission2 missionBasic = new Mission2("basicGummies1", "groundGummyKilled", 325f, 1 + FPM.levelTen, "basicGummies", 3);
		missionBasic.SetLock(new string[]
		{
			"ChestLvl3"
		}).AddProgressTrigger("flyingGummyKilled").ResetOnStartGameplay().SetPicture("icon_missions_gummyBasic");
		Mission2 missionBasic2 = new Mission2("basicGummies2", "groundGummyKilled", 300f, 2 + FPM.levelTen, "basicGummies", 2);
		missionBasic2.SetLock(new string[]
		{
			"ChestLvl3"
		}).AddProgressTrigger("flyingGummyKilled").SetActivateDeactivateTrigger("startSpecial", "specialFinished", true, false).SetPicture("icon_missions_gummyBasic");
		Mission2 missionBasic3 = new Mission2("basicGummies3", "groundGummyKilled", 1500f, 3 + FPM.levelTen, "basicGummies", 2);
		missionBasic3.SetLock(new string[]
		{
			"ChestLvl3"
		}).AddProgressTrigger("flyingGummyKilled").SetPicture("icon_missions_gummyBasic");
		Mission2 missionBasic4 = new Mission2("basicGummies4", "groundGummyKilled", 250f, 4 + FPM.levelTen, "basicGummies");
		missionBasic4.SetLock(new string[]
		{
			"ChestLvl3"
		}).AddProgressTrigger("flyingGummyKilled").SetActivateDeactivateTrigger("startStomp", "stompFinished", true, false).SetPicture("icon_missions_rocketSlam");
		// TimedMission2 takes two event names and two floats. timeTrial0, 2, 3 and 4 all keep
		// 12750 as the second float and lower the first from 90 to 75, 60 and 45; timeTrial0
		// passes plain levelTen, which is 10.
		TimedMission2 missionDoor0 = new TimedMission2("timeTrial0", "distanceCovered", "launch", 90f, 12750f, FPM.levelTen, "timeTrial", 2);
		// This chain calls SetLock twice, first with ChestLvl7 and then with newGamePlus, as
		// distanceUnhurt0 also does. How the second call combines with the first is decided inside
		// Mission2.
		missionDoor0.SetLock(new string[]
		{
			"ChestLvl7"
		}).ResetOnStartGameplay().SetFailTrigger("startRift", true).SetLock(new string[]
		{
			"newGamePlus"
		}).SetPicture("icon_missions_timeAttack");
		TimedMission2 missionDoor2 = new TimedMission2("timeTrial2", "distanceCovered", "launch", 75f, 12750f, 1 + FPM.levelTen, "timeTrial", 2);
		missionDoor2.SetLock(new string[]
		{
			"ChestLvl8"
		}).ResetOnStartGameplay().SetFailTrigger("startRift", true).SetPicture("icon_missions_timeAttack");
		TimedMission2 missionDoor3 = new TimedMission2("timeTrial3", "distanceCovered", "launch", 60f, 12750f, 3 + FPM.levelTen, "timeTrial", 3);
		missionDoor3.SetLock(new string[]
		{
			"ChestLvl8"
		}).ResetOnStartGameplay().SetFailTrigger("startRift", true).SetPicture("icon_missions_timeAttack");
		TimedMission2 missionDoor4 = new TimedMission2("timeTrial4", "distanceCovered", "launch", 45f, 12750f, 5 + FPM.levelTen, "timeTrial", 4);
		missionDoor4.SetLock(new string[]
		{
			"ChestLvl3"
		}).ResetOnStartGameplay().SetFailTrigger("startRift", true).SetPicture("icon_missions_timeAttack");
		// crashDoorSpecial missions count doorReached and use startSpecial and specialFinished as
		// their activate and deactivate triggers.
		Mission2 missionSpecialDoor = new Mission2("crashDoorSpecial0", "doorReached", 1f, 0, "giantDoors");
		missionSpecialDoor.SetActivateDeactivateTrigger("startSpecial", "specialFinished", true, false).SetLock(new string[]
		{
			"newGamePlus"
		}).SetPicture("icon_missions_doorsGiant");
		Mission2 missionSpecialDoor2 = new Mission2("crashDoorSpecial2", "doorReached", 3f, 2 + FPM.levelTen, "giantDoors", 2);
		missionSpecialDoor2.SetLock(new string[]
		{
			"ChestLvl3"
		}).SetActivateDeactivateTrigger("startSpecial", "specialFinished", true, false).SetPicture("icon_missions_doorsGiant");
		Mission2 missionSpecialDoor3 = new Mission2("crashDoorSpecial4", "doorReached", 2f, 4 + FPM.levelTen, "giantDoors", 2);
		missionSpecialDoor3.SetLock(new string[]
		{
			"ChestLvl3"
		}).SetActivateDeactivateTrigger("startSpecial", "specialFinished", true, false).ResetOnStartGameplay().SetPicture("icon_missions_doorsGiant");
		Mission2 missionDoor5 = new Mission2("crashDoorCotonCandy", "doorCottonCrash", 1f, 3 + FPM.levelTen, "giantDoors", 3);
		missionDoor5.SetLock(new string[]
		{
			"ChestLvl3"
		}).SetPicture("icon_missions_doorsGiant");
		// The distanceUnhurt missions count distanceCovered. The 12750 figure shared by the time
		// trials reappears as distanceUnhurt2's float.
		Mission2 missionDistance = new Mission2("distanceUnhurt0", "distanceCovered", 2500f, 0, "distanceUnhurt", 3);
		missionDistance.ResetOnStartGameplay().SetResetTrigger("hurt").SetLock(new string[]
		{
			"ChestLvl2"
		}).SetType("distance").SetLock(new string[]
		{
			"newGamePlus",
			"ChestLvl1"
		}).SetPicture("icon_missions_distance");
		Mission2 missionDistance2 = new Mission2("distanceUnhurt1", "distanceCovered", 7500f, 1 + FPM.levelTen, "distanceUnhurt", 3);
		missionDistance2.SetLock(new string[]
		{
			"ChestLvl3"
		}).ResetOnStartGameplay().SetResetTrigger("hurt").SetType("distance").SetPicture("icon_missions_distance");
		// Its siblings register hurt with SetResetTrigger, but this one registers both hurt and
		// startRift with SetFailTrigger.
		Mission2 missionDistance3 = new Mission2("distanceUnhurt2", "distanceCovered", 12750f, 2 + FPM.levelTen, "distanceUnhurt", 2);
		missionDistance3.SetLock(new string[]
		{
			"ChestLvl3"
		}).ResetOnStartGameplay().SetFailTrigger("hurt", true).SetType("distance").SetFailTrigger("startRift", true).SetPicture("icon_missions_distance");
		// SetCustomTrigger routes setRiftDistance to OnSetRiftDistance, which replaces this
		// mission's goal with a value computed from FPI.inst.totalDistance. After that event, the
		// goal follows the total distance instead of staying fixed.
		Mission2 missionDistance4 = new Mission2("distanceUnhurt4", "distanceCovered", 11000f, 4 + FPM.levelTen, "distanceUnhurt", 2);
		missionDistance4.SetLock(new string[]
		{
			"ChestLvl3"
		}).ResetOnStartGameplay().SetResetTrigger("hurt").SetType("distance").SetPicture("icon_missions_distance").SetCustomTrigger("setRiftDistance", OnSetRiftDistance);
		// The speedLimit missions use SetType onUpdate and have launch and endRun as their
		// activate and deactivate triggers; their int arguments are 0, then 11 to 15.
		Mission2 missionSpeedLimit = new Mission2("speedLimit0", "timeOverSpeed", 30f, 0, "speedLimit", 2);
		missionSpeedLimit.SetType("onUpdate").SetActivateDeactivateTrigger("launch", "endRun", true, false).SetLock(new string[]
		{
			"newGamePlus",
			"ChestLvl2"
		}).SetPicture("icon_missions_speedometer");
		Mission2 missionSpeedLimit2 = new Mission2("speedLimit1", "timeUnderSpeed", 10f, 1 + FPM.levelTen, "speedLimit", 3);
		missionSpeedLimit2.SetLock(new string[]
		{
			"ChestLvl3"
		}).ResetOnStartGameplay().SetResetTrigger("overSpeed").SetType("onUpdate").SetActivateDeactivateTrigger("launch", "endRun", true, false).SetPicture("icon_missions_speedometer");
		Mission2 missionSpeedLimit3 = new Mission2("speedLimit2", "timeOverSpeed", 30f, 2 + FPM.levelTen, "speedLimit", 1);
		missionSpeedLimit3.SetLock(new string[]
		{
			"ChestLvl3"
		}).ResetOnStartGameplay().SetResetTrigger("underMaxSpeed").SetType("onUpdate").SetActivateDeactivateTrigger("launch", "endRun", true, false).SetPicture("icon_missions_speedometer");
		Mission2 missionSpeedLimit6 = new Mission2("speedLimit3", "timeOverSpeed", 240f, 3 + FPM.levelTen, "speedLimit", 2);
		missionSpeedLimit6.SetLock(new string[]
		{
			"ChestLvl3"
		}).SetType("onUpdate").SetActivateDeactivateTrigger("launch", "endRun", true, false).SetPicture("icon_missions_speedometer");
		Mission2 missionSpeedLimit4 = new Mission2("speedLimit4", "timeUnderSpeed", 30f, 4 + FPM.levelTen, "speedLimit", 2);
		missionSpeedLimit4.SetLock(new string[]
		{
			"ChestLvl3"
		}).ResetOnStartGameplay().SetResetTrigger("overSpeed").SetType("onUpdate").SetActivateDeactivateTrigger("launch", "endRun", true, false).SetPicture("icon_missions_speedometer");
		// speedLimit5 counts curSpd with type curSpd and SetKeepMax(false), passing 800 as its
		// float.
		Mission2 missionSpeedLimit5 = new Mission2("speedLimit5", "curSpd", 800f, 5 + FPM.levelTen, "speedLimit", 2);
		missionSpeedLimit5.SetLock(new string[]
		{
			"ChestLvl3"
		}).SetType("curSpd").SetKeepMax(false).ResetOnStartGameplay().SetActivateDeactivateTrigger("launch", "endRun", true, false).SetPicture("icon_missions_speedometer");
		// hunnyPotter0 counts ground and flying gummy kills between inHunnyPotter and
		// outHunnyPotter, and is locked by both newGamePlus and ChestLvl3.
		Mission2 missionHunnyPotter = new Mission2("hunnyPotter0", "groundGummyKilled", 50f, 0, "hunnyPotter", 3);
		missionHunnyPotter.AddProgressTrigger("flyingGummyKilled").SetActivateDeactivateTrigger("inHunnyPotter", "outHunnyPotter", true, false).SetLock(new string[]
		{
			"newGamePlus",
			"ChestLvl3"
		}).SetPicture("icon_missions_hunnyPotter");
		Mission2 missionHunnyPotter2 = new Mission2("hunnyPotter1", "inHunnyPotter", 2f, 1 + FPM.levelTen, "hunnyPotter", 2);
		missionHunnyPotter2.SetLock(new string[]
		{
			"ChestLvl3"
		}).SetPicture("icon_missions_hunnyPotter");
		Mission2 missionHunnyPotter3 = new Mission2("hunnyPotter2", "policeKilled", 25f, 2 + FPM.levelTen, "hunnyPotter", 4);
		missionHunnyPotter3.SetLock(new string[]
		{
			"ChestLvl3"
		}).SetActivateDeactivateTrigger("inHunnyPotter", "outHunnyPotter", true, false).SetPicture("icon_missions_hunnyPotter");
		Mission2 missionHunnyPotter4 = new Mission2("hunnyPotter3", "gummyVictimKilled", 5f, 3 + FPM.levelTen, "hunnyPotter", 3);
		missionHunnyPotter4.SetLock(new string[]
		{
			"ChestLvl3"
		}).SetActivateDeactivateTrigger("explodePotter", "explodePotterFinish", true, false).SetPicture("icon_missions_hunnyPotter");
		Mission2 missionHunnyPotter5 = new Mission2("hunnyPotter4", "inHunnyPotter", 4f, 4 + FPM.levelTen, "hunnyPotter", 2);
		missionHunnyPotter5.SetLock(new string[]
		{
			"ChestLvl3"
		}).SetPicture("icon_missions_hunnyPotter");
		Mission2 missionRobber = new Mission2("robber0", "robbearGroundKilled", 12f, 0, "robber", 2);
		missionRobber.AddProgressTrigger("robbearFlyingKilled").SetLock(new string[]
		{
			"newGamePlus"
		}).SetPicture("icon_missions_robbear");
		Mission2 missionRobber2 = new Mission2("robber1", "robbearGroundKilled", 4f, 1 + FPM.levelTen, "robber");
		missionRobber2.SetLock(new string[]
		{
			"ChestLvl3"
		}).AddProgressTrigger("robbearFlyingKilled").ResetOnStartGameplay().SetPicture("icon_missions_robbear");
		// MultipleGoalsMission2 sets a target per event: 2 for the constructor's
		// robbearGroundKilled and 1 for robbearFlyingKilled through SetGoal.
		MultipleGoalsMission2 missionRobber3 = new MultipleGoalsMission2("robber2", "robbearGroundKilled", 2f, 2 + FPM.levelTen, "robber");
		missionRobber3.SetGoal("robbearFlyingKilled", 1f).SetLock(new string[]
		{
			"ChestLvl3"
		}).ResetOnStartGameplay().SetPicture("icon_missions_robbear");
		Mission2 missionRobber4 = new Mission2("robber3", "robbearFlyingKilled", 4f, 3 + FPM.levelTen, "robber");
		missionRobber4.SetLock(new string[]
		{
			"ChestLvl3"
		}).SetPicture("icon_missions_robbear");
		Mission2 missionRobber5 = new Mission2("robber4", "robbearGroundKilled", 5f, 4 + FPM.levelTen, "robber");
		missionRobber5.SetLock(new string[]
		{
			"ChestLvl3"
		}).AddProgressTrigger("robbearFlyingKilled").SetActivateDeactivateTrigger("startSpecial", "specialFinished", true, false).SetPicture("icon_missions_robbear");
		Mission2 missionJellyRoger = new Mission2("jellyRoger0", "jellyRogerKilled", 7f, 0, "jellyRoger");
		missionJellyRoger.AddProgressTrigger("jellyRogerFlyingKilled").SetLock(new string[]
		{
			"newGamePlus"
		}).SetPicture("icon_missions_jellyRoger");
		Mission2 missionJellyRoger2 = new Mission2("jellyRoger1", "jellyRogerFlyingKilled", 6f, 1 + FPM.levelTen, "jellyRoger");
		missionJellyRoger2.SetLock(new string[]
		{
			"ChestLvl3"
		}).SetPicture("icon_missions_jellyRoger");
		Mission2 missionJellyRoger3 = new Mission2("jellyRoger2", "jellyRogerKilled", 4f, 2 + FPM.levelTen, "jellyRoger");
		missionJellyRoger3.SetLock(new string[]
		{
			"ChestLvl3"
		}).ResetOnStartGameplay().AddProgressTrigger("jellyRogerFlyingKilled").SetPicture("icon_missions_jellyRoger");
		Mission2 missionJellyRoger4 = new Mission2("jellyRoger3", "jellyRogerKilled", 10f, 3 + FPM.levelTen, "jellyRoger", 2);
		missionJellyRoger4.SetLock(new string[]
		{
			"ChestLvl3"
		}).AddProgressTrigger("jellyRogerFlyingKilled").SetPicture("icon_missions_jellyRoger");
		// jellyRoger4 passes true as the last flag of SetActivateDeactivateTrigger; every other
		// SetActivateDeactivateTrigger call in this method passes false.
		Mission2 missionJellyRoger5 = new Mission2("jellyRoger4", "touchAnySpecial", 1f, 4 + FPM.levelTen, "jellyRoger", 2);
		missionJellyRoger5.SetLock(new string[]
		{
			"ChestLvl3"
		}).ResetOnStartGameplay().SetActivateDeactivateTrigger("jellyRogerKilled", "bounce", true, true).SetPicture("icon_missions_jellyRoger");
		// The teddyFlare missions that count touchAnySpecial use stompOffTeddyFlare and bounce as
		// their activate and deactivate triggers.
		Mission2 missionTeddyFlare = new Mission2("teddyFlare0", "touchAnySpecial", 1f, 0, "teddyFlare", 2);
		missionTeddyFlare.SetActivateDeactivateTrigger("stompOffTeddyFlare", "bounce", true, false).SetLock(new string[]
		{
			"newGamePlus"
		}).SetPicture("icon_missions_teddyFlare");
		Mission2 missionTeddyFlare2 = new Mission2("teddyFlare1", "touchAnySpecial", 2f, 1 + FPM.levelTen, "teddyFlare", 2);
		missionTeddyFlare2.SetLock(new string[]
		{
			"ChestLvl3"
		}).SetActivateDeactivateTrigger("stompOffTeddyFlare", "bounce", true, false).SetPicture("icon_missions_teddyFlare");
		Mission2 missionTeddyFlare3 = new Mission2("teddyFlare2", "inFlare", 3f, 2 + FPM.levelTen, "teddyFlare", 2);
		missionTeddyFlare3.SetLock(new string[]
		{
			"ChestLvl3"
		}).ResetOnStartGameplay().SetPicture("icon_missions_teddyFlare");
		Mission2 missionTeddyFlare4 = new Mission2("teddyFlare3", "touchAnySpecial", 2f, 3 + FPM.levelTen, "teddyFlare", 3);
		missionTeddyFlare4.SetLock(new string[]
		{
			"ChestLvl3"
		}).ResetOnStartGameplay().SetActivateDeactivateTrigger("stompOffTeddyFlare", "bounce", true, false).SetPicture("icon_missions_teddyFlare");
		Mission2 missionTeddyFlare5 = new Mission2("teddyFlare4", "inFlare", 8f, 4 + FPM.levelTen, "teddyFlare");
		missionTeddyFlare5.SetLock(new string[]
		{
			"ChestLvl3"
		}).SetPicture("icon_missions_teddyFlare");
		Mission2 missionWannabear = new Mission2("wannabear0", "wannabearKilled", 10f, 0, "wannabear");
		missionWannabear.SetLock(new string[]
		{
			"newGamePlus",
			"ChestLvl1"
		}).SetPicture("icon_missions_wannabear");
		Mission2 missionWannabear2 = new Mission2("wannabear1", "wannabearKilled", 6f, 1 + FPM.levelTen, "wannabear");
		missionWannabear2.ResetOnStartGameplay().SetLock(new string[]
		{
			"ChestLvl3"
		}).SetPicture("icon_missions_wannabear");
		Mission2 missionWannabear3 = new Mission2("wannabear2", "wannabearKilled", 20f, 2 + FPM.levelTen, "wannabear");
		missionWannabear3.SetLock(new string[]
		{
			"ChestLvl3"
		}).SetPicture("icon_missions_wannabear");
		Mission2 missionWannabear4 = new Mission2("wannabear3", "wannabearKilled", 10f, 3 + FPM.levelTen, "wannabear");
		missionWannabear4.SetLock(new string[]
		{
			"ChestLvl3"
		}).ResetOnStartGameplay().SetPicture("icon_missions_wannabear");
		Mission2 missionWannabear5 = new Mission2("wannabear4", "wannabearKilled", 30f, 4 + FPM.levelTen, "wannabear");
		missionWannabear5.SetLock(new string[]
		{
			"ChestLvl3"
		}).SetPicture("icon_missions_wannabear");
		Mission2 missionWannabear6 = new Mission2("wannabear5", "wannabearKilled", 5f, 5 + FPM.levelTen, "wannabear", 2);
		missionWannabear6.SetLock(new string[]
		{
			"ChestLvl3"
		}).ResetOnStartGameplay().SetResetTrigger("wannabearMissed").SetPicture("icon_missions_wannabear");
		Mission2 missionPacific = new Mission2("puncheusPilot0", "groundGummyKilled", 30f, 0, "puncheusPilot", 2);
		missionPacific.AddProgressTrigger("flyingGummyKilled").SetActivateDeactivateTrigger("inPuncheus", "outPuncheus", true, false).SetLock(new string[]
		{
			"newGamePlus"
		}).SetPicture("icon_missions_puncheusPilot");
		Mission2 missionPacific2 = new Mission2("puncheusPilot1", "inPuncheus", 2f, 1 + FPM.levelTen, "puncheusPilot", 2);
		missionPacific2.ResetOnStartGameplay().SetLock(new string[]
		{
			"ChestLvl3"
		}).SetPicture("icon_missions_puncheusPilot");
		Mission2 missionPacific22 = new Mission2("puncheusPilot2", "puncheusPilotHitHigh", 3f, 2 + FPM.levelTen, "puncheusPilot", 3);
		missionPacific22.SetLock(new string[]
		{
			"ChestLvl3"
		}).SetPicture("icon_missions_puncheusPilot");
		Mission2 missionPacific32 = new Mission2("puncheusPilot3", "puncheusPilotSuccess", 3f, 3 + FPM.levelTen, "puncheusPilot");
		missionPacific32.SetLock(new string[]
		{
			"ChestLvl3"
		}).SetPicture("icon_missions_puncheusPilot");
		Mission2 missionPacific42 = new Mission2("puncheusPilot4", "puncheusPilotHit", 4f, 4 + FPM.levelTen, "puncheusPilot");
		// puncheusPilot4 resets on both inPuncheus and endRun, each registered through its own
		// SetResetTrigger call.
		missionPacific42.SetLock(new string[]
		{
			"ChestLvl3"
		}).SetResetTrigger("inPuncheus").SetResetTrigger("endRun").SetPicture("icon_missions_puncheusPilot");
		Mission2 missionJelEBoom = new Mission2("jelEBoom0", "jelEBoomSuccess", 3f, 0, "jelEBoom", 2);
		missionJelEBoom.SetLock(new string[]
		{
			"newGamePlus",
			"ChestLvl1"
		}).SetPicture("icon_missions_jelEBoom");
		Mission2 missionJelEBoom2 = new Mission2("jelEBoom1", "jelEBoomSmash", 5f, 1 + FPM.levelTen, "jelEBoom", 2);
		missionJelEBoom2.SetLock(new string[]
		{
			"ChestLvl3"
		}).SetPicture("icon_missions_jelEBoom");
		Mission2 missionJelEBoom3 = new Mission2("jelEBoom2", "inJelEBoom", 2f, 2 + FPM.levelTen, "jelEBoom", 2);
		missionJelEBoom3.SetLock(new string[]
		{
			"ChestLvl3"
		}).ResetOnStartGameplay().SetPicture("icon_missions_jelEBoom");
		// jelEBoom3 has barrelShoot and touchBarrel as activate and deactivate triggers, plus
		// outJelEBoom as a second deactivate trigger.
		Mission2 missionJelEBoom4 = new Mission2("jelEBoom3", "flyingGummyKilled", 2f, 3 + FPM.levelTen, "jelEBoom", 4);
		missionJelEBoom4.SetLock(new string[]
		{
			"ChestLvl3"
		}).SetActivateDeactivateTrigger("barrelShoot", "touchBarrel", true, false).SetDeactivateTrigger("outJelEBoom", false).SetPicture("icon_missions_jelEBoom");
		Mission2 missionJelEBoom5 = new Mission2("jelEBoom4", "gummyVictimKilled", 1f, 4 + FPM.levelTen, "jelEBoom", 2);
		missionJelEBoom5.SetLock(new string[]
		{
			"ChestLvl3"
		}).SetActivateDeactivateTrigger("barrelShoot", "touchBarrel", true, false).SetPicture("icon_missions_jelEBoom");
		Mission2 missionGumdalf = new Mission2("gumdalf0", "flyingGummyKilled", 8f, 0, "gumdalf", 4);
		missionGumdalf.SetActivateDeactivateTrigger("inGumdalf", "outGumdalf", true, false).SetLock(new string[]
		{
			"newGamePlus",
			"ChestLvl2"
		}).SetPicture("icon_missions_gumdalf");
		Mission2 missionGumdalf2 = new Mission2("gumdalf1", "gumdalfSuccess", 3f, 1 + FPM.levelTen, "gumdalf");
		missionGumdalf2.SetLock(new string[]
		{
			"ChestLvl3"
		}).SetPicture("icon_missions_gumdalf");
		Mission2 missionGumdalf3 = new Mission2("gumdalf2", "flyingGummyKilled", 10f, 2 + FPM.levelTen, "gumdalf", 2);
		missionGumdalf3.SetLock(new string[]
		{
			"ChestLvl3"
		}).SetActivateDeactivateTrigger("inGumdalf", "outGumdalf", true, false).SetPicture("icon_missions_gumdalf");
		Mission2 missionGumdalf4 = new Mission2("gumdalf3", "inGumdalf", 2f, 3 + FPM.levelTen, "gumdalf", 2);
		missionGumdalf4.SetLock(new string[]
		{
			"ChestLvl3"
		}).ResetOnStartGameplay().SetPicture("icon_missions_gumdalf");
		Mission2 missionGumdalf5 = new Mission2("gumdalf4", "flyingGummyKilled", 4f, 4 + FPM.levelTen, "gumdalf", 3);
		missionGumdalf5.SetLock(new string[]
		{
			"ChestLvl3"
		}).ResetOnStartGameplay().SetActivateDeactivateTrigger("inGumdalf", "outGumdalf", true, false).SetResetTrigger("inGumdalf").SetPicture("icon_missions_gumdalf");
		Mission2 missionGumdalf52 = new Mission2("gumdalf4_1", "touchAnySpecial", 1f, 4 + FPM.levelTen, "gumdalf", 3);
		missionGumdalf52.SetLock(new string[]
		{
			"ChestLvl3"
		}).SetActivateDeactivateTrigger("inGumdalf", "outGumdalf", true, false).SetPicture("icon_missions_gumdalf");
		// pricklyPair0 sets a target of 1 for pricklyPairSuccess and 1 for PricklyCashCaught, and
		// outPricklyPair resets it.
		MultipleGoalsMission2 missionPricklyPair = new MultipleGoalsMission2("pricklyPair0", "pricklyPairSuccess", 1f, 0, "pricklyPair");
		missionPricklyPair.SetGoal("PricklyCashCaught", 1f).SetResetTrigger("outPricklyPair").SetLock(new string[]
		{
			"newGamePlus",
			"ChestLvl3"
		}).SetPicture("icon_missions_pricklyPair");
		Mission2 missionPricklyPair2 = new Mission2("pricklyPair1", "policePassed", 20f, 1 + FPM.levelTen, "pricklyPair", 2);
		missionPricklyPair2.SetLock(new string[]
		{
			"ChestLvl3"
		}).SetActivateDeactivateTrigger("inPricklyPair2", "outPricklyPair0", true, false).SetDeactivateTrigger("outPricklyPair", true).SetPicture("icon_missions_pricklyPair");
		Mission2 missionPricklyPair3 = new Mission2("pricklyPair2", "inPricklyPair", 3f, 2 + FPM.levelTen, "pricklyPair", 2);
		missionPricklyPair3.SetLock(new string[]
		{
			"ChestLvl3"
		}).ResetOnStartGameplay().SetPicture("icon_missions_pricklyPair");
		Mission2 missionPricklyPair4 = new Mission2("pricklyPair3", "flyingGummyKilled", 7f, 3 + FPM.levelTen, "pricklyPair");
		missionPricklyPair4.SetLock(new string[]
		{
			"ChestLvl3"
		}).SetActivateDeactivateTrigger("inPricklyPair", "outPricklyPair", true, false).SetPicture("icon_missions_pricklyPair");
		Mission2 missionPricklyPair5 = new Mission2("pricklyPair4", "pricklyPairSuccess", 5f, 4 + FPM.levelTen, "pricklyPair", 2);
		missionPricklyPair5.SetLock(new string[]
		{
			"ChestLvl3"
		}).SetResetTrigger("PricklyNotCaught").SetResetTrigger("PricklyNotCaught2").SetPicture("icon_missions_pricklyPair");
		// pricklyPair4_1 also hooks pricklyPairSuccess to CheckIfSucceedPrickly6, which calls
		// Achieved as soon as progress reaches goal. SetVerification installs IncrementNoSucceed,
		// which returns false on every call.
		Mission2 missionPricklyPair52 = new Mission2("pricklyPair4_1", "policePassed", 3f, 4 + FPM.levelTen, "pricklyPair", 2);
		missionPricklyPair52.SetLock(new string[]
		{
			"ChestLvl3"
		}).SetActivateDeactivateTrigger("inPricklyPair2", "outPricklyPair0", true, false).SetResetTrigger("outPricklyPair").SetCustomTrigger("pricklyPairSuccess", CheckIfSucceedPrickly6).SetVerification(IncrementNoSucceed).SetPicture("icon_missions_pricklyPair");
		Mission2 missionWormageddon = new Mission2("wormageddon0", "molegummyKilled", 25f, 0, "wormageddon", 2);
		missionWormageddon.ResetOnStartGameplay().SetActivateDeactivateTrigger("inWormageddon", "outWormageddon", true, false).SetLock(new string[]
		{
			"newGamePlus",
			"ChestLvl3"
		}).SetPicture("icon_missions_wormaggedon");
		Mission2 missionWormageddon2 = new Mission2("wormageddon1", "wormageddonSuccess", 3f, 1 + FPM.levelTen, "wormageddon");
		missionWormageddon2.SetLock(new string[]
		{
			"ChestLvl3"
		}).SetPicture("icon_missions_wormaggedon");
		Mission2 missionWormageddon3 = new Mission2("wormageddon2", "touchAnySpecial", 6f, 2 + FPM.levelTen, "wormageddon", 3);
		missionWormageddon3.SetLock(new string[]
		{
			"ChestLvl3"
		}).SetActivateDeactivateTrigger("inWormageddon", "outWormageddon", true, false).SetPicture("icon_missions_wormaggedon");
		Mission2 missionWormageddon4 = new Mission2("wormageddon3", "inCotonCandy", 3f, 3 + FPM.levelTen, "wormageddon", 3);
		missionWormageddon4.SetLock(new string[]
		{
			"ChestLvl3"
		}).SetActivateDeactivateTrigger("diamondBlast", "goDown", true, false).SetPicture("icon_missions_wormaggedon");
		Mission2 missionWormageddon5 = new Mission2("wormageddon4", "molegummyKilled", 50f, 4 + FPM.levelTen, "wormageddon");
		missionWormageddon5.SetLock(new string[]
		{
			"ChestLvl3"
		}).ResetOnStartGameplay().SetActivateDeactivateTrigger("inWormageddon", "outWormageddon", true, false).SetPicture("icon_missions_wormaggedon");
		Mission2 missionCops = new Mission2("cop0", "policeKilled", 7f, 0, "cop", 2);
		missionCops.ResetOnStartGameplay().SetLock(new string[]
		{
			"newGamePlus",
			"ChestLvl2"
		}).SetPicture("icon_missions_cops");
		Mission2 missionCops2 = new Mission2("cop1", "policeKilled", 20f, 1 + FPM.levelTen, "cop");
		missionCops2.SetLock(new string[]
		{
			"ChestLvl3"
		}).SetActivateDeactivateTrigger("startSpecial", "specialFinished", true, false).SetPicture("icon_missions_cops");
		Mission2 missionCops3 = new Mission2("cop2", "policeKilled", 3f, 2 + FPM.levelTen, "cop");
		missionCops3.SetLock(new string[]
		{
			"ChestLvl3"
		}).ResetOnStartGameplay().SetActivateDeactivateTrigger("startStomp", "stompFinished", true, false).SetResetTrigger("startStomp").SetPicture("icon_missions_cops");
		Mission2 missionCops4 = new Mission2("cop3", "policeKilled", 50f, 3 + FPM.levelTen, "cop");
		missionCops4.SetLock(new string[]
		{
			"ChestLvl3"
		}).SetPicture("icon_missions_cops");
		Mission2 missionCops5 = new Mission2("cop4", "policeKilled", 25f, 4 + FPM.levelTen, "cop", 2);
		missionCops5.SetLock(new string[]
		{
			"ChestLvl3"
		}).ResetOnStartGameplay().SetPicture("icon_missions_cops");
		// perfectLaunch0 resets on failPerfectLaunch. perfectLaunch1 and perfectLaunch2 below use
		// SetFailTrigger with touchOpponent and a rift event instead.
		Mission2 missionLaunch = new Mission2("perfectLaunch0", "perfectLaunch", 2f, 0, "perfectLaunch");
		missionLaunch.SetResetTrigger("failPerfectLaunch").SetLock(new string[]
		{
			"newGamePlus"
		}).SetPicture("icon_missions_launch").SetPicture("icon_missions_launch");
		Mission2 missionLaunch2 = new Mission2("perfectLaunch1", "reachStoryEnd", 1f, 1 + FPM.levelTen, "perfectLaunch");
		missionLaunch2.SetLock(new string[]
		{
			"ChestLvl3"
		}).SetFailTrigger("touchOpponent", true).SetFailTrigger("InRift", true).SetPicture("icon_missions_launch").SetPicture("icon_missions_launch");
		Mission2 missionLaunch3 = new Mission2("perfectLaunch1_1", "perfectLaunch", 4f, 1 + FPM.levelTen, "perfectLaunch", 2);
		missionLaunch3.SetLock(new string[]
		{
			"ChestLvl3"
		}).SetResetTrigger("failPerfectLaunch").SetPicture("icon_missions_launch").SetPicture("icon_missions_launch");
		Mission2 missionLaunch4 = new Mission2("perfectLaunch2", "doorBusted", 1f, 2 + FPM.levelTen, "perfectLaunch", 3);
		missionLaunch4.SetLock(new string[]
		{
			"ChestLvl3"
		}).SetFailTrigger("touchOpponent", true).SetFailTrigger("notInRift", true).SetPicture("icon_missions_launch").SetPicture("icon_missions_launch");
		Mission2 missionLaunch5 = new Mission2("perfectLaunch3", "perfectLaunch", 5f, 3 + FPM.levelTen, "perfectLaunch", 2);
		missionLaunch5.SetLock(new string[]
		{
			"ChestLvl3"
		}).SetResetTrigger("failPerfectLaunch").SetPicture("icon_missions_launch").SetPicture("icon_missions_launch");
		// rocketSlam0 registers startStomp both as its activate trigger and as a reset trigger,
		// and jellyRogerKilled as an extra deactivate trigger; Mission2 decides how these combine.
		Mission2 missionRocketSlam = new Mission2("rocketSlam0", "groundGummyKilled", 7f, 0, "rocketSlam");
		missionRocketSlam.AddProgressTrigger("flyingGummyKilled").ResetOnStartGameplay().SetActivateDeactivateTrigger("startStomp", "stompFinished", true, false).SetDeactivateTrigger("jellyRogerKilled", false).SetResetTrigger("startStomp").SetLock(new string[]
		{
			"newGamePlus"
		}).SetPicture("icon_missions_rocketSlam").SetPicture("icon_missions_rocketSlam");
		Mission2 missionRocketSlam2 = new Mission2("rocketSlam1", "rocketSlamRefill", 18f, 1 + FPM.levelTen, "rocketSlam", 2);
		missionRocketSlam2.SetLock(new string[]
		{
			"ChestLvl3"
		}).ResetOnStartGameplay().SetPicture("icon_missions_rocketSlam");
		Mission2 missionRocketSlam3 = new Mission2("rocketSlam2", "rocketSlamRefill", 75f, 2 + FPM.levelTen, "rocketSlam", 2);
		missionRocketSlam3.SetLock(new string[]
		{
			"ChestLvl3"
		}).SetPicture("icon_missions_rocketSlam");
		Mission2 missionRocketSlam4 = new Mission2("rocketSlam3", "rocketSlamRefill", 20f, 3 + FPM.levelTen, "rocketSlam", 2);
		missionRocketSlam4.SetLock(new string[]
		{
			"ChestLvl3"
		}).SetActivateDeactivateTrigger("inCotonCandy", "outCotonCandy", true, false).SetPicture("icon_missions_rocketSlam");
		Mission2 missionRocketSlam5 = new Mission2("rocketSlam4", "rocketSlamRefill", 25f, 4 + FPM.levelTen, "rocketSlam");
		missionRocketSlam5.SetLock(new string[]
		{
			"ChestLvl3"
		}).SetActivateDeactivateTrigger("startSpecial", "specialFinished", true, false).SetPicture("icon_missions_rocketSlam");
		Mission2 missionSweetImpact = new Mission2("sweetImpact0", "inCotonCandy", 1f, 0, "sweetImpact", 2);
		missionSweetImpact.SetLock(new string[]
		{
			"newGamePlus",
			"ChestLvl3"
		}).SetPicture("icon_missions_cotonCandy");
		Mission2 missionSweetImpact2 = new Mission2("sweetImpact1", "inCotonCandy", 2f, 1 + FPM.levelTen, "sweetImpact", 2);
		missionSweetImpact2.SetLock(new string[]
		{
			"ChestLvl3"
		}).ResetOnStartGameplay().SetPicture("icon_missions_cotonCandy");
		Mission2 missionSweetImpact3 = new Mission2("sweetImpact2", "gummyKilledBySweetImpact", 75f, 2 + FPM.levelTen, "sweetImpact", 2);
		missionSweetImpact3.SetLock(new string[]
		{
			"ChestLvl3"
		}).SetPicture("icon_missions_cotonCandy");
		Mission2 missionSweetImpact4 = new Mission2("sweetImpact3", "inCotonCandy", 4f, 3 + FPM.levelTen, "sweetImpact", 2);
		missionSweetImpact4.SetLock(new string[]
		{
			"ChestLvl3"
		}).ResetOnStartGameplay().SetPicture("icon_missions_cotonCandy");
		Mission2 missionSweetImpact5 = new Mission2("sweetImpact4", "inCotonCandy", 1f, 4 + FPM.levelTen, "sweetImpact", 2);
		// SetActivateDeactivateUpdate takes IsLowSpeed, which is true only while a MainChar exists
		// and GameHelper's generalSpeed is below 50.5.
		missionSweetImpact5.SetLock(new string[]
		{
			"ChestLvl3"
		}).SetActivateDeactivateUpdate(IsLowSpeed).SetPicture("icon_missions_cotonCandy");
		Mission2 missionSweetImpact6 = new Mission2("sweetImpact5", "inCotonCandy", 1f, 5 + FPM.levelTen, "sweetImpact", 3);
		missionSweetImpact6.SetLock(new string[]
		{
			"ChestLvl3"
		}).SetActivateDeactivateTrigger("doorBusted", "doorOver", true, false).SetPicture("icon_missions_cotonCandy");
		Mission2 missionBurrito = new Mission2("burritoBison1", "groundGummyKilled", 30f, 2 + FPM.levelTen, "mainchars");
		missionBurrito.SetLock(new string[]
		{
			"ChestLvl3"
		}).AddProgressTrigger("flyingGummyKilled").SetActivateDeactivateTrigger("freeFallStomp", "stompFinished", true, false).SetPicture("icon_missions_burritoBison");
		Mission2 missionPrince = new Mission2("PineAppleSpank1", "touchAnySpecial", 15f, 3 + FPM.levelTen, "mainchars");
		missionPrince.SetLock(new string[]
		{
			"ChestLvl3"
		}).SetActivateDeactivateTrigger("beginHook", "endHook", true, false).SetPicture("icon_missions_pineappleSpank");
		// elPollo1's own event, groundGummyKilledWhileFlying, is fed by CompileKill: while the
		// mission is active, ground kills collect in gummiesKilled and are reported as one
		// increment.
		Mission2 missionPollo = new Mission2("elPollo1", "groundGummyKilledWhileFlying", 35f, 4 + FPM.levelTen, "mainchars", 4);
		// The chain result is stored so the custom triggers can be attached through it.
		// flyingPollo is registered as the activate trigger.
		Mission2 missionPollo2 = missionPollo.SetLock(new string[]
		{
			"ChestLvl3"
		}).SetActivateTrigger("flyingPollo", true, false);
		// The handlers run like this for each flight: flyingPollo zeroes the count, each
		// groundGummyKilled adds one, and notFlyingPollo reports the total and deactivates. For
		// example, three kills followed by notFlyingPollo while still in pollo form add 3 at once.
		missionPollo2.SetCustomTrigger("flyingPollo", BeginFlying).SetCustomTrigger("groundGummyKilled", AddKill).SetDeactivateTrigger("notFlyingPollo2", true).SetCustomTrigger("notFlyingPollo", CompileKill).SetCustomTrigger("touchGround", delegate (Mission2 poll)
		{
			// Landing drops the pending kills. The next notFlyingPollo then finds zero, returns
			// early, and leaves the mission active.
			FPM.gummiesKilled = 0;
		}).SetType("aftermath").SetPicture("icon_missions_elPollo");
		// playWithNose1 counts runCompleted. PlayWithNose, hooked to endRun, also adds progress
		// itself from the fourth endRun onward.
		Mission2 missionNose = new Mission2("playWithNose1", "runCompleted", 1f, 2 + FPM.levelTen, "playWithNose", 2);
		missionNose.SetLock(new string[]
		{
			"ChestLvl3"
		}).SetCustomTrigger("endRun", PlayWithNose).SetPicture("icon_missions_nose");
		// airMaster1 is a TimedMission2 on the time event with 12 for both floats. Ground kills,
		// getting hurt, touching the ground and going below ground all reset it.
		TimedMission2 missionAir = new TimedMission2("airMaster1", "time", "launch", 12f, 12f, 1 + FPM.levelTen, "airMaster", 4);
		missionAir.SetLock(new string[]
		{
			"ChestLvl3"
		}).ResetOnStartGameplay().SetResetTrigger("groundGummyKilled").SetResetTrigger("hurt").SetResetTrigger("touchGround").SetResetTrigger("belowGround").SetDeactivateTrigger("endRun", false).SetPicture("icon_missions_airMaster");
		Mission2 missionAir2 = new Mission2("airMaster2", "flyingGummyKilled", 10f, 2 + FPM.levelTen, "airMaster", 3);
		missionAir2.SetLock(new string[]
		{
			"ChestLvl3"
		}).SetResetTrigger("groundGummyKilled").SetResetTrigger("hurt").SetResetTrigger("touchGround").SetResetTrigger("belowGround").SetPicture("icon_missions_airMaster");
		TimedMission2 missionAir3 = new TimedMission2("airMaster3", "time", "launch", 15f, 15f, 3 + FPM.levelTen, "airMaster", 3);
		missionAir3.SetLock(new string[]
		{
			"ChestLvl3"
		}).ResetOnStartGameplay().SetResetTrigger("groundGummyKilled").SetResetTrigger("hurt").SetResetTrigger("touchGround").SetResetTrigger("belowGround").SetDeactivateTrigger("endRun", false).SetPicture("icon_missions_airMaster");
		Mission2 missionAir4 = new Mission2("airMaster4", "flyingGummyKilled", 15f, 4 + FPM.levelTen, "airMaster", 3);
		missionAir4.SetLock(new string[]
		{
			"ChestLvl3"
		}).SetResetTrigger("groundGummyKilled").SetResetTrigger("hurt").SetResetTrigger("touchGround").SetResetTrigger("belowGround").SetPicture("icon_missions_airMaster");
		// The specialGummies missions count inSpecialBegin and have inSpecial and
		// noMoreSpecialExtended as activate and deactivate triggers; specialGummies4 also resets
		// on noMoreSpecial.
		Mission2 missionSpecialGummiesBasic = new Mission2("specialGummies1", "inSpecialBegin", 2f, 1 + FPM.levelTen, "specialGummies");
		missionSpecialGummiesBasic.SetLock(new string[]
		{
			"ChestLvl3"
		}).SetActivateDeactivateTrigger("inSpecial", "noMoreSpecialExtended", true, false).SetPicture("icon_missions_transfertTo");
		Mission2 missionSpecialGummiesBasic2 = new Mission2("specialGummies2", "inSpecialBegin", 2f, 2 + FPM.levelTen, "specialGummies", 2);
		missionSpecialGummiesBasic2.SetLock(new string[]
		{
			"ChestLvl3"
		}).SetActivateDeactivateTrigger("inSpecial", "noMoreSpecialExtended", true, false).ResetOnStartGameplay().SetPicture("icon_missions_transfertTo");
		Mission2 missionSpecialGummiesBasic3 = new Mission2("specialGummies4", "inSpecialBegin", 2f, 4 + FPM.levelTen, "specialGummies", 5);
		missionSpecialGummiesBasic3.SetLock(new string[]
		{
			"ChestLvl3"
		}).SetActivateDeactivateTrigger("inSpecial", "noMoreSpecialExtended", true, false).SetResetTrigger("noMoreSpecial").ResetOnStartGameplay().SetPicture("icon_missions_transfertTo");

		// Routes achievement updates from MissionMaster2 into the delayed report queue built by
		// OnAchievement2.
		MissionMaster2.UpdateAchievementCallback = OnAchievement2;
		// SubmitAllAchievements is requested only if a platform user is already signed in;
		// otherwise nothing is sent at this point.
		if (Social.Active.localUser.authenticated)
		{
			MissionMaster2.SubmitAllAchievements();
		}
		// Runs after every mission above has been created.
		FPI.inst.OnSaveRefresh();
	}

	/// <summary>
	/// Custom trigger for distanceUnhurt4. For example, a totalDistance of 15000 gives (15000 −
	/// 12000) × 0.01 = 30; exactly 12000 gives 0, and anything lower gives a negative goal.
	/// </summary>
	private static void OnSetRiftDistance(Mission2 mission)
	{
		mission.goal = (FPI.inst.totalDistance - 12000f) * 0.01f;
	}

	/// <summary>
	/// Verification for pricklyPair4_1. It ignores both the mission and the reached flag and
	/// returns false on every call.
	/// </summary>
	private static bool IncrementNoSucceed(Mission2 mission, bool reached)
	{
		return false;
	}

	/// <summary>
	/// Custom trigger for pricklyPair4_1 on pricklyPairSuccess. When progress has reached goal, for
	/// example 3 of 3, it calls Achieved directly; below goal it does nothing.
	/// </summary>
	private static void CheckIfSucceedPrickly6(Mission2 mission)
	{
		if (mission.progress >= mission.goal)
		{
			mission.Achieved();
		}
	}

	/// <summary>
	/// The post-increment means the comparison sees the count before it rises. Calls one to three
	/// see 0, 1 and 2 and add nothing; the fourth sees 3 and adds 1 to progress, and every later
	/// call adds 1 too. The counter is shared, so every mission hooked to this handler advances it.
	/// </summary>
	private static void PlayWithNose(Mission2 mission)
	{
		if (FPM.numLaunches++ > 2)
		{
			mission.progress += 1f;
		}
	}

	/// <summary>
	/// Runs on notFlyingPollo. With zero pending kills it returns before deactivating, so the
	/// mission stays active. Otherwise the kills are reported only if MainChar is still in pollo
	/// form, but the count is cleared and the mission deactivated either way.
	/// </summary>
	private static void CompileKill(Mission2 mission)
	{
		if (FPM.gummiesKilled == 0)
		{
			return;
		}
		if (MainChar.instance.isPollo)
		{
			// Reports under the same event name that elPollo1 counts, so the whole batch arrives
			// in one call; for example, 4 kills become one Increment of 4.
			MissionMaster2.Increment("groundGummyKilledWhileFlying", FPM.gummiesKilled);
		}
		FPM.gummiesKilled = 0;
		mission.Deactivate();
	}

	private static void AddKill(Mission2 mission)
	{
		// Adds one pending kill for each groundGummyKilled; CompileKill is the only place this
		// total is reported.
		FPM.gummiesKilled++;
	}

	private static void BeginFlying(Mission2 mission)
	{
		// Runs on flyingPollo and clears kills left over from an earlier flight, so each flight
		// starts counting from zero.
		FPM.gummiesKilled = 0;
	}

	/// <summary>
	/// Offset added to the int argument of most missions in StartMissions: offsets 0 to 5 become 10
	/// to 15.
	/// </summary>
	private static int levelTen = 10;

	private static bool IsLowSpeed(Mission2 mission)
	{
		// The null check on MainChar.instance comes first, so with no MainChar the method returns
		// false without reading GameHelper.instance.
		return MainChar.instance != null && GameHelper.instance.generalSpeed < 50.5f;
	}

	private static void DeactivateAfterShortTime(Mission2 mission)
	{
		// Schedules mission.Deactivate through GameMaster.allPlaysPuppet with a delay argument of
		// 1. The key is the mission id plus "deactivate", so each mission gets its own key.
		GameMaster.allPlaysPuppet.WaitToDo(mission.Deactivate, 1, mission.id + "deactivate", UpdatePhase.unscaledUseThis, 0);
	}

	private static void PunchFirework(Mission2 mission)
	{
		// Calls made while GameMaster.ingame is false change nothing.
		if (GameMaster.ingame)
		{
			// Counts hits in the per-mission value reach2. Two hits before the pending reset fires
			// add 1 to progress and cancel that reset.
			mission["reach2"] += 1f;
			if (mission["reach2"] >= 2f)
			{
				mission.progress += 1f;
				// reach2 is not cleared here, so a third hit reads 3, which is still at least 2,
				// and adds progress again.
				GameMaster.allPlaysPuppet.CancelWaitToDo(mission.id + "punchFirework");
			}
			else
			{
				// A single hit schedules reach2 to return to 0 after a delay of 10, under a key
				// built from the mission id plus "punchFirework".
				GameMaster.allPlaysPuppet.WaitToDo(delegate()
				{
					mission["reach2"] = 0f;
				}, 10, mission.id + "punchFirework", UpdatePhase.unscaledUseThis, 0);
			}
		}
	}

	private static void CheckShopBought(Mission2 mission)
	{
		// Echo gathers one Vector2 for each responder to checkBoughtAdvancement; the loop sums
		// them from the last element down to index 0.
		Vector2[] advancements = Master.caller.Echo<Vector2>("checkBoughtAdvancement");
		Vector2 sum = default(Vector2);
		int i = advancements.Length;
		while (i-- > 0)
		{
			sum += advancements[i];
		}
		// Progress is the summed x over the summed y, scaled by goal. For example, (3, 10) and (2,
		// 10) sum to (5, 20), so with goal 200 progress becomes 0.25 × 200 = 50. With no
		// responders the sum is (0, 0), and float division gives NaN.
		mission.progress = sum.x / sum.y * mission.goal;
		// While the mission's state is accomplished, every call sets both buffedOut flags again.
		// It also raises a negative overclockLevel to 0 and keeps levels of 0 or more unchanged.
		if (mission.state == Mission2State.accomplished)
		{
			SaveObject.Get<Progress>().buffedOut = true;
			SaveObject.Get<Progress>().previouslyBuffedOut = true;
			SaveObject.Get<Progress>().overclockLevel = Mathf.Max(0, SaveObject.Get<Progress>().overclockLevel);
		}
	}

	/// <summary>
	/// Achievement callback installed by StartMissions. It does not report at once: it stores a
	/// closure that reads progress and goal only when it runs, so a later callback for the same id
	/// replaces the closure and the report carries the newest values.
	/// </summary>
	private static void OnAchievement2(Mission2Data data)
	{
		Action action = delegate ()
		{
				// Percent of goal at send time; for example, progress 50 of goal 200 gives 25. A
				// goal of 0 makes the float division give infinity or NaN.
				double percent = MissionMaster2.Get(data.id).progress / MissionMaster2.Get(data.id).goal * 100f;
				// Checked when the closure runs, not when it is queued, so signing in or out
				// during the wait decides whether this report is sent.
				if (Social.Active.localUser.authenticated)
				{
					Social.Active.ReportProgress(FPM.androidAchievementsDictionairy[data.id], percent, delegate(bool success)
					{
						FPM.AchievementReported(success);
					});
				}
		};
		// Assigning through the indexer overwrites any pending closure for this id.
		achievementSubmissions[data.id] = action;
		// The order list holds each id only once; a repeated id keeps its original place in the
		// queue.
		if(!achievementSubmissionsL.Contains(data.id))achievementSubmissionsL.Add(data.id);
		// Starts sending unless a delayed send is already scheduled; in that case this id waits
		// its turn.
		SubmitNewAchievement();
	}

	/// <summary>
	/// Pending achievement ids in send order; the first entry is sent first.
	/// </summary>
	static List<string> achievementSubmissionsL = new List<string>();
	/// <summary>
	/// Latest report closure for each pending id. Its keys match the order list, because both
	/// collections gain and lose an id together.
	/// </summary>
	static Dictionary<string, Action> achievementSubmissions = new Dictionary<string, Action>();
	/// <summary>
	/// True while a delayed send is scheduled; it stops SubmitNewAchievement from scheduling a
	/// second one.
	/// </summary>
	static bool coolingDownAchievement = false;
	/// <summary>
	/// Sends at most one report per scheduled wait of 70 under the key achievementSubmissionNow,
	/// and after each send calls itself to schedule the next. For example, three ids queued
	/// together go out one after another, each after its own wait of 70.
	/// </summary>
	static void SubmitNewAchievement()
	{
		if(achievementSubmissionsL.Count > 0 && !coolingDownAchievement)
		{

			coolingDownAchievement = true;
			PuppetMaster.WaitToDo(delegate ()
		   {
		   	string id = achievementSubmissionsL[0];
		   	achievementSubmissionsL.RemoveAt(0);

		   	// The closure is removed before it is invoked. If OnAchievement2 runs for the same id
		   	// during the invoke, it therefore creates a new entry instead of one about to be
		   	// dropped, and that entry is sent by the following call.
		   	Action actionC = achievementSubmissions[id];
		   	achievementSubmissions.Remove(id);

		   	actionC.Invoke();
		   	// The flag is cleared only after the closure returns. The recursive call then
		   	// schedules the next id if any remain, and with an empty list it does nothing.
		   	coolingDownAchievement = false;
		   	SubmitNewAchievement();

		   	}, 70, "achievementSubmissionNow", GameState.gameIndependant, 0, default(UpdatePhase));
		}
	
	}

	#region android

	/// <summary>
	/// Completion handler for every ReportProgress call. Its body is empty, so success and failure
	/// lead to the same outcome.
	/// </summary>
	private static void AchievementReported(bool success)
	{

	}

	#endregion
}
