/*
 * Holds the saved progression fields that other code reads and writes directly. ObscuredInt and
 * ObscuredLong from the anti-cheat library keep those values encoded in memory while they are used
 * like plain numbers. Mission locks are checked against lastStep, ngp and chestLevel, Mod.active
 * toggles ids in activeMods, and collecting a mission pays into candiesTotal.
 */
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// The player's saved progression: money, upgrade levels, unlocks and their "New" badges,
/// opponents, rifts, best distances, door damage and the caught level events. Shop items and
/// unlock displays read the upgrade levels and flags by field name.
/// </summary>
public class Progress : MonoBehaviour {

	public ObscuredLong golds = 0;
	/// <summary>
	/// A new save starts with the single character "bison".
	/// </summary>
	public List<string> characters = new List<string> { "bison" };
	/// <summary>
	/// Mod.active removes the id before it adds it again, so a toggle made through it leaves each
	/// id in the list at most once.
	/// </summary>
	public List<string> activeMods = new List<string>();
	public bool firstLaunch = true;

	// upgrade levels
	public ObscuredInt bounciness = 0;
	public ObscuredInt maxStomp = 0;
	public ObscuredInt oil = 0;
	public ObscuredInt extractor = 0;
	public ObscuredInt launchPower = 0;
	public ObscuredInt copControl = 0;
	public ObscuredInt cakecarver = 0;
	public ObscuredInt pickpocket = 0;
	public ObscuredInt speedometer = 0;
	public ObscuredInt bodybuilding = 0;
	public ObscuredInt strength = 0;
	public ObscuredInt pogo = 0;
	public ObscuredInt barrel = 0;
	public ObscuredInt flappy = 0;
	public ObscuredInt drill = 0;
	public ObscuredInt hotPepper = 0;
	public ObscuredInt explosives = 0;
	public ObscuredInt stickyBall = 0;
	public ObscuredInt balloon = 0;
	public ObscuredInt corruptedCop = 0;
	public ObscuredInt cashFilled = 0;
	public ObscuredInt aerodynamics = 0;
	/// <summary>
	/// A "ChestLvlN" mission lock opens once this reaches N; for example "ChestLvl3" opens at chest
	/// level 3 and stays closed at 2.
	/// </summary>
	public ObscuredInt chestLevel = 0;
	public int numKeys;

	// consumables
	public ObscuredInt chiliBomb = 0;
	public ObscuredInt fuelFajita = 0;
	public ObscuredInt paparazziPepper = 0;
	public ObscuredInt popTarts = 0;
	public int willDoubleMoney;

	// overclocking: a level below 0 means not yet unlocked
	public bool buffedOut;
	public bool previouslyBuffedOut;
	public int overclockLevel = -1;
	public int overclockPrice;

	// sales and discounts
	public string currentSale;
	public bool wasInSale;
	public Dictionary<string, List<float>> discounts = new Dictionary<string, List<float>>();

	// unlocks
	public bool isBodyBuildingUnlocked;
	public bool isBodyBuildingUnlockedNew;
	public bool isBarrelUnlocked;
	public bool isBarrelUnlockedNew;
	public bool isCorruptedCopsUnlocked;
	public bool isCorruptedCopsUnlockedNew;
	public bool isFlappyUnlocked;
	public bool isFlappyUnlockedNew;
	public bool isCactusUnlocked;
	public bool isCactusUnlockedNew;
	public bool isDrillUnlocked;
	public bool isDrillUnlockedNew;
	public bool isCakeCarverUnlocked;
	public bool isCakeCarverUnlockedNew;
	public bool isCopControlUnlocked;
	public bool isCopControlUnlockedNew;
	public bool isLuckyGummyUnlocked;
	public bool isLuckyGummyUnlockedNew;
	public bool isStrengthUnlocked;
	public bool isStrengthUnlockedNew;
	public bool isLuckUnlocked;
	public bool isLuckUnlockedNew;
	public bool flashUnlocked;
	public bool consumablesAvailable;
	public bool recipesUnlocked;
	public bool glitchUnlocked;
	public bool timeTravelUnlocked;
	public bool timeTravelSeen;
	public bool isRatingFlowUnlocked;
	public bool isRatingFlowUnlocked2;
	public bool checkedRecipesForStuff;
	public bool checkedGlitchForStuff;
	public bool clickedMissions;
	public int recipePieces;
	public List<int> listOfCaughtSpecials = new List<int>();

	// opponents: at least one must be unlocked to draw from
	public ObscuredInt opponent1 = 1;
	public ObscuredInt opponent2 = 0;
	public ObscuredInt opponent3 = 0;
	public ObscuredInt opponent4 = 0;
	public ObscuredInt opponent5 = 0;
	public bool opponentsAvailable;
	public bool opponents3Available;
	public bool opponents4Available;
	public bool opponents5Available;
	public bool opponent5Defeated;
	public int curOpponent;
	public float curOpponentHealth;
	public int newOpponent;
	public List<int> opponentQueue = new List<int>();
	public List<int> kodOpponents = new List<int>();
	/// <summary>
	/// Takes its starting value from LastBoss.bossHealth when the component is created.
	/// </summary>
	public float lastBossHealth = LastBoss.bossHealth;

	// distances, doors and rifts
	public float bestDistance;
	public float bestDistanceRift;
	public float bestDistanceCumulated;
	public int numDoors;
	/// <summary>
	/// The "tutoMission" lock opens when this is 5 or more; at 4 those missions are not offered.
	/// </summary>
	public int lastStep;
	public bool reachedBag;
	/// <summary>
	/// The portal sends the hero to Mathf.Max(1, rift), so a save still at 0 enters rift 1.
	/// </summary>
	public ObscuredInt rift = 0;
	public bool newRift;
	public bool justFinishedRift;
	public bool portalOpen;
	public bool portalOpenedOnce;
	public int riftGummyColor1;
	public int riftGummyColor2;
	public int riftGummyColor3;
	public List<long[][]> doors = new List<long[][]>();
	public List<List<int>> doorAssets = new List<List<int>>();

	// new game plus
	public int ngp;
	/// <summary>
	/// CollectMission adds a mission's "numTokens" here, but only when the mission is not yet
	/// finished, so collecting it again does not pay twice.
	/// </summary>
	public int candiesTotal;
	public long candyDust;
	public int candyDustThisGame;
	public int candyGiveaway;
	public int cashMultFromNewGameLevel;
	public int startingCashLevel;
	public int tokenMultiplierLevel;
}
