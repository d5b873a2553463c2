/*
 * Runs one gameplay session through a static singleton. NewSession builds the instance, resets
 * save-backed spawn timers, swaps the placeholder character and ring opponent for the saved
 * choices, preloads prefabs and subscribes to game events; EndSession unsubscribes and drops the
 * instance. During play, UpdateDistance turns the summed speeds into distance and spawn counters
 * and scrolls the level container, looping it back past a threshold, while door and rift events
 * swap environments and restart spawners. Opponent health lives in the cached Progress save and
 * drives the health bars, the KO sequence and a shuffled opponent queue. Static properties turn
 * upgrade levels into normalized averages.
 */
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Core.Easing;
using DG.Tweening.Plugins.Options;
using I2.Loc;
using UnityEngine;

public class GameHelper
{
    /// <summary>
    /// Set by Initialize and NewSession and cleared by EndSession; every static helper that touches
    /// session state goes through it, so they only work between those two calls.
    /// </summary>
    public static GameHelper instance;

    public Cameraman camera;
    public Shaker shaker;
    /// <summary>
    /// Base scroll speed; UpdateDistance adds hookSpeed to it and scales the sum by the main
    /// character's time scale.
    /// </summary>
    public float generalSpeed = 0f;
    /// <summary>
    /// Multiplier recomputed by setCakeCarverSlowPercent from the cake carver upgrade against the
    /// current step or rift level.
    /// </summary>
    public float currentCakePercentSlow = 1f;
    /// <summary>
    /// Index of the level stage: values below 10 select entries of currentLevel.SpawnInfos in
    /// BeginSpawn, and GotoRift sets it to 10.
    /// </summary>
    public int currentStep = 0;
    public float distance = 0f;
    /// <summary>
    /// Grows faster than distance in UpdateDistance, with a bonus while speeding up; spawners read
    /// it.
    /// </summary>
    public float spawnDistance = 1000f;
    /// <summary>
    /// Grows by a flat 33 per UpdateDistance call, but not while the character is in door mode.
    /// </summary>
    public float specialSpawnDistance = 1000f;
    public Transform levelContainer;
    public BasicLevel currentLevel;
    public NormalSpawner spawnerBasic;
    public LevelEventMonitor monitor;
    /// <summary>
    /// Smoothed copy of spd that drops at once but rises slowly, so the gap between them measures
    /// acceleration.
    /// </summary>
    public float easedSpeed = 0f;
    public GameObject environment;

    public float hookSpeed = 0f;
    private static UIButton hudButton;

    public static bool isDebug = false;
    /// <summary>
    /// Cached Progress save object, refreshed by UpdateLinkToSaveObject whenever the save is
    /// replaced.
    /// </summary>
    private static Progress prog;

    private Localize locoOpponentVSText;
    public Material groundMaterial;
    public bool humanFlavored;
    /// <summary>
    /// Gate for LoadAsyncEnvironment: ChangeEnvironment sets it, and the coroutine waits for it
    /// before placing the loaded environment.
    /// </summary>
    bool showNewEnv = false;
    /// <summary>
    /// The prefab loaded by ChangeEnvironment0, kept so environment2 can be instantiated from it.
    /// </summary>
    private GameObject envLoad;
    public int riftLevel = 0;
    public static int opponentIndex;
    public bool sliding;
    public bool isEnding;
    /// <summary>
    /// Cached Times save object holding the ad and candy-wrapped gummy countdowns and biases;
    /// several static helpers reload it when it is null.
    /// </summary>
    private static Times time;
    /// <summary>
    /// Rift levels are multiplied by this outside this class; nothing here reads it.
    /// </summary>
    public static int riftLevelMultiplier = 3;
    public float spd;
    /// <summary>
    /// Next environment, instantiated ahead of time by ChangeEnvironment0 and promoted to
    /// environment by ChangeEnvironment01 or ChangeEnvironment.
    /// </summary>
    GameObject environment2;
    private static float coolDownCompleteValue = 60f;
    public static float timeTimeScale;
    public bool canFinish = true;
    public Transform bag;
    public int currentChar = 0;

    public GameObject groundCam;
    public float distanceTotal;
    public int color1;
    public int color2;
    public int color3;
    public AudioObject portalLoop;
    public bool firstisHD;
    public bool alreadyPressed = false;
    public bool scrollSlow = false;
    public bool rainbowFlavored = false;
    public static Color rainbowColor;
    /// <summary>
    /// Localization terms indexed by Progress.curOpponent, so their order must match the opponent
    /// indices used in CharacterStats.opponents.
    /// </summary>
    public static string[] enemiesNames = { "op announcer title", "op bernerd title", "op choco bunny title", "op ice cream wizard title", "op mechawbreaker title" };
    /// <summary>
    /// 1 when the jellygenie mod is active at session start, else 0.
    /// </summary>
    public static int genieHave = 0;
    public bool reverseScreen;

    /// <summary>
    /// Upgrade weights for the avgUpgLvls properties: each level counts with one of these weights,
    /// and the same weight scales that upgrade's maximum in the denominator, so the result stays a
    /// 0 to 1 fraction.
    /// </summary>
    private static float BB = 9f;
    /// <summary>
    /// Used as the maximum level of every gummy upgrade in avgUpgLvlsForGeneralSpeed's denominator.
    /// </summary>
    private static float Gum = 7f;
    private static float upgImpMax = 1f;
    private static float upgImpHigh = 0.45f;
    private static float upgImpMed = 0.2f;
    private static float upgImpLow = 0.05f;
    private static float upgImpMin = 0.01f;
    /// <summary>
    /// Bounds of targetHelpSpdBoost: 25 with no upgrades, 100 when every weighted upgrade is maxed.
    /// </summary>
    public static float spdBMin = 25f;
    public static float spdBMax = 100f;
    /// <summary>
    /// When the level container scrolls past minus this x, UpdateDistance shifts it forward by
    /// twice this amount to keep coordinates small.
    /// </summary>
    public static float tresholdForLoop = 80000f;
    /// <summary>
    /// Per-call caps on how far the level container may scroll: the door value while scrollSlow is
    /// set, the normal value otherwise.
    /// </summary>
    public static float maxDoorSpeed = 300f;
    public static float maxNormalSpeed = 800f;

