using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The host's side: the asset table with the art sizes the code measures, and a player who taps
/// the play field and the buttons the screens offer.
/// </summary>
public static class Host
{
    /// <summary>
    /// The table's prefabs, then the sizes of their art: the cameras show 1920x1080 (the hero at
    /// 600,400 of it), the hills are 1200 wide, a door's cake is 1784x1180 (CakePartManager's
    /// example), the ring displays have their slots.
    /// </summary>
    public static void LoadAssets()
    {
        var dir = new System.IO.DirectoryInfo(AppContext.BaseDirectory);
        while (!System.IO.File.Exists(System.IO.Path.Combine(dir.FullName, "example", "assets.txt")))
        {
            dir = dir.Parent;
        }
        Engine.LoadAssetTable(System.IO.Path.Combine(dir.FullName, "example", "assets.txt"));
        var scene = (GameObject)Resources.Load("Scenes/Gameplay");
        foreach (var cam in scene.GetComponentsInChildren<Camera>(true))
        {
            cam.orthographicSize = 540;
        }
        scene.transform.Find("CamContainer/gameCamera").GetComponent<Cameraman>()._wantedPos = new Vector2(600, 400);
        // The hills are laid end to end from the ring's backdrop.
        var hills = ((GameObject)Resources.Load("Backgrounds/Environment1")).transform.Find("hills");
        hills.GetComponent<BGPane>().parallaxPercent = new Vector2(0.5f, 0.3f);
        for (int i = 0; i < hills.childCount; i++)
        {
            hills.GetChild(i).localPosition = new Vector3(-1100 + 1191 * i, -300, 0);
            hills.GetChild(i).GetComponent<MeshRenderer>().localBounds = new Bounds(new Vector3(600, 0, 0), new Vector3(1200, 400, 0));
        }
        var backdrop = hills.Find("hill0").GetComponent<BGPaneAdjust>();
        backdrop.anchorsLeft = true;
        backdrop.offset = -20;
        scene.transform.Find("LevelMover/Ring").localPosition = new Vector3(0, -300, 0);
        scene.transform.Find("MainChar").localPosition = new Vector3(0, -300, 0);
        var ui = (GameObject)Resources.Load("Scenes/UI");
        foreach (var display in ui.GetComponentsInChildren<DisplayItems>(true))
        {
            display.sprites = display.GetComponentsInChildren<tk2dSprite>(true);
        }
        ui.transform.Find("battleGroup/allies").GetComponent<DisplayItems>().isAllies = true;
        var meter = ui.transform.Find("hud/hud_stompMeter").GetComponent<PucksCollection>();
        meter.puckPrefab = (GameObject)Resources.Load("ui/stompPuck");
        meter.highest = meter.transform.Find("highest");
        meter.lowest = meter.transform.Find("lowest");
        meter.highest.localPosition = new Vector3(0, 150, 0);
        meter.total = meter.valPerPuck = 1;
        meter.puckPrefab.transform.Find("fillBehind").GetComponent<MeshRenderer>().localBounds = new Bounds(Vector3.zero, new Vector3(40, 100, 0));
        var hook = ((GameObject)Resources.Load("pineapple")).transform.Find("hookVisual");
        hook.Find("rope").GetComponent<MeshRenderer>().localBounds = new Bounds(Vector3.zero, new Vector3(50, 10, 0));
        hook.gameObject.SetActive(false);
        ((GameObject)Resources.Load("enemies/HotPepper")).GetComponent<BasicEnemy>().specialEffect = SpecialEnemyType.hotPepper;
        ((GameObject)Resources.Load("enemies/HoneyPot")).GetComponent<BasicEnemy>().specialEffect = SpecialEnemyType.honeyPot;
        var hi = ((GameObject)Resources.Load("Backgrounds/HiDistanceField")).GetComponent<HiDistance>();
        hi.newRecordgo = hi.transform.Find("newRecord").gameObject;
        hi.distance = hi.transform.Find("distance").GetComponent<tk2dTextMesh>();
        hi.distance2 = hi.transform.Find("distance2").GetComponent<tk2dTextMesh>();
        for (int i = 1; i <= 6; i++)
        {
            var door = (GameObject)Resources.Load("Doors/Door" + i);
            door.transform.Find("back").localPosition = new Vector3(1800, 0, 0);
            door.transform.Find("cake").localPosition = new Vector3(0, -590, 0);
            door.transform.Find("cake").GetComponent<MeshRenderer>().localBounds = new Bounds(new Vector3(892, 590, 0), new Vector3(1784, 1180, 0));
        }
    }

    /// <summary>
    /// Plays like a person: in the ring it taps to launch, in flight it stomps when falling from
    /// high, and it goes through the debrief's pop-ups and buttons to the shop and plays again.
    /// </summary>
    public class Player
    {
        public int shopsSeen;
        readonly Action<string> say;
        readonly HashSet<string> shown = new HashSet<string>();
        int frames;
        int lastReport;
        bool inDoor;
        bool stuck;
        bool onBoss;
        int rift;