    public void Initialize()
    {
        // The loop below sets bits 0 through 55 of CakePartManager.fullChart, counting i down from
        // 55 to 0; the mask with 63 keeps every shift below 64.
        isDebug = true;
        var i = 56;
        long l = 1;
        while (i-- > 0)
        {
            CakePartManager.fullChart |= l << (i & 63);
        }
        // Assigned before the lookups below, because the static helpers called later read
        // instance.
        instance = this;

        levelContainer = GameObject.Find("LevelMover").transform;
        // The first environment goes into LevelMover at z -1226, the same z that ChangeEnvironment
        // later gives each promoted environment.
        var loadedEnv = Puppet.instantiate("Backgrounds/Environment1", new Vector3(0f, 0f, -1226f));
        loadedEnv.transform.parent = levelContainer;
        loadedEnv.name = "Environment1";
        shaker = GameObject.Find("CamContainer").GetComponent<Shaker>();
        shaker.Shock(.1f, new Vector2(), 10, .1f);
        // Keeps the static prog and time caches pointing at the live save objects when the save is
        // swapped during the session.
        Master.caller.Listen("SaveUpdated", UpdateLinkToSaveObject);
        prog = SaveObject.Get<Progress>();
        time = SaveObject.Get<Times>();
        // A level chosen for this session wins; otherwise the session starts on Level1.
        if (GameMaster.sessionStats.currentLevelStats != null)
        {
            currentLevel = GameMaster.sessionStats.currentLevelStats;
        }
        else
        {
            currentLevel = new Level1();
        }
        // Needs currentStep and riftLevel, which are still at their defaults here, so the first
        // multiplier comes from step 0.
        setCakeCarverSlowPercent();
    }
    private static void UpdateLinkToSaveObject()
    {
        time = SaveObject.Get<Times>();
        prog = SaveObject.Get<Progress>();
    }
    /// <summary>
    /// Order matters: the instance must exist before the listeners bind to its methods, and
    /// Initialize must run before LoadOpponent and the character setup, which read prog and
    /// instance.
    /// </summary>
    internal static void NewSession()
    {
        RealTimeClock.stopDoublemoneyDecrease = false;
        MissionMaster2.BeginGameplaySession();
        Loto.BeginTwiceMoneyForRealReal();
        // Starts from a fresh object, so distances, speeds and flags all return to their field
        // defaults each session.
        instance = new GameHelper();
        instance.color1 = SaveObject.Get<Progress>().riftGummyColor1;
        instance.color2 = SaveObject.Get<Progress>().riftGummyColor2;
        instance.color3 = SaveObject.Get<Progress>().riftGummyColor3;
        UI.PreloadPage("sc_shop");
        UI.HideGroup("main");
        UI.HideGroup("mainBG");
        UI.HideGroup("hud", forever: true);
        UI.GetPage("hud_debriefCash",true).Hide(true);
        UI.HideGroup("pauseHud",true);
        // ShowMeter runs 25 ticks later under the Paused game state, after the pages above are
        // hidden.
        PuppetMaster.WaitToDo(ShowMeter, 25, "showMeter", GameState.Paused);
        // The explicit Action<float> cast gives a delegate that EndSession can match when it
        // cancels the listener.
        GameMaster.caller.Listen("launch", (System.Action<float>)instance.OnLaunch);
        GameMaster.caller.Listen("BeginBeginGame", instance.OnBeginBeginGame);
        GameMaster.caller.Listen("midDoor", instance.ChangeEnvironment);
        GameMaster.caller.Listen("doorCovered", instance.ChangeEnvironment01);
        instance.canFinish = true;
        instance.Initialize();
        // Initialize named the loaded environment "Environment1", which is how this lookup finds
        // it.
        instance.environment = GameObject.Find("Environment1").gameObject;
        // The MainChar in the scene only marks where the real character goes; its position is kept
        // and the object destroyed before the chosen character prefab is instantiated there.
        GameObject placeholder = GameObject.FindObjectOfType<MainChar>().gameObject;
        Vector3 oldPos = placeholder.transform.position;
        Object.Destroy(placeholder);
        LoadOpponent();
        // With overrideWithMe set, the character and opponent already in sessionStats are kept and
        // the saved selection is not read.
        if (!GameMaster.sessionStats.overrideWithMe)
        {
            // An out-of-range saved index, for example after the character list shrinks, falls
            // back to character 0 before it is used to index prog.characters.
            if (SaveObject.Get<ConfigureStats>().currentChar >= prog.characters.Count ||
                SaveObject.Get<ConfigureStats>().currentChar < 0)
            {
                SaveObject.Get<ConfigureStats>().currentChar = 0;
            }
            GameMaster.sessionStats.currentChar = SaveObject.Get<Progress>().characters[SaveObject.Get<ConfigureStats>().currentChar];
            // The launchaSwitch mod uses CycleChar2, which keeps the saved index, while CycleChar
            // advances it to the next character for the following session.
            if (SaveObject.Get<Progress>().activeMods.Contains("launchaSwitch"))
            {
                instance.CycleChar2();
            }
            else
            {
                instance.CycleChar();
            }
        }
        // Both timers are reset to a short random wait of 6 to 13 (the int overload of
        // Random.Range excludes 14) when spent, and capped at 400 and 500 when too long.
        if (time.adTime <= 0)
        {
            time.adTime = Random.Range(6, 14);
        }
        if (time.adTime > 400)
        {
            time.adTime = 400;
        }

        if (time.cwTime <= 0)
        {
            time.cwTime = Random.Range(6, 14);
        }
        if (time.cwTime > 500)
        {
            time.cwTime = 500;
        }

        // Instantiated from the resource path stored in sessionStats.currentChar and placed where
        // the placeholder stood.
        var t = ((GameObject)GameObject.Instantiate(Resources.Load(GameMaster.sessionStats.currentChar))).transform;
        t.position = oldPos;
        instance.rainbowFlavored = SaveObject.Get<Progress>().activeMods.Contains("rainbowGummies");
        instance.humanFlavored = SaveObject.Get<Progress>().activeMods.Contains("strawberryGummies");
        instance.reverseScreen = SaveObject.Get<Progress>().activeMods.Contains("reverseScreen");
        genieHave = SaveObject.Get<Progress>().activeMods.Contains("jellygenie") ? 1 : 0;
        Puppet.preload("Doors/Door1");
        Puppet.preload("Doors/Door2");
        Puppet.preload("Doors/Door3");
        Puppet.preload("Doors/Door4");
        Puppet.preload("Doors/Door5");
        Puppet.preload("Doors/Door6");
        // The bulk preload runs one tick later rather than inside this call; the counts are how
        // many instances each pool prepares.
        PuppetMaster.WaitToDo(delegate
        {
            Puppet.preload("enemies/01_base/basic1", 40, false);

            Puppet.preload("enemies/01_base/flyingBasic1", 40, false);

            Puppet.preload("enemies/01_base/cashFlying", 2, false);

            Puppet.preload("enemies/01_base/cashWalker", 2, false);

            Puppet.preload("enemies/01_base/explosiveFlying", 2, false);

            Puppet.preload("enemies/01_base/explosiveWalker", 2, false);

            Puppet.preload("enemies/01_base/jetpacker", 2, false);

            Puppet.preload("enemies/01_base/police", 5, false);

            Puppet.preload("enemies/01_base/policeHurtMC", 1, false);

            Puppet.preload("enemies/escalator", 1, false);

            Puppet.preload("enemies/EscalatorSingleEnemy", 3, false);

            Puppet.preload("enemies/CandyWrappedGummy", 1, false);

            Puppet.preload("enemies/AdGummy", 1, false);

            Puppet.preload("enemies/Pogo", 1, false);

            Puppet.preload("enemies/PunchGlove", 1, false);

            Puppet.preload("enemies/Barrel", 1, false);

            Puppet.preload("enemies/BarrelForBonus", 3, false);

            Puppet.preload("enemies/Flappy", 1, false);

            Puppet.preload("enemies/Drill", 1, false);

            Puppet.preload("enemies/DrillMole", 30, false);

            Puppet.preload("enemies/DrillGoldenMole", 1, false);

            Puppet.preload("enemies/HotPepper", 1, false);

            Puppet.preload("enemies/BalloonDeflate", 1, false);

            Puppet.preload("enemies/HoneyPot", 1, false);

            Puppet.preload("enemies/NyanHoliday", 1, false);

            Puppet.preload("enemies/02_particles/BarrelPart", 1, false);

            Puppet.preload("enemies/02_particles/BarrelPartGummy", 1, false);

            // Genie parts are pooled only when the jellygenie mod is active, matching genieHave
            // above.
            if (SaveObject.Get<Progress>().activeMods.Contains("jellygenie"))
            {
                Puppet.preload("enemies/02_particles/GeniePart", 1, false);

                Puppet.preload("enemies/02_particles/GenieHand", 1, false);

                Puppet.preload("enemies/02_particles/GeniePartHat", 1, false);

                Puppet.preload("enemies/02_particles/GeniePartGummy", 1, false);
            }

            Puppet.preload("enemies/02_particles/BarrelSinglePart", 2, false);
            Puppet.preload("enemies/02_particles/BarrelSingleGoldenPart", 1, false);

            Puppet.preload("enemies/02_particles/CottonCandyImpactPart", 1, false);

            Puppet.preload("enemies/02_particles/CottonCandyPart", 1, false);

            Puppet.preload("enemies/02_particles/DrillPart", 1, false);

            Puppet.preload("enemies/02_particles/drillPartGummy", 1, false);

            Puppet.preload("enemies/02_particles/DrillWormPart", 1, false);

            Puppet.preload("enemies/02_particles/DrillGlassesPart", 1, false);

            Puppet.preload("enemies/02_particles/DrillMoleSmallPart", 15, false);

            Puppet.preload("enemies/02_particles/DrillMoleBigPart", 1, false);

            Puppet.preload("enemies/02_particles/fireworkAlone", 1, false);

            Puppet.preload("enemies/02_particles/FlappyKeyPart", 1, false);

            Puppet.preload("enemies/02_particles/FlappyWizAllDeadPart", 1, false);

            Puppet.preload("enemies/02_particles/FlappyWizHatPart", 1, false);

            Puppet.preload("enemies/02_particles/flappyPartGummy", 1, false);

            Puppet.preload("enemies/02_particles/HoneyPotPart", 1, false);

            Puppet.preload("enemies/02_particles/honeyPartGummy", 1, false);

            Puppet.preload("enemies/02_particles/HotPepperBalloonPart", 1, false);

            Puppet.preload("enemies/02_particles/PinataParticle", 1, false);

            Puppet.preload("enemies/02_particles/PinataParticleGrab", 1, false);

            Puppet.preload("enemies/02_particles/pepperPartGummy", 1, false);

            Puppet.preload("enemies/02_particles/PogoPartExplode", 1, false);

            Puppet.preload("enemies/02_particles/PogoPartFail", 1, false);

            Puppet.preload("enemies/02_particles/pogoPartGummy", 1, false);

            Puppet.preload("enemies/02_particles/PolicePartDead", 5, false);

            Puppet.preload("enemies/02_particles/DiamondPart", 1, false);

            Puppet.preload("enemies/02_particles/CandyWrappedPart", 1, false);

            Puppet.preload("enemies/02_particles/CandyWrappedPartGummy", 1, false);

            Puppet.preload("enemies/02_particles/CandyWrappedPartHat", 1, false);

            Puppet.preload("enemies/02_particles/NyanPart", 1, false);

            Puppet.preload("enemies/02_particles/NyanPartGummy", 1, false);

            Puppet.preload("enemies/02_particles/explosiveFlyingPart", 1, false);

            Puppet.preload("enemies/02_particles/cashWalkerPart", 1, false);

            Puppet.preload("enemies/02_particles/explosiveWalkerPart", 1, false);

            Puppet.preload("enemies/02_particles/cashFlyingPart", 1, false);

            Puppet.preload("enemies/02_particles/StompRegenPart_00", 1, false);

            Puppet.preload("enemies/02_particles/StompRegenPart_01", 1, false);

            Puppet.preload("enemies/02_particles/StompRegenPart_02", 1, false);

            Puppet.preload("MainCharEffects/currency", 40, false);

            Puppet.preload("MainCharEffects/stompExplosion", 2, false);

            Puppet.preload("MainCharEffects/EnemySplurt", 10, false);

            Puppet.preload("MainCharEffects/SplurtWizard", 1, false);

            Puppet.preload("MainCharEffects/EnemyExplosionSplurt", 10, false);

            Puppet.preload("MainCharEffects/EnemyExplosionByCottonSplurt", 15, false);

            Puppet.preload("MainCharEffects/EnemySplurtDoor", 20, false);

            Puppet.preload("MainCharEffects/wizardChestBoucane", 1, false);

            Puppet.preload("MainCharEffects/BoucaneDieOnPolice", 1, false);

            Puppet.preload("MainCharEffects/SplurtBoucaneHitGround", 2, false);

            Puppet.preload("MainCharEffects/boucaneBurst", 4, false);

            Puppet.preload("MainCharEffects/boucaneAfterBurn", 1, false);

            Puppet.preload("MainCharEffects/boucaneFinishSlide", 2, false);

            Puppet.preload("MainCharEffects/SpeedLineFX", 50, false);

        }, 1);
        // The monitor is fed the current level's events; ChangeEnvironment and GotoRift later move
        // it on through changeStep and ChangeRift.
        instance.monitor = new LevelEventMonitor();
        instance.monitor.start(instance.currentLevel.events);
        // A pending newOpponent in the save forces that opponent in once the game is paused.
        if (SaveObject.Get<Progress>().newOpponent > 0)
        {
            PuppetMaster.WaitToDo(CrushWithNewOpponent, 0, null, GameState.Paused);
        }
        // Double money applies for the whole session when any doubleMoney time is left at its
        // start.
        GameMaster.playerStats.doubleMoney = SaveObject.Get<Times>().doubleMoneyTimeLeft > 0;
        PhysicalParticle.allParticles.Clear();
        KongregateGameObject.instance.CheckIfVideoAvailable();
        instance.groundCam = GameObject.Find("undergroundCam");
        // The underground camera is found here and then switched off, so later code can switch it
        // back on.
        instance.groundCam.SetActive(false);
        PuppetMaster.WaitToDo(() => { AudioController.Play("BB3_SFX_Wrestling_Bell"); }, 5);
    }
    /// <summary>
    /// Installs the opponent named by newOpponent at full health, rebuilds the ring, then clears
    /// the request. Because 0 means no request, index 0 cannot be forced this way.
    /// </summary>
    private static void CrushWithNewOpponent()
    {
        SaveObject.Get<Progress>().curOpponent = SaveObject.Get<Progress>().newOpponent;
        SaveObject.Get<Progress>().curOpponentHealth = CharacterStats.opponentHealth;
        LoadOpponent();
        SaveObject.Get<Progress>().newOpponent = 0;
    }
    /// <summary>
    /// Settles the current opponent, refreshes both health bars at once, replaces the
    /// BasicRingOpponent in the scene with the chosen opponent prefab and updates the opponent list
    /// and name labels.
    /// </summary>
    private static void LoadOpponent()
    {
        if (!GameMaster.sessionStats.overrideWithMe)
        {
            // A knocked-out opponent, with health exactly 0, is replaced by the next one from the
            // queue at full health before the prefab is chosen.
            if (prog.curOpponentHealth == 0f)
            {
                newOpponent();
            }
            GameMaster.sessionStats.currentOpponent = CharacterStats.opponents[SaveObject.Get<Progress>().curOpponent];
        }
        // Looks the opponent's index up by name, so an overridden opponent still gets a matching
        // index.
        opponentIndex = System.Array.IndexOf(CharacterStats.opponents, GameMaster.sessionStats.currentOpponent);
        instance.UpdateOpponentHealth(true);
        instance.UpdateMyHealth(1f, true);
        // The new prefab goes under the placeholder's grandparent at local zero; the placeholder
        // is marked destroyed before Object.Destroy so its own code can tell it is being removed.
        var top = GameObject.FindObjectOfType<BasicRingOpponent>().gameObject;
        var parent = top.transform.parent.parent;
        GameObject loadedOpponent;
        // On the first launch the idle announcer appears whatever opponent is current.
        if (prog.firstLaunch)
        {
            loadedOpponent = (GameObject)GameObject.Instantiate(Resources.Load("enemies/00_opponents/AnnouncerGummyIdle"));
        }
        else
        {
            loadedOpponent = (GameObject)GameObject.Instantiate(Resources.Load("enemies/00_opponents/" + GameMaster.sessionStats.currentOpponent));
        }
        loadedOpponent.transform.parent = parent;
        loadedOpponent.transform.localPosition = Vector3.zero;
        top.GetComponent<BasicRingOpponent>().destroyed = true;
        Object.Destroy(top);
        // The list shows the current opponent first, then the queue in order, with knocked-out
        // ones marked.
        var opponents = new List<int> { SaveObject.Get<Progress>().curOpponent };
        opponents.AddRange(SaveObject.Get<Progress>().opponentQueue);
        UI.Get<DisplayItems>("opponents").UpdateMe(opponents, SaveObject.Get<Progress>().kodOpponents);
        UI.Get("opponentName", true).GetComponent<Localize>().SetTerm(enemiesNames[SaveObject.Get<Progress>().curOpponent]);
    }
    public static void newOpponent()
    {
        chooseNewOpponent();
        SaveObject.Get<Progress>().curOpponentHealth = CharacterStats.opponentHealth;
    }
    /// <summary>
    /// Pops the next opponent from the saved queue into curOpponent. When the queue is empty it is
    /// rebuilt in random order from the opponents whose unlock counter is above zero, and the KO
    /// list is cleared. The code then reads index 0, so at least one opponent must be unlocked.
    /// </summary>
    private static void chooseNewOpponent()
    {
        if (SaveObject.Get<Progress>().opponentQueue.Count == 0)
        {
            var choices = new List<int> { 0, 1, 2, 3, 4, 5, 6 };
            SaveObject.Get<Progress>().kodOpponents.Clear();
            while (choices.Count > 0)
            {
                // Drawing a random remaining value and removing it shuffles the order without
                // repeats.
                var i = choices[Random.Range(0, choices.Count)];
                choices.Remove(i);
                if (i == 0 && (int)SaveObject.Get<Progress>().opponent1 > 0) SaveObject.Get<Progress>().opponentQueue.Add(0);
                if (i == 1 && (int)SaveObject.Get<Progress>().opponent2 > 0) SaveObject.Get<Progress>().opponentQueue.Add(1);
                if (i == 2 && (int)SaveObject.Get<Progress>().opponent3 > 0) SaveObject.Get<Progress>().opponentQueue.Add(2);
                if (i == 3 && (int)SaveObject.Get<Progress>().opponent4 > 0) SaveObject.Get<Progress>().opponentQueue.Add(3);
                if (i == 4 && (int)SaveObject.Get<Progress>().opponent5 > 0) SaveObject.Get<Progress>().opponentQueue.Add(4);
            }
        }
        // no dupes in a row
        if (SaveObject.Get<Progress>().opponentQueue[0] == SaveObject.Get<Progress>().curOpponent &&
            SaveObject.Get<Progress>().opponentQueue.Count > 1)
        {
            // Moves the repeated opponent out of first place and back in at a random later slot
            // (Unity's int Random.Range returns 1 when both bounds are 1), so the same opponent
            // never comes twice in a row while another is queued.
            SaveObject.Get<Progress>().opponentQueue.RemoveAt(0);
            SaveObject.Get<Progress>().opponentQueue.Insert(Random.Range(1, SaveObject.Get<Progress>().opponentQueue.Count),
                SaveObject.Get<Progress>().curOpponent);
        }
        SaveObject.Get<Progress>().curOpponent = SaveObject.Get<Progress>().opponentQueue[0];
        SaveObject.Get<Progress>().opponentQueue.RemoveAt(0);
    }
    static void OpponentRestored()
    {

    }
    /// <summary>
    /// Read straight from the cached Progress, so it reflects hurtOpponent at once.
    /// </summary>
    public float curOpponentHealth
    {
        get { return prog.curOpponentHealth; }
    }
    /// <summary>
    /// Destroys the old environment and promotes the preloaded environment2; the "doorCovered"
    /// event calls it.
    /// </summary>
    private void ChangeEnvironment01()
    {
        GameObject.Destroy(environment);
        showNewEnv = false;
        environment = environment2;
    }
    /// <summary>
    /// Preloads the next environment, numbered currentStep + 2 (step 0 loads Environment2),
    /// parented to the level container at z -12026 until ChangeEnvironment moves it forward.
    /// </summary>
    public void ChangeEnvironment0()
    {
        int envToLoad = currentStep + 2;
        setCakeCarverSlowPercent();

        envLoad = (GameObject)Resources.Load("Backgrounds/Environment" + envToLoad);
        // Environment 13 tells the main character it is now in the rift.
        if (envToLoad == 13)
        {
            MainChar.instance.isNowSupposedToBeInRift();
        }
        environment2 = GameObject.Instantiate(envLoad) as GameObject;
        environment2.transform.parent = levelContainer;
        environment2.transform.position = new Vector3(0f, 0f, -12026f);
    }
    /// <summary>
    /// Sets the front fill straight to the new health fraction, and the back fill either at once or
    /// by a half-second tween after a half-second delay, so the back fill trails each loss.
    /// </summary>
    public void UpdateOpponentHealth(bool instant = false)
    {
        var fillSprite = UI.Get("opponentHealth", true).transform.FindChild("meter/fill").GetComponentInChildren<tk2dClippedSprite>();
        var newPercent = prog.curOpponentHealth / CharacterStats.opponentHealth;
        // Any positive health shows at least 5% of the bar: 2 of 100 health shows 5%, not 2%.
        if (newPercent > 0) newPercent = Mathf.Max(0.05f, newPercent);
        else newPercent = 0;
        fillSprite.ClipRect = new Rect(0, 0, newPercent, 1);

        fillSprite = UI.Get("opponentHealth", true).transform.FindChild("meter/fill2").GetComponentInChildren<tk2dClippedSprite>();
        if (instant)
        {
            fillSprite.ClipRect = new Rect(0, 0, newPercent, 1);
        }
        else
        {
            // Registered under a name on the shared puppet, which controls the tween by that name.
            GameMaster.allPlaysPuppet.Tween("tweenHealthOpponent",
                fillSprite.DOClipRight(newPercent, .5f).SetDelay(.5f));
        }
    }

    /// <summary>
    /// Same two-layer bar as UpdateOpponentHealth, but fed a fraction from the caller instead of
    /// reading save data.
    /// </summary>
    public void UpdateMyHealth(float perc, bool instant = false)
    {
        var fillSprite = UI.Get("myHealth", true).transform.FindChild("meter/fill").GetComponentInChildren<tk2dClippedSprite>();
        if (perc > 0) perc = Mathf.Max(0.05f, perc);
        else perc = 0f;
        fillSprite.ClipRect = new Rect(0, 0, perc, 1);

        fillSprite = UI.Get("myHealth", true).transform.FindChild("meter/fill2").GetComponentInChildren<tk2dClippedSprite>();
        if (instant)
        {
            fillSprite.ClipRect = new Rect(0, 0, perc, 1);
        }
        else
        {
            GameMaster.allPlaysPuppet.Tween("tweenHealthMy",
                fillSprite.DOClipRight(perc, .5f).SetDelay(.5f));
        }
    }

    /// <summary>
    /// Same two-layer bar for the boss meter, whose fills sit under a content node.
    /// </summary>
    public void UpdateLastBossHealth(float perc, bool instant = false)
    {
        var fillSprite =
            UI.Get("bossHealth", true).transform.FindChild("content/meter/fill").GetComponentInChildren<tk2dClippedSprite>();
        if (perc > 0) perc = Mathf.Max(0.05f, perc);
        else perc = 0f;
        fillSprite.ClipRect = new Rect(0, 0, perc, 1);

        fillSprite = UI.Get("bossHealth", true).transform.FindChild("content/meter/fill2")
            .GetComponentInChildren<tk2dClippedSprite>();
        if (instant)
        {
            fillSprite.ClipRect = new Rect(0, 0, perc, 1);
        }
        else
        {
            GameMaster.allPlaysPuppet.Tween("tweenHealthOpponent",
                fillSprite.DOClipRight(perc, .5f).SetDelay(.5f));
        }
    }