        public Player(Action<string> say)
        {
            this.say = say;
        }

        bool Shown(string page)
        {
            var p = UI.Get(page, true);
            return p != null && p.gameObject.activeInHierarchy;
        }

        bool Appeared(string page)
        {
            bool now = Shown(page);
            bool was = shown.Contains(page);
            if (now) shown.Add(page); else shown.Remove(page);
            return now && !was;
        }

        public void Look()
        {
            frames++;
            var hero = MainChar.instance;
            if (GameHelper.instance != null && hero != null && !hero.launched && frames > 40)
            {
                say("Run " + GameStart.inst.runs + ": in the ring against " + BasicRingOpponent.inst.name.Replace("(Clone)", "") +
                    " (health " + (int)SaveObject.Get<Progress>().curOpponentHealth + ")");
                hero.OnTap();
                lastReport = frames;
            }
            if (GameHelper.instance != null && hero != null && hero.launched && !hero.finished2)
            {
                if (hero.vY < -20 && hero.y > hero.floorY + 400 && !hero.stomping) hero.OnTap();
                if (hero.inDoorMode != inDoor)
                {
                    inDoor = hero.inDoorMode;
                    say(inDoor ? "  broke into door " + (GameHelper.instance.currentStep + 1) + " at speed " + (int)GameHelper.instance.generalSpeed
                        : "  out of the door at speed " + (int)GameHelper.instance.generalSpeed + ", cake eaten " + (int)(CakePartManager.currentManager.percentEaten * 100) + "%");
                }
                if (hero.stuck && !stuck)
                {
                    say("  stuck in a door");
                }
                stuck = hero.stuck;
                // The story's end: the portal's first opening pauses until a tap; the rift; the last boss.
                if (PuppetMaster.gameState == GameState.Paused)
                {
                    say("  the bag: the portal opens, tap to go on");
                    hero.OnTap();
                }
                if (GameHelper.instance.riftLevel != rift)
                {
                    rift = GameHelper.instance.riftLevel;
                    if (rift > 0) say("  into the portal: rift " + rift);
                }
                if (hero.onLastBoss && !onBoss)
                {
                    say("  the last boss stops the hero, its health " + (int)SaveObject.Get<Progress>().lastBossHealth);
                }
                onBoss = hero.onLastBoss;
                if (frames - lastReport >= 120)
                {
                    lastReport = frames;
                    say("  distance " + (int)(GameHelper.instance.distance * 0.01f) + " m, speed " + (int)GameHelper.instance.generalSpeed +
                        ", cash " + GameMaster.playerStats.killMoney + (hero.inDoorMode ? ", in a door" : ""));
                }
            }
            if (Shown("pop_forDebrief"))
            {
                say("Unlock pop-up: " + UI.Get<UIBBPopup>("pop_forDebrief").shownTitle);
                UI.GetButton("bt_close", true).Select();
            }
            if (Shown("sc_recipesPiecePopUp"))
            {
                say("Recipe piece pop-up: a new rift");
                UI.Get("sc_recipesPiecePopUp").Find("bt_close").GetComponent<UIButton>().Select();
            }
            if (Appeared("comicStrip_end1"))
            {
                say("The end: the allies, the chili and the comic strip");
                UI.GetButton("bt_comicStripToShop").Select();
            }
            foreach (var name in new[] { "missionContinue", "missionContinue1" })
            {
                if (Appeared(name))
                {
                    say("Missions page: continue");
                    UI.GetButton(name, true).Select();
                }
            }
            if (Appeared("sc_debrief"))
            {
                say("Debrief: run over at " + (int)(FPI.inst.totalDistance * 0.01f) + " m (best " + (int)(SaveObject.Get<Progress>().bestDistance * 0.01f) +
                    " m), " + LevelEventMonitor.numDoors + " doors");
            }
            if (Appeared("allButtons"))
            {
                say("  cash this run " + UI.Get<tk2dTextMesh>("fieldCashThisRun").text + " x" + UI.Get<tk2dTextMesh>("fieldTotalMultiplier").text +
                    " = " + UI.Get<tk2dTextMesh>("fieldTotalCashThisRun").text + ", gold " + UI.Get<tk2dTextMesh>("fieldTotalCash").text);
                UI.GetButton("bt_GoToShopInDebrief").Select();
            }
            if (Appeared("sc_shop"))
            {
                shopsSeen++;
                var missions = new List<string>();
                for (int i = 0; i < 3; i++)
                {
                    var slot = MissionPicker2.GetSlot(i);
                    if (slot != null && slot.mission != null) missions.Add(slot.mission.id + " " + (int)slot.mission.progress + "/" + slot.mission.goal);
                }
                say("Shop: gold " + (long)SaveObject.Get<Progress>().golds + ", missions " + string.Join(", ", missions));
                frames = 0;
                UI.GetButton("bt_play").Select();
            }
        }
    }
}