    /// <summary>
    /// Has no effect once health is already 0. A hit that takes health to 0 or below clamps it to 0
    /// and starts the KO sequence; otherwise the KO screen is removed. The bars then animate to the
    /// new value.
    /// </summary>
    public void hurtOpponent(float amount)
    {
        if (prog.curOpponentHealth > 0f)
        {
            prog.curOpponentHealth -= amount;
            if (prog.curOpponentHealth <= 0f)
            {
                prog.curOpponentHealth = 0f;
                OpponentDefeated();
            }
            else
            {
                koScreen.inst.DestroyMe();
            }
            UpdateOpponentHealth();

        }
    }
    /// <summary>
    /// True once OpponentDefeated has recorded the special event this session, which it does only
    /// while opponentsAvailable is false.
    /// </summary>
    public bool opponentDefeated
    {
        get { return GameMaster.playerStats.specialEvents.Contains(SpecialEvent.OpponentDefeated); }
    }
    /// <summary>
    /// Knockout sequence: records the KO, freezes and offsets the camera, slows time, shows the KO
    /// screen, pays out, grants stars and mission progress for first-time milestones, then resumes
    /// the camera 5 realtime ticks later.
    /// </summary>
    void OpponentDefeated()
    {
        PuppetMaster.WaitToDo(() => { AudioController.Play("BB3_SFX_K.O"); }, 10);
        SaveObject.Get<Progress>().kodOpponents.Add(SaveObject.Get<Progress>().curOpponent);
        BasicRingOpponent.inst.isKO = true;
        // The camera jumps to 150 right of and 50 above the character at its own z, with its
        // puppet paused so it stays there until the resume below.
        var rimTarget = MainChar.instance.transform.position;
        rimTarget.z = Cameraman.inst.transform.position.z;
        Cameraman.inst.GetComponentInParent<Puppet>().Pause();
        rimTarget.y += 50;
        rimTarget.x += 150;
        Cameraman.inst.transform.position = rimTarget;
        MainChar.instance.SlowMoInstant(.05f, 4, .05f);
        koScreen.inst.Show();
        var puppet = GameMaster.allPlaysPuppet;
        var camZoom = Cameraman.inst.tk2dCam;
        // Zooms to 1.3 in 0.025 seconds, nearly a snap, eased out.
        puppet.Tween("ZoomCam", DOTween.To(() => camZoom.ZoomFactor, delegate(float x) { camZoom.ZoomFactor = x; }, 1.3f, 0.025f).SetEase(Ease.OutQuad));
        MainChar.instance.receiveGolds(CharacterStats.opponentMoney, Object.FindObjectOfType<BasicRingOpponent>().coll.transform, false, true);
        if (!SaveObject.Get<Progress>().opponentsAvailable)
        {
            puppet.WaitToDo(delegate { MainChar.instance.GetStar("OpponentDefeated"); }, 10, null, UpdatePhase.Realtime);
            GameMaster.playerStats.specialEvents.Add(SpecialEvent.OpponentDefeated);
            MissionMaster2.Set("opponentsDefeated", 1f);
        }
        // Only the first branch that matches pays out, chosen by the current opponent's index;
        // each stays closed once its unlock flag is set, so the milestones are not repeated.
        if (SaveObject.Get<Progress>().curOpponent == 1 && !SaveObject.Get<Progress>().isBodyBuildingUnlocked)
        {
            GameMaster.playerStats.specialEvents.Add(SpecialEvent.FirstRealOpponentDefeated);
            GameMaster.playerStats.specialEvents.Add(SpecialEvent.Opponent2Defeated);
            puppet.WaitToDo(delegate { MainChar.instance.GetStar("FirstRealOpponentDefeated"); }, 10, null, UpdatePhase.Realtime);
            puppet.WaitToDo(delegate { MainChar.instance.GetStar("Opponent2Defeated"); }, 70, null, UpdatePhase.Realtime);
            MissionMaster2.Set("opponentsDefeated", 2f);
        }
        else if (SaveObject.Get<Progress>().curOpponent == 2 && !SaveObject.Get<Progress>().opponents4Available)
        {
            GameMaster.playerStats.specialEvents.Add(SpecialEvent.Opponent3Defeated);
            puppet.WaitToDo(delegate { MainChar.instance.GetStar("Opponent3Defeated"); }, 10, null, UpdatePhase.Realtime);
            MissionMaster2.Set("opponentsDefeated", 3f);
        }
        else if (SaveObject.Get<Progress>().curOpponent == 3 && !SaveObject.Get<Progress>().opponents5Available)
        {
            GameMaster.playerStats.specialEvents.Add(SpecialEvent.Opponent4Defeated);
            puppet.WaitToDo(delegate { MainChar.instance.GetStar("Opponent4Defeated"); }, 10, null, UpdatePhase.Realtime);
            MissionMaster2.Set("opponentsDefeated", 4f);
        }
        else if (SaveObject.Get<Progress>().curOpponent == 4 && !SaveObject.Get<Progress>().opponent5Defeated)
        {
            SaveObject.Get<Progress>().opponent5Defeated = true;
            MissionMaster2.Set("opponentsDefeated", 5f);
        }
        puppet.WaitToDo(delegate { Cameraman.inst.GetComponentInParent<Puppet>().Resume(); }, 5, null, UpdatePhase.Realtime);
    }
    /// <summary>
    /// Coroutine that loads Environment(currentStep + 2) in the background and places it at z 0
    /// only once the load is done and ChangeEnvironment has set showNewEnv.
    /// </summary>
    IEnumerator LoadAsyncEnvironment()
    {

        int envToLoad = currentStep + 2;
        setCakeCarverSlowPercent();
        showNewEnv = false;
        ResourceRequest request = Resources.LoadAsync("Environment" + envToLoad);


        while (!request.isDone || !showNewEnv)
        {
            yield return 0;
        }
        environment = GameObject.Instantiate(request.asset) as GameObject;
        environment.transform.position = new Vector3(environment.transform.position.x, environment.transform.position.y, 0);

    }
    /// <summary>
    /// Runs on "BeginBeginGame": hides the battle UI 10 ticks later and starts a fresh basic
    /// spawner on the current step from distance 0.
    /// </summary>
    private void OnBeginBeginGame()
    {
        PuppetMaster.WaitToDo(() => { UI.HideGroup("battleGroup"); },10);
        instance.spawnerBasic = new NormalSpawner();
        BeginSpawn(currentStep, 0);
    }
    /// <summary>
    /// Runs once, 25 paused ticks into the session. Outside the first launch it shows the pause HUD
    /// and, when a mission exists, the mission pages, placed by whether the portal has yet to open
    /// after the bag was reached or the missions were never clicked. It always preloads a debrief
    /// page, the second one once ngp is above 0.
    /// </summary>
    private static void ShowMeter()
    {
        if (!prog.firstLaunch)
        {
            UI.ShowGroup("pauseHud");
            if (MissionPicker2.hasMission)
            {
                FPI.inst.missionsShown = false;
                UI.Get<UIButton>("missionBeginning").available = true;
                UI.GetPage("missionBeginning",true).Show(true);
                UI.GetPage("missionInHudPage", true).transform.FindChild("hud_missions").localPosition = new Vector3(-367.4663f, 263f, -10f);
                if (!SaveObject.Get<Progress>().portalOpenedOnce && SaveObject.Get<Progress>().reachedBag)
                {
                    UI.GetPage("missionInHudPage", true).Hide(true);
                    UI.GetPage("missionInHudPage", true).Show(true);
                    UI.GetPage("missionInHudPage", true).transform.localPosition = new Vector3(540f, -322, 10f);
                }
                else if (!SaveObject.Get<Progress>().clickedMissions)
                {
                    UI.GetPage("missionInHudPage", true).Hide(true);
                    UI.GetPage("missionInHudPage", true).Show(true);
                    UI.GetPage("missionInHudPage", true).transform.localPosition = new Vector3(-334f, -322, 10f);
                    PuppetMaster.GetStaticPuppet(GameState.Paused).Tween("tweenMissionPage",
                        UI.GetPage("missionInHudPage", true).transform.DOLocalMove(new Vector3(200, -322, 10f), .3f)
                            .SetDelay(1));
                }
            }
            UI.ShowGroup("battleGroup");
            Master.caller.Call("showMissionIcons");
        }
        UI.HideGroup("hud", forever: true);

        if (SaveObject.Get<Progress>().ngp > 0)
        {
            UI.PreloadPage("sc_debrief2");
        }
        else
        {
            UI.PreloadPage("sc_debrief");
        }
    }

    /// <summary>
    /// Cancels the listeners with the same delegates NewSession registered, then nulls instance;
    /// anything that reads instance afterwards must wait for the next NewSession.
    /// </summary>
    internal static void EndSession()
    {
        GameMaster.caller.CancelListen("launch", (System.Action<float>)instance.OnLaunch);
        GameMaster.caller.CancelListen("BeginBeginGame", instance.OnBeginBeginGame);
        GameMaster.caller.CancelListen("midDoor", instance.ChangeEnvironment);
        GameMaster.caller.CancelListen("doorCovered", instance.ChangeEnvironment01);
        instance = null;
        UI.GetPage("WhiteFade", true).Hide(true);
        UI.GetPage("WhiteFlash", true).Hide(true);
        Loto.BeginTwiceMoneyForRealReal();
    }
    /// <summary>
    /// Runs on "launch": the HUD appears except on the first launch or while ending, and the
    /// distance line restarts, mirrored when reverseScreen is on.
    /// </summary>
    private void OnLaunch(float percent)
    {
        if (!prog.firstLaunch && !isEnding)
        {
            UI.ShowGroup("hud");
        }
        UI.Get<DistanceLine>("hud_lengthThisRun").InitializeSession();
        UI.Get("hud_lengthThisRun", true).transform.localScale = new Vector3(instance.reverseScreen ? -1 : 1, 1, 1);
    }
    private static void updateHudButton()
    {

    }
    /// <summary>
    /// Called once per frame. Distance grows by spd times frame time times 60, one spd unit per
    /// frame at 60 fps. Spawn counters and the scroll of the level container follow, and the
    /// container is looped back when it passes the threshold.
    /// </summary>
    internal void UpdateDistance()
    {
        spd = (hookSpeed + generalSpeed) * MainChar.instance.time.timeScale;
        distance += spd * Time.smoothDeltaTime * 60f;
        // easedSpeed drops to spd at once but rises by 1/50 of the gap per call and never trails
        // by more than 20. Example: eased 100 and spd 200 gives 102, which is then raised to 180.
        if (easedSpeed > spd)
        {
            easedSpeed = spd;
        }
        else
        {
            easedSpeed = (easedSpeed * 49f + spd) / 50f;
            if (easedSpeed < spd - 20f)
            {
                easedSpeed = spd - 20f;
            }
        }
        // Grows by spd * 0.28 + 8, plus up to 40 more while speeding up, since the gap to
        // easedSpeed is at most 20 here and capped at 10. Example: spd 200 and eased 180 add 56 +
        // 8 + 40 = 104.
        spawnDistance += spd * 0.28f + 8f + Mathf.Min(10f, spd - easedSpeed) * 4f;
        if (!MainChar.instance.inDoorMode)
        {
            specialSpawnDistance += 33f;
        }
        var covered = spd * Time.smoothDeltaTime * 60f;
        MissionMaster2.Increment("distanceCovered", covered * 0.01f);
        if (scrollSlow)
        {
            // The scroll is capped per call (300 while scrollSlow is set, 800 otherwise) even
            // though distance keeps counting at full speed.
            levelContainer.Translate(new Vector3(Mathf.Max(-covered, -GameHelper.maxDoorSpeed), 0f, 0f), null);
        }
        else
        {
            levelContainer.Translate(new Vector3(Mathf.Max(-covered, -GameHelper.maxNormalSpeed), 0f, 0f), null);
        }
        // The "ResetContainer" broadcast goes out before the shift, so listeners see the position
        // from before the loop.
        if (levelContainer.position.x < -GameHelper.tresholdForLoop)
        {
            GameMaster.caller.Call("ResetContainer");
            ResetContainer(levelContainer);
        }
        if (groundMaterial)
        {
            // The ground shader is driven by the container's distance from 0, which keeps its
            // scroll in step with the level.
            groundMaterial.SetFloat("_moveOffset", (-levelContainer.position).x);
        }
    }
    /// <summary>
    /// Moves the container forward by twice tresholdForLoop without moving what it holds. Each
    /// child is detached, which in Unity keeps its world position; children beyond the threshold
    /// are themselves looped by the same rule; the container is shifted in its parent's space; and
    /// every child is reattached where it stands.
    /// </summary>
    public void ResetContainer(Transform container)
    {
        // The children are copied to a list first, because changing parents while enumerating the
        // transform would alter the enumeration.
        var list = new List<Transform>();
        foreach (Transform t in container)
        {
            list.Add(t);
        }
        var i = list.Count;
        while (i-- > 0)
        {
            list[i].parent = null;
            if (list[i].position.x < -GameHelper.tresholdForLoop)
            {
                ResetContainer(list[i]);
            }
        }
        container.Translate(new Vector3(GameHelper.tresholdForLoop * 2f, 0f, 0f), container.parent);
        i = list.Count;
        while (i-- > 0)
        {
            list[i].parent = container;
        }
    }
    /// <summary>
    /// Steps 10 and up have no SpawnInfos entry and spawn nothing here; GotoRift starts the rift
    /// spawner itself.
    /// </summary>
    internal void BeginSpawn(int currentStep, float distance)
    {
        if (currentStep < 10)
        {
            spawnerBasic.beginSpawn(currentLevel.SpawnInfos[currentStep], distance);
        }
    }
    /// <summary>
    /// Tells the monitor about the step change, moves the new environment to z -1226 and sets
    /// showNewEnv. When environment has already been destroyed it promotes environment2 first, and
    /// it then drops the environment2 reference.
    /// </summary>
    public void ChangeEnvironment()
    {
        monitor.changeStep(-1, distance);
        if (environment == null)
        {
            environment = environment2;
        }
        environment.transform.position = new Vector3(environment.transform.position.x, environment.transform.position.y, -1226);
        showNewEnv = true;
        environment2 = null;
    }
    /// <summary>
    /// Resets the run into rift mode. The total distance goes to FPI, distance and container return
    /// to 0, the rift environment is loaded, swapped and placed in that order, the special spawns
    /// are rebuilt for the rift depth, and the basic spawner restarts with rift stats.
    /// </summary>
    public void GotoRift(int riftLevel)
    {
        this.riftLevel = riftLevel;
        // The rift depth, scaled into 0 to 1, reaching 1 at rift 12. Example: rift 6 gives
        // 0.5, so the cash flyer's upper value is 2450 + 437 = 2887.
        var riftDepth = Mathf.Min(12, riftLevel) / 12f;
        // Every special spawn range shrinks by 10% in the rift, except honey pot, genie and nyan,
        // which use their own scales below.
        var spawnRangeScale = 0.9f;
        FPI.inst.totalDistance = distance;
        MissionMaster2.Call("setRiftDistance");
        distance = 0f;
        GameMaster.caller.Call("ClearEverything");
        // Step 10 makes ChangeEnvironment0 load Environment12 and keeps BeginSpawn from indexing
        // past the level's SpawnInfos.
        currentStep = 10;
        setCakeCarverSlowPercent();
        levelContainer.position = default(Vector3);
        // This order is required: ChangeEnvironment0 creates environment2, ChangeEnvironment01
        // destroys the old environment and promotes it, and ChangeEnvironment places it.
        ChangeEnvironment0();
        ChangeEnvironment01();
        ChangeEnvironment();
        monitor.ChangeRift(riftLevel);
        // The second Vector2 of each spawner holds a pair of numbers; several second values grow
        // with riftDepth, so deeper rifts raise them.
        instance.currentLevel.specialSpawns = new SpecialSpawner[] 
        { 
            new SpecialSpawner("enemies/01_base/cashFlying", new Vector2(SpawnStats.cashFlyer.minSpawn * spawnRangeScale, SpawnStats.cashFlyer.maxSpawn * spawnRangeScale), new Vector2(225f, 2450 + (int)(875 * riftDepth)), SpawnStats.cashFlyer.percentSpawn * 1.25f, 0f, -1f, "bonus"), 
            new SpecialSpawner("enemies/01_base/explosiveFlying", new Vector2(SpawnStats.explosiveFlyer.minSpawn * spawnRangeScale, SpawnStats.explosiveFlyer.maxSpawn * spawnRangeScale), new Vector2(-225f, 1900 + (int)(750 * riftDepth)), SpawnStats.explosiveFlyer.percentSpawn, 0f, -1f, "spdBoost"), 
            new SpecialSpawner("enemies/01_base/cashWalker", new Vector2(SpawnStats.cashWalker.minSpawn * spawnRangeScale, SpawnStats.cashWalker.maxSpawn * spawnRangeScale), new Vector2(), SpawnStats.cashWalker.percentSpawn, 0f, -1f, "bonus"), 
            new SpecialSpawner("enemies/01_base/explosiveWalker", new Vector2(SpawnStats.explosiveWalker.minSpawn * spawnRangeScale, SpawnStats.explosiveWalker.maxSpawn * spawnRangeScale), new Vector2(), SpawnStats.explosiveWalker.percentSpawn, 0f, -1f, "spdBoost"), 
            new SpecialSpawner("enemies/01_base/jetpacker", new Vector2(SpawnStats.balloonSpawn.minSpawn * spawnRangeScale, SpawnStats.balloonSpawn.maxSpawn * spawnRangeScale), new Vector2(-375f, -275f), SpawnStats.balloonSpawn.percentSpawn, 0f, -1f, "spdBoost"), 
            new SpecialSpawner("enemies/Escalator", new Vector2(SpawnStats.policeGoodSpawn.minSpawn * spawnRangeScale, SpawnStats.policeGoodSpawn.maxSpawn * spawnRangeScale), new Vector2(-250f, 750 + (int)(575 * riftDepth)), SpawnStats.policeGoodSpawn.percentSpawn, 0f, -1f, "miniGame2"), 
            new SpecialSpawner("enemies/Pogo", new Vector2(SpawnStats.pogoSpawn.minSpawn * spawnRangeScale, SpawnStats.pogoSpawn.maxSpawn * spawnRangeScale), new Vector2(), SpawnStats.pogoSpawn.percentSpawn, 0f, -1f, "miniGame1"), 
            new SpecialSpawner("enemies/Barrel", new Vector2(SpawnStats.barrelSpawn.minSpawn * spawnRangeScale, SpawnStats.barrelSpawn.maxSpawn * spawnRangeScale), new Vector2(-200f, 1315 + (int)(735 * riftDepth)), SpawnStats.barrelSpawn.percentSpawn, 0f, -1f, "miniGame2"), 
            new SpecialSpawner("enemies/Flappy", new Vector2(SpawnStats.flappySpawn.minSpawn * spawnRangeScale, SpawnStats.flappySpawn.maxSpawn * spawnRangeScale), new Vector2(-175f, 1515 + (int)(760 * riftDepth)), SpawnStats.flappySpawn.percentSpawn, 0f, -1f, "miniGame1"), 
            new SpecialSpawner("enemies/Drill", new Vector2(SpawnStats.drillSpawn.minSpawn * spawnRangeScale, SpawnStats.drillSpawn.maxSpawn * spawnRangeScale), new Vector2(-150f, 1700 + (int)(750 * riftDepth)), SpawnStats.drillSpawn.percentSpawn, 0f, -1f, "miniGame2"), 
            new SpecialSpawner("enemies/HotPepper", new Vector2(SpawnStats.hotPepperSpawn.minSpawn * spawnRangeScale, SpawnStats.hotPepperSpawn.maxSpawn * spawnRangeScale), new Vector2(), SpawnStats.hotPepperSpawn.percentSpawn, 0f, -1f, "miniGame1"), 
            new SpecialSpawner("enemies/HoneyPot", new Vector2(SpawnStats.honeyPotSpawn.minSpawn * 0.7f, SpawnStats.honeyPotSpawn.maxSpawn * 0.70f), new Vector2(0, 2075 + (int)(750 * riftDepth)), SpawnStats.honeyPotSpawn.percentSpawn, 0, -1, "soRare"), 
            new SpecialSpawner("enemies/Genie", new Vector2(SpawnStats.honeyPotSpawn.minSpawn * 0.7f * 0.8f, SpawnStats.honeyPotSpawn.maxSpawn * 0.7f * 0.8f), new Vector2(0, 1315 + (int)(735 * riftDepth)), SpawnStats.genieSpawn.percentSpawn, 0, -1, "soRare"), 
            new SpecialSpawner("enemies/NyanHoliday", new Vector2(SpawnStats.nyanSpawn.minSpawn * 0.8f, SpawnStats.nyanSpawn.maxSpawn * 0.8f), new Vector2(-150, 1800 + (int)(750 * riftDepth)), SpawnStats.nyanSpawn.percentSpawn, 0, -1, "soRareHoliday") 
        };
        MainChar.instance.SwitchRift();
        spawnDistance = -1000;
        // Walker values grow with rift depth up to rift 13 and then stop: rift 1 gives BonusWalker
        // 290 and healthWalker 560, rift 13 and beyond give 350 and 668. The cop and cake chances
        // are not capped; rift 3 with a cop rate of 1 gives 0.0525 and 0.08.
        spawnerBasic.beginSpawn(new SpawnInfoVO(riftStage: 6, BonusWalker: 290 + 5 * Mathf.Min(riftLevel - 1, 12), healthWalker: 560 + 9 * Mathf.Min(riftLevel - 1, 12), percentFlyer: 0.15f, percentCop: 0.0375f + 0.0075f * (riftLevel - 1) * CharacterStats.copControlSpawnRate, percentCake: 0.065f + 0.0075f * (riftLevel - 1) * CharacterStats.copControlSpawnRate, overallWeight: new[] { 34f, 53f, 23f }), -2000f);
        // Spawning starts at -2000 and the container is scrolled back 2000 one paused tick later,
        // which lines the spawned content up with the container.
        PuppetMaster.WaitToDo(delegate { levelContainer.Translate(-2000f, 0f, 0f, null); }, 1, null, GameState.Paused);
        spawnerBasic.BeginSpecialSpawns();
        UI.Get<DistanceLine>("hud_lengthThisRun").InitializeSession();

        UI.Get("hud_lengthThisRun", true).transform.localScale = new Vector3(instance.reverseScreen?-1:1, 1, 1);
        // The saved best rift only ever rises.
        prog.rift = (ObscuredInt)Mathf.Max(this.riftLevel, (int)prog.rift);
        FPI.inst.Flash();
    }
    /// <summary>
    /// Builds currentCakePercentSlow by compounding a factor once per level of difference, then
    /// applying starttargetExtra. Outside the rift the difference is currentStep minus the whole
    /// cake carver level: cakecarver 2 at step 5 gives 1.25^3 ≈ 1.953, and at step 0 gives 0.66^2 =
    /// 0.4356, each before the final factor.
    /// </summary>
    void setCakeCarverSlowPercent()
    {
        currentCakePercentSlow = 1f;
        float aim, starttargetExtra;
        int count;
        var whole = (int)CharacterStats.cakecarver;
        var decimals = Mathf.Repeat(whole, 1);
        if (riftLevel == 0)
        {
            count = currentStep - whole;
            aim = 1.25f;
            starttargetExtra = 1 + 0.25f * decimals;
            if (count < 0)
            {
                count = Mathf.Abs(count);
                aim = 0.66f;
                starttargetExtra = 1 - 0.33f * decimals;
            }
        }
        else
        {
            // In the rift every three rift levels count against one cake carver level above 5:
            // cakecarver 5 at rift 4 gives a count of 3 and 1.0833^3 ≈ 1.271, before the final
            // factor.
            count = riftLevel - 1 - (whole - 5) * 3;
            aim = 1.0833f;
            starttargetExtra = 1 + 0.0833f * decimals;
            if (count < 0)
            {
                count = Mathf.Abs(count);
                aim = 0.89f;
                starttargetExtra = 1 - 0.11f * decimals;
            }
        }
        while (count-- > 0)
        {
            currentCakePercentSlow = currentCakePercentSlow * aim;
        }
        currentCakePercentSlow = currentCakePercentSlow * starttargetExtra;
    }
    internal void CompileRun()
    {
    }
    /// <summary>
    /// Swaps the character mid-run, keeping its position, door mode and stomp points. CycleChar
    /// advances the saved index, and the index it left in currentChar picks the prefab.
    /// </summary>
    internal void CallNewChar()
    {
        var stompPoints = MainChar.instance.stompPoints;
        updateHudButton();
        var position = MainChar.instance.transform.position;
        var inDoorMode = MainChar.instance.inDoorMode;
        GameObject.Destroy(MainChar.instance.gameObject);
        CycleChar();
        GameMaster.sessionStats.currentChar = prog.characters[currentChar];
        var newChar = ((GameObject)GameObject.Instantiate(Resources.Load(GameMaster.sessionStats.currentChar))).transform;
        newChar.position = position;
        MainChar.instance.NewCharCalled();
        MainChar.instance.inDoorMode = inDoorMode;
        MainChar.instance.stompPoints = stompPoints;
    }
    /// <summary>
    /// Fills the ally display with the current character first and the others after it in
    /// wrap-around order, without advancing the saved index. An out-of-range index is reset to 0
    /// first.
    /// </summary>
    public void CycleChar2()
    {
        if (SaveObject.Get<ConfigureStats>().currentChar >= prog.characters.Count ||
            SaveObject.Get<ConfigureStats>().currentChar < 0)
        {
            SaveObject.Get<ConfigureStats>().currentChar = 0;
        }

        var choices = new List<int>();
        switch (SaveObject.Get<ConfigureStats>().currentChar)
        {
            case 0:
                choices.Add(0);
                UI.Get<Localize>("allyName").SetTerm("unlock luchador burrito bison card title");
                // Characters are listed only up to those owned: with three owned, index 0 gives
                // [0, 1, 2].
                if (prog.characters.Count > 1)
                    choices.Add(1);
                if (prog.characters.Count > 2)
                    choices.Add(2);
                if (prog.characters.Count > 3)
                    choices.Add(3);
                break;
            case 1:
                choices.Add(1);
                UI.Get<Localize>("allyName").SetTerm("unlock luchador pineapple card title");
                if (prog.characters.Count > 2)
                    choices.Add(2);
                if (prog.characters.Count > 3)
                    choices.Add(3);
                choices.Add(0);
                break;
            case 2:
                UI.Get<Localize>("allyName").SetTerm("unlock luchador pollo card title");
                choices.Add(2);
                if (prog.characters.Count > 3)
                    choices.Add(3);
                choices.Add(0);
                choices.Add(1);
                break;
            case 3:
                UI.Get<Localize>("allyName").SetTerm("pop up beast unlocked card title");
                // Choosing character 3 also sets the recipeUnlocked mission value to 4.
                MissionMaster2.Set("recipeUnlocked", 4f);
                choices.Add(3);
                choices.Add(0);
                choices.Add(1);
                choices.Add(2);
                break;
        }
        UI.Get<DisplayItems>("allies").UpdateMe(choices, null);
        currentChar = SaveObject.Get<ConfigureStats>().currentChar;
    }
    /// <summary>
    /// Same display as CycleChar2, but afterwards the saved index moves on to the next owned
    /// character, wrapping to 0, while currentChar keeps the one just shown. Example: three owned
    /// and index 2 gives currentChar 2 and a saved index of 0.
    /// </summary>
    public void CycleChar()
    {
        var choices = new List<int>();
        switch (SaveObject.Get<ConfigureStats>().currentChar)
        {
            case 0:
                choices.Add(0);
                UI.Get<Localize>("allyName").SetTerm("unlock luchador burrito bison card title");
                if (prog.characters.Count > 1)
                    choices.Add(1);
                if (prog.characters.Count > 2)
                    choices.Add(2);
                if (prog.characters.Count > 3)
                    choices.Add(3);
                break;
            case 1:
                choices.Add(1);
                UI.Get<Localize>("allyName").SetTerm("unlock luchador pineapple card title");
                if (prog.characters.Count > 2)
                    choices.Add(2);
                if (prog.characters.Count > 3)
                    choices.Add(3);
                choices.Add(0);
                break;
            case 2:
                UI.Get<Localize>("allyName").SetTerm("unlock luchador pollo card title");
                choices.Add(2);
                if (prog.characters.Count > 3)
                    choices.Add(3);
                choices.Add(0);
                choices.Add(1);
                break;
            case 3:
                UI.Get<Localize>("allyName").SetTerm("pop up beast unlocked card title");
                choices.Add(3);
                choices.Add(0);
                choices.Add(1);
                choices.Add(2);
                break;
        }
        UI.Get<DisplayItems>("allies").UpdateMe(choices,null);
        currentChar = SaveObject.Get<ConfigureStats>().currentChar;
        SaveObject.Get<ConfigureStats>().currentChar++;
        if (SaveObject.Get<ConfigureStats>().currentChar >= prog.characters.Count ||
            SaveObject.Get<ConfigureStats>().currentChar < 0)
        {
            SaveObject.Get<ConfigureStats>().currentChar = 0;
        }
    }
    /// <summary>
    /// Restarts the portal loop sound, stopping any previous one so only one plays. The very first
    /// portal ever opened pauses the game before the save flag is set and "openPortal" is
    /// broadcast.
    /// </summary>
    public void OpenPortal()
    {
        AudioController.Play("BB3_SFX_Portal_Open");
        if (instance.portalLoop)
        {
            instance.portalLoop.Stop();
        }
        portalLoop = AudioController.Play("BB3_SFX_Portal_Loop", 1, .2f, 0);
        if (!SaveObject.Get<Progress>().portalOpenedOnce)
        {
            PuppetMaster.gameState = GameState.Paused;
        }
        SaveObject.Get<Progress>().portalOpenedOnce = true;
        GameMaster.caller.Call("openPortal");
    }
    /// <summary>
    /// Stops the loop started by OpenPortal, so portalLoop must have been set by an earlier
    /// OpenPortal.
    /// </summary>
    public void ClosePortal()
    {
        AudioController.Play("BB3_SFX_Portal_Close");
        portalLoop.Stop();
        GameMaster.caller.Call("closePortal");
    }
    /// <summary>
    /// Weighted fraction of upgrade progress, from 0 to 1 when no level exceeds its maximum: each
    /// level times its weight, over each maximum times the same weight. The gummy upgrades (six
    /// high, three medium, one minimal) all use Gum as their maximum.
    /// </summary>
    public static float avgUpgLvlsForGeneralSpeed
    {
        get { return ((int)prog.bounciness * upgImpMax + (int)prog.maxStomp * upgImpMax + (int)prog.oil * upgImpMax + (int)prog.extractor * upgImpMax + (int)prog.launchPower * upgImpHigh +
                 (int)prog.copControl * upgImpHigh + (int)prog.cakecarver * upgImpLow + (int)prog.pickpocket * upgImpMin + (int)prog.speedometer * upgImpMin +
                 (int)prog.bodybuilding * upgImpMin + (int)prog.strength * upgImpMin + (int)prog.pogo * upgImpHigh + (int)prog.barrel * upgImpHigh +
                 (int)prog.flappy * upgImpHigh + (int)prog.drill * upgImpHigh + (int)prog.hotPepper * upgImpHigh + (int)prog.explosives * upgImpHigh +
                 (int)prog.stickyBall * upgImpMed + (int)prog.balloon * upgImpMed + (int)prog.corruptedCop * upgImpMed + (int)prog.cashFilled * upgImpMin) /
                (upgImpMax * CharacterStats.bouncinessLength + upgImpMax * CharacterStats.maxStompLength + upgImpMax * CharacterStats.oilLength +
                 upgImpMax * CharacterStats.extractorLength + upgImpHigh * CharacterStats.launchPowerLength + upgImpHigh * CharacterStats.copControlLength +
                 upgImpMed * CharacterStats.pantsonfireLength + upgImpLow * CharacterStats.cakecarverLength + upgImpMin * CharacterStats.pickpocketLength +
                 upgImpMin * CharacterStats.speedometerLength + upgImpMin * CharacterStats.bodybuildingLength + upgImpMin * CharacterStats.strengthLength +
                 upgImpHigh * Gum + upgImpHigh * Gum + upgImpHigh * Gum + upgImpHigh * Gum +
                 upgImpHigh * Gum + upgImpHigh * Gum + upgImpMed * Gum + upgImpMed * Gum +
                 upgImpMed * Gum + upgImpMin * Gum);
        }
    }
    /// <summary>
    /// Works out to 25 + 75 × a², with a being avgUpgLvlsForGeneralSpeed; halfway progress gives 25
    /// + 75 × 0.25 = 43.75.
    /// </summary>
    public static float targetHelpSpdBoost
    {
        get { return (spdBMax - spdBMin) / 100f * avgUpgLvlsForGeneralSpeed * avgUpgLvlsForGeneralSpeed * 100f + spdBMin; }
    }
    /// <summary>
    /// Same weighted fraction, with oil weighted most, for friction.
    /// </summary>
    public static float avgUpgLvlsForFriction
    {
        get { return ((int)prog.oil * upgImpMax + (int)prog.bounciness * upgImpHigh + (int)prog.extractor * upgImpHigh + (int)prog.maxStomp * upgImpMed +
                 (int)prog.launchPower * upgImpMed + (int)prog.copControl * upgImpMed + (int)prog.strength * upgImpLow + (int)prog.bodybuilding * upgImpLow +
                 (int)prog.pickpocket * upgImpMin + (int)prog.speedometer * upgImpMin + (int)prog.cakecarver * upgImpMin) /
                (upgImpMax * CharacterStats.oilLength + upgImpHigh * CharacterStats.bouncinessLength + upgImpHigh * CharacterStats.extractorLength +
                 upgImpMed * CharacterStats.maxStompLength + upgImpMed * CharacterStats.launchPowerLength + upgImpMed * CharacterStats.copControlLength +
                 upgImpLow * CharacterStats.strengthLength + upgImpLow * CharacterStats.bodybuildingLength + upgImpLow * CharacterStats.pantsonfireLength +
                 upgImpMin * CharacterStats.pickpocketLength + upgImpMin * CharacterStats.speedometerLength + upgImpMin * CharacterStats.cakecarverLength);
        }
    }
    /// <summary>
    /// Same weighted fraction, with cop control weighted most, for police.
    /// </summary>
    public static float avgUpgLvlsForPolice
    {
        get
        {
            return ((int)prog.copControl * upgImpMax + (int)prog.maxStomp * upgImpHigh + (int)prog.bodybuilding * upgImpHigh + (int)prog.strength * upgImpHigh +
                 (int)prog.oil * upgImpMed + (int)prog.bounciness * upgImpMed + (int)prog.extractor * upgImpMed + (int)prog.launchPower * upgImpLow +
                 (int)prog.pickpocket * upgImpMin + (int)prog.speedometer * upgImpMin + (int)prog.cakecarver * upgImpMin) /
                (upgImpMax * CharacterStats.copControlLength + upgImpHigh * CharacterStats.maxStompLength + upgImpHigh * CharacterStats.bodybuildingLength +
                 upgImpHigh * CharacterStats.strengthLength + upgImpMed * CharacterStats.oilLength + upgImpMed * CharacterStats.bouncinessLength +
                 upgImpMed * CharacterStats.extractorLength + upgImpLow * CharacterStats.launchPowerLength + upgImpLow * CharacterStats.pantsonfireLength +
                 upgImpMin * CharacterStats.pickpocketLength + upgImpMin * CharacterStats.speedometerLength + upgImpMin * CharacterStats.cakecarverLength);
        }
    }
    /// <summary>
    /// Counts only whether each of the five gummy upgrades has at least one level. Owning pogo and
    /// drill gives 1 − 2/5 = 0.6, and owning all five gives 0.
    /// </summary>
    public static float avgUpgLvlsForSpecialSpawn
    {
        get
        {
            return 1f - (Mathf.Min((int)prog.pogo, 1f) + Mathf.Min((int)prog.barrel, 1f) +
                 Mathf.Min((int)prog.flappy, 1f)
                 + Mathf.Min((int)prog.drill, 1f) + Mathf.Min((int)prog.hotPepper, 1f)) / 5f;
        }
    }
    /// <summary>
    /// Sets NormalSpawner.percentOne to 0 in every run. On the first launch only, it also queues
    /// four basic enemies two realtime ticks apart, starts the second spawner phase at tick 80 and
    /// shows the stomp tutorial at tick 115.
    /// </summary>
    internal void TutoSetup()
    {
        NormalSpawner.percentOne = 0;
        if (prog.firstLaunch)
        {
            UI.GetPage("SlidePointer", true).Hide(false);
            GameMaster.allPlaysPuppet.WaitToDo(delegate { instance.spawnerBasic.Spawn(Puppet.instantiate("enemies/01_base/basic1"), new Vector2(0f, 0f), 0f); }, 58, null, UpdatePhase.Realtime);
            GameMaster.allPlaysPuppet.WaitToDo(delegate { instance.spawnerBasic.Spawn(Puppet.instantiate("enemies/01_base/basic1"), new Vector2(0f, 0f), 0f); }, 60, null, UpdatePhase.Realtime);
            GameMaster.allPlaysPuppet.WaitToDo(delegate { instance.spawnerBasic.Spawn(Puppet.instantiate("enemies/01_base/basic1"), new Vector2(0f, 0f), 0f); }, 62, null, UpdatePhase.Realtime);
            GameMaster.allPlaysPuppet.WaitToDo(delegate { instance.spawnerBasic.Spawn(Puppet.instantiate("enemies/01_base/basic1"), new Vector2(0f, 0f), 0f); }, 64, null, UpdatePhase.Realtime);
            GameMaster.allPlaysPuppet.WaitToDo(delegate { FPI.inst.ShowTutoPopupStomp(); }, 115, null, UpdatePhase.Realtime);
            GameMaster.allPlaysPuppet.WaitToDo(delegate { instance.spawnerBasic.Begin2(); }, 80, null, UpdatePhase.Realtime);
        }
    }
    /// <summary>
    /// Sets the next ad gummy wait by lerping between 100 + 40b and 150 + 50b with a random r, then
    /// updates the bias b. Example: b = 1, r = 0.5 gives a wait of 170 and a bias of 0.75 + 3 −
    /// 1.25 = 2.5. A high r means a long wait now and a smaller bias rise.
    /// </summary>
    internal static void SetAddGummySpawnTime()
    {
        if (time == null) time = SaveObject.Get<Times>();
        if (time.adBias < 1f) time.adBias = 1f;
        var r = Random.value;
        time.adTime = Mathf.Lerp(100f + 40f * time.adBias, 150 + 50 * time.adBias, r);
        // Starting from a bias of at least 1, the new bias always lands between 1.25 and 4.
        time.adBias *= 0.75f;
        time.adBias += 3f - r * 2.5f;
        time.adBias = Mathf.Clamp(time.adBias, 0f, 4f);
    }
    /// <summary>
    /// Same scheme for the candy-wrapped gummy with a range of 75 + 30b to 160 + 65b: b = 1, r =
    /// 0.5 gives 165.
    /// </summary>
    internal static void SetCandyWrappedGummySpawnTime()
    {
        if (time == null) time = SaveObject.Get<Times>();
        if (time.cwBias < 1f) time.cwBias = 1f;
        var r = Random.value;
        time.cwTime = Mathf.Lerp(75 + 30 * time.cwBias, 160 + 65 * time.cwBias, r);
        time.cwBias *= 0.75f;
        time.cwBias += 3f - r * 2.5f;
        time.cwBias = Mathf.Clamp(time.cwBias, 0, 4f);
    }
    /// <summary>
    /// Only shortens the stored ad wait, down to a fresh random draw, and never lengthens it. The
    /// bias is clamped here but not updated.
    /// </summary>
    public static void SetupAdSpawnTime()
    {
        if (time == null) time = SaveObject.Get<Times>();
        if (time.adBias < 1f) time.adBias = 1f;
        RealTimeClock.Initialize();
        var r = Random.value;
        time.adTime = Mathf.Min(Mathf.Lerp(100f + 40f * time.adBias, 150 + 50 * time.adBias, r), time.adTime);
        time.adBias = Mathf.Clamp(time.adBias, 0f, 4f);
    }
    /// <summary>
    /// Used after a missed ad gummy: the next one comes after a fixed short random wait of 20 to
    /// 69.
    /// </summary>
    public static void MissedAdGummySpawnTime()
    {
        if (time == null) time = SaveObject.Get<Times>();
        time.adTime = Random.Range(20, 70);
    }
    /// <summary>
    /// Used after a missed candy-wrapped gummy: the next one comes after a random wait of 45 to
    /// 114.
    /// </summary>
    public static void MissedCandyWrappedGummySpawnTime()
    {
        if (time == null) time = SaveObject.Get<Times>();
        time.cwTime = Random.Range(45, 115);
    }

    /// <summary>
    /// Fires a pooled particle burst at the entity. Unless overridden, X force is 0.9 ×
    /// generalSpeed + 10 + a quarter of any speed above 30, plus modForceX: at speed 70 with no
    /// modifier that is 63 + 10 + 10 = 83. Y force is 0.75 × the entity's vY + (modForceY + 1.2) /
    /// 2.
    /// </summary>
    public void spawnParticles(BasicSimpleEntity entity, string partName, float offsetX = 0, float offsetY = 0, float modForceX = 0, float modForceY = 0, bool overrideForcesXY = false, float offsetZ = 0)
    {
        var particles = Puppet.instantiate(partName);
        var vYShare = 0f;
        var speedShare = 0f;
        var explosion = particles.GetComponent<NormalParticleExplosion>();
        if (!overrideForcesXY)
        {
            modForceX += 10f + Mathf.Max(0, generalSpeed - 30) * 0.25f;
            modForceY += 1.2f;
            speedShare = 0.9f;
            vYShare = 0.75f;
        }
        else
        {
            // With the override, the caller's forces are used unchanged and 98% of the speed and
            // vY carries over.
            speedShare = 0.98f;
            vYShare = 0.98f;
        }

        explosion.explosionXForce = generalSpeed * speedShare + modForceX;
        explosion.explosionYForce = entity.vY * vYShare + modForceY * 0.5f;
        explosion.explode(entity.transform.position + new Vector3(offsetX, offsetY, offsetZ));
    }

    /// <summary>
    /// Transform version of spawnParticles: there is no vertical velocity to inherit, so Y force
    /// comes only from modForceY.
    /// </summary>
    public void spawnParticles(Transform entity, string partName, float offsetX = 0, float offsetY = 0, float modForceX = 0, float modForceY = 0, bool overrideForcesXY = false, float offsetZ = 0)
    {
        var particles = Puppet.instantiate(partName);
        var vYShare = 0f;
        var speedShare = 0f;
        var explosion = particles.GetComponent<NormalParticleExplosion>();
        if (!overrideForcesXY)
        {
            modForceX += 10f + Mathf.Max(0, generalSpeed - 30) * 0.25f;
            modForceY += 1.2f;
            speedShare = 0.9f;
            vYShare = 0.75f;
        }
        else
        {
            speedShare = 0.98f;
            vYShare = 0.98f;
        }
        
        explosion.explosionXForce = generalSpeed * speedShare + modForceX;
        explosion.explosionYForce = modForceY * 0.5f;
        explosion.explode(entity.transform.position + new Vector3(offsetX, offsetY, offsetZ));
    }

    /// <summary>
    /// Parents the burst to the camera with speed inheritance off, so the particles follow the view
    /// instead of scrolling with the level.
    /// </summary>
    public void spawnParticlesOffWorld(Transform entity, string partName, float offsetX = 0, float offsetY = 0, float offsetZ = 0)
    {
        var particles = Puppet.instantiate(partName);
        var explosion = particles.GetComponent<NormalParticleExplosion>();
        particles.transform.parent = camera.transform;
        explosion.withSpeed = false;
        explosion.explode(entity.transform.position + new Vector3(offsetX, offsetY, offsetZ));
    }

    internal void EndGame()
    {
    }
    /// <summary>
    /// Brings in the allies, then tries the chili 100 ticks later.
    /// </summary>
    internal void GameEndCutscene()
    {
        MainChar.instance.SpawnMyAllies();
        PuppetMaster.WaitToDo(delegate { MainChar.instance.tryChili(); }, 100);
    }
    /// <summary>
    /// Stops the camera's own movement so its two-second pan to the bag is not overridden.
    /// </summary>
    internal void EndGamePrepare()
    {
        Cameraman.inst.StopEverything();
        Cameraman.inst.transform.DOMoveX(bag.transform.position.x, 2f).SetEase(Ease.InOutSine);
    }
    /// <summary>
    /// Raises the camera by 180 twice, the second rise starting where the first ends, compiles the
    /// cash, and 260 ticks later shows the ending comic and saves the real progress to the cloud
    /// slot.
    /// </summary>
    internal void GameEndCutsceneAfterChili()
    {
        var firstRise = Cameraman.inst.transform.DOMoveY(Cameraman.inst.transform.position.y + 180, 1.5f).SetEase(Ease.InSine);
        firstRise.OnComplete(delegate
        {
            Cameraman.inst.transform.DOMoveY(Cameraman.inst.transform.position.y + 180, 1.5f).SetEase(Ease.OutQuad);
        });
        Debrief.CompileCash();
        PuppetMaster.WaitToDo(delegate
        {
            UI.GetPage("comicStrip_end1", true).Show(false);
            SaveObject.progressCloud = FPI.RealProgress();
            SaveObject.Save();
        }, 260);
    }
    internal static void OnExitDoor()
    {
    }
    /// <summary>
    /// Cycles rainbowColor through six hues in 0.1-second linear steps, half a second a cycle,
    /// looping forever. The sequence is registered on the main character's puppet, which holds it
    /// under that name.
    /// </summary>
    internal void StartRainbow()
    {
        var rainbowDotween = DOTween.Sequence().SetLoops(-1);
        rainbowColor = new Color(1, 0.23f, 0.23f);
        rainbowDotween.Append(DOTween.To(() => rainbowColor, delegate (Color x)
        {
            rainbowColor = x;
        }, new Color(0.88f, 0.88f, 0.23f), 0.1f).SetEase(Ease.Linear));
        rainbowDotween.Append(DOTween.To(() => rainbowColor, delegate (Color x)
        {
            rainbowColor = x;
        }, new Color(0.23f, 1f, 0.23f), 0.1f).SetEase(Ease.Linear));
        rainbowDotween.Append(DOTween.To(() => rainbowColor, delegate (Color x)
        {
            rainbowColor = x;
        }, new Color(0.23f, 0.88f, 0.88f), 0.1f).SetEase(Ease.Linear));
        rainbowDotween.Append(DOTween.To(() => rainbowColor, delegate (Color x)
        {
            rainbowColor = x;
        }, new Color(0.23f, 0.23f, 1f), 0.1f).SetEase(Ease.Linear));
        rainbowDotween.Append(DOTween.To(() => rainbowColor, delegate (Color x)
        {
            rainbowColor = x;
        }, new Color(0.88f, 0.23f, 0.88f), 0.1f).SetEase(Ease.Linear));
        rainbowDotween.Play();
        MainChar.instance.GetComponent<Puppet>().Tween("rainbowColors ", rainbowDotween);
    }
}
