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
        // Each environment's hills (1 to 13, the rift's included) are laid end to end, Environment1's
        // from the ring's backdrop.
        for (int e = 1; e <= 13; e++)
        {
            var hills = ((GameObject)Resources.Load("Backgrounds/Environment" + e)).transform.Find("hills");
            hills.GetComponent<BGPane>().parallaxPercent = new Vector2(0.5f, 0.3f);
            for (int i = 0; i < hills.childCount; i++)
            {
                hills.GetChild(i).localPosition = new Vector3(-1100 + 1191 * i, -300, 0);
                hills.GetChild(i).GetComponent<MeshRenderer>().localBounds = new Bounds(new Vector3(600, 0, 0), new Vector3(1200, 400, 0));
            }
        }
        var backdrop = ((GameObject)Resources.Load("Backgrounds/Environment1")).transform.Find("hills/hill0").GetComponent<BGPaneAdjust>();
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
        // The level's cash and explosive gummies: their effect, and the flyers keep their height.
        var gummies = new (string, SpecialEnemyType)[] { ("cashWalker", SpecialEnemyType.cash), ("cashFlying", SpecialEnemyType.airCash), ("explosiveWalker", SpecialEnemyType.explosive), ("explosiveFlying", SpecialEnemyType.airExplosive) };
        foreach (var (path, kind) in gummies)
        {
            var gummy = ((GameObject)Resources.Load("enemies/01_base/" + path)).GetComponent<BasicEnemy>();
            gummy.specialEffect = kind;
            gummy.isFlying = path.EndsWith("Flying");
        }
        // The level's general items push the debrief event they are named after.
        foreach (var e in new[] { SpecialEvent.RatingUnlock, SpecialEvent.RatingUnlock2, SpecialEvent.ThisIsRecipe, SpecialEvent.UnlockGlitchShopPoint04, SpecialEvent.Unlock2038 })
        {
            ((GameObject)Resources.Load("levelEvents/" + e)).GetComponent<UnlockSomethingLevelEvent>().eventToPush = e;
        }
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
        LoadPinataModsAndSale();
        LoadSceneryAndMissions();
        LoadShop();
        LoadSceneHelpers();
    }

    /// <summary>
    /// The pinata button's parts, the cards' faces and title colours (main shop, enemies,
    /// opponents, consumables), the mods page's row, the real-money product and its flash-sale
    /// twin.
    /// </summary>
    static void LoadPinataModsAndSale()
    {
        var pinataButton = ((GameObject)Resources.Load("UI/sc_shop")).transform.Find("bt_pinata").GetComponent<PinataGetButton>();
        pinataButton.timeText = pinataButton.transform.Find("time").GetComponent<tk2dTextMesh>();
        pinataButton.readyClip = pinataButton.transform.Find("ready").gameObject;
        pinataButton.notReadyClip = pinataButton.transform.Find("notReady").gameObject;
        pinataButton.notEnoughContent = pinataButton.transform.Find("notEnough").gameObject;
        pinataButton.normalContent = pinataButton.transform.Find("normal").gameObject;
        pinataButton.buttonContent = pinataButton.transform.Find("content").gameObject;
        var cards = ((GameObject)Resources.Load("UI/sc_pinata")).transform;
        for (int i = 1; i <= 7; i++)
        {
            var card = cards.Find("bonusTicket" + i).GetComponent<PinataCard>();
            card.discountCore = card.transform.Find("core/discount").gameObject;
            card.cashCore = card.transform.Find("core/cash").gameObject;
            card.candyShardsCore = card.transform.Find("core/shards").gameObject;
            card.consumableCore = card.transform.Find("core/condumable").gameObject;
            card.discountText = card.transform.Find("core/discount/percent/text").GetComponent<tk2dTextMesh>();
            card.cardBG = card.transform.Find("core/bg").GetComponent<tk2dSprite>();
            card.colors = new[] { new Color(0, 0, 1), new Color(1, 0.4f, 0.7f), new Color(1, 0.5f, 0), new Color(0, 1, 0) };
        }
        ((GameObject)Resources.Load("UI/sc_mods")).GetComponent<ListOfMods>().modPrefab = (GameObject)Resources.Load("ui/modEntry");
        var product = ((GameObject)Resources.Load("UI/sc_BuyWithMoney")).GetComponentInChildren<BuyWithMoneyButton>(true);
        product.product = "t12_superpinatas";
        product.flashProduct = "t12_superpinatas_flash";
    }

    /// <summary>
    /// Each environment's clouds (above the hills) and ground pieces (on the floor) in its own art set,
    /// the shadow of the hero and the gummies, the ring as a stage, the distance bar's ends, the
    /// mission icons' slots.
    /// </summary>
    static void LoadSceneryAndMissions()
    {
        for (int e = 1; e <= 13; e++)
        {
            var env = ((GameObject)Resources.Load("Backgrounds/Environment" + e)).transform;
            var clouds = env.Find("clouds").GetComponent<CloudGenerator>();
            clouds.myCloud = "" + e;
            clouds.minDistForCloud = 300;
            clouds.maxDistForCloud = 700;
            clouds.minCloudHeight = 100;
            clouds.maxCloudHeight = 350;
            clouds.minScale = clouds.maxScale = 1;
            clouds.color = new Color(1, 1, 1, 0.6f);
            var ground = env.Find("ground").GetComponent<GroundAssetsGenerator>();
            ground.myAssets = "" + e;
            ground.minDistForAsset = 400;
            ground.maxDistForAsset = 900;
            ground.transform.localPosition = new Vector3(0, -580, 0);
        }
        var shadow = Resources.Load("MainCharEffects/Shadow");
        foreach (var path in new[] { "bison", "pineapple", "pollo", "beast", "enemies/01_base/basic1", "enemies/01_base/flyingBasic1", "enemies/01_base/police" })
        {
            SetSerialized(((GameObject)Resources.Load(path)).GetComponent<ShadowCaster>(), "ShadowOriginal", shadow);
        }
        ((GameObject)Resources.Load("Scenes/Gameplay")).transform.Find("LevelMover/Ring").GetComponent<RemoveIfTooFar>().isStage = true;
        var bar = ((GameObject)Resources.Load("Scenes/UI")).transform.Find("hud/hud_lengthThisRun");
        bar.Find("leftPeg").localPosition = new Vector3(-300, 0, 0);
        bar.Find("rightPeg").localPosition = new Vector3(300, 0, 0);
        // The run's mission icons show slots 0 to 2; their progress text follows each tick.
        var icons = ((GameObject)Resources.Load("Scenes/UI")).transform.Find("pauseHud/missionInHudPage/hud_missions");
        for (int i = 0; i < 3; i++)
        {
            SetSerialized(icons.GetChild(i).GetComponent<MissionIcon>(), "slot", i);
            icons.GetChild(i).Find("progress").GetComponent<MissionProgress>().isProgressDisplay = true;
        }
    }

    /// <summary>Sets a field that the inspector shows though the code keeps it private.</summary>
    static void SetSerialized(Component target, string field, object value)
    {
        target.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(target, value);
    }

    /// <summary>
    /// The shop's inspector values: an item sells the Progress level it is named after, at its tab's
    /// prices (ShopStats), titled by that name, its art "shop_<tab>_<name>"; an upgrade may be overclocked; some items wait for
    /// the unlock the debrief gives (an opponent for its opponents', a consumable for the
    /// consumables'). Discount tickets spread over 300. The time-travel button shows once time
    /// travel is unlocked, and its press shows the New Game+ page.
    /// </summary>
    static void LoadShop()
    {
        var shop = ((GameObject)Resources.Load("UI/sc_shop")).transform;
        var unlocks = new Dictionary<string, string> {
            { "bodybuilding", "isBodyBuildingUnlocked" }, { "cakecarver", "isCakeCarverUnlocked" }, { "copControl", "isCopControlUnlocked" },
            { "strength", "isStrengthUnlocked" }, { "opponent2", "opponentsAvailable" }, { "opponent3", "opponents3Available" },
            { "opponent4", "opponents4Available" }, { "opponent5", "opponents5Available" }, { "chiliBomb", "consumablesAvailable" },
            { "fuelFajita", "consumablesAvailable" }, { "paparazziPepper", "consumablesAvailable" } };
        var title = typeof(ShopItem).GetField("title", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
        foreach (var item in shop.GetComponentsInChildren<ShopItem>(true))
        {
            string tab = item.transform.parent.name;
            item.stat = item.name;
            item.costLookup = tab.Substring(0, tab.Length - 1) + "Costs";
            item.consumable = tab == "consumables";
            item.overclockable = tab == "upgrades";
            if (tab == "opponents") item.opponentNum = item.name[8] - '1';
            unlocks.TryGetValue(item.name, out item.availableVariable);
            title.SetValue(item, new[] { item.name });
            item.transform.Find("graph").GetComponent<tk2dSprite>().SetSprite("shop_" + tab + "_" + item.name);
        }
        foreach (var zone in shop.GetComponentsInChildren<DiscountZone>(true))
        {
            zone.transform.Find("discountSpan").localPosition = new Vector3(300, 0, 0);
        }
        var panel = shop.Find("shopItemExtension");
        panel.Find("price").GetComponent<ShopItemPartPrice>().fullPrice = true;
        panel.Find("buyButton").GetComponent<ShopItemBuyButtonScript>().shader = panel.Find("buyButton/shader").GetComponent<MeshRenderer>();
        shop.Find("timeTravel").GetComponent<HideIfNotYetUnlocked>().availableVariable = "timeTravelUnlocked";
        shop.Find("timeTravel/bt_newGamePlus").gameObject.AddComponent<PageButton>().page = "sc_newGamePlus";
        shop.Find("bt_mods").gameObject.AddComponent<PageButton>().page = "sc_mods";
    }

    /// <summary>
    /// The scene helpers' inspector values: the ring name's width, the drag hint (its page saved
    /// hidden), its terms and its mouse (ticked for removal on mobile), the restore button (on
    /// Android), the speed lines' quality, the opponents button's lock, the art sizes of the debriefs'
    /// cash count and of the candy bar's count and icon, and the pages' close buttons.
    /// </summary>
    static void LoadSceneHelpers()
    {
        var ui = ((GameObject)Resources.Load("Scenes/UI")).transform;
        ui.Find("battleGroup/opponentName").GetComponent<tk2dTextMesh>().wordWrapWidth = 300;
        var hint = ui.Find("SlidePointer");
        hint.gameObject.SetActive(false);
        hint.Find("text").GetComponent<I2.Loc.Localize>().mTerm = "tuto click and drag";
        hint.Find("text").GetComponent<SetTermIfMobile>().newTerm = "tuto tap and drag";
        hint.Find("hand/mouse").GetComponent<DeleteIf>().mobile = true;
        var shop = ((GameObject)Resources.Load("UI/sc_shop")).transform;
        shop.Find("bt_restorePurchases").GetComponent<DeleteIf2>().android = true;
        ((GameObject)Resources.Load("Scenes/Gameplay")).transform.Find("CamContainer/gameCamera/speedLines").GetComponent<DisableIfQualityIsLowerThan>().disableIf = 3;
        var opponents = shop.Find("bt_opponents");
        var grey = opponents.GetComponent<GrisailleIfNotYetUnlocked>();
        grey.availableVariable = "opponentsAvailable";
        grey.toAffect1 = opponents.GetComponent<UIButton>();
        grey.toAffect2 = opponents.GetComponent<tk2dSprite>();
        grey.toAffect2.SetSprite("ui_bt_opponents");
        grey.toAffect3 = opponents.Find("lock").GetComponent<MeshRenderer>();
        foreach (var debrief in new[] { "UI/sc_debrief", "UI/sc_debrief2" })
        {
            var count = ((GameObject)Resources.Load(debrief)).transform.Find("TotalCashThisRun/fieldTotalCashThisRun");
            count.GetComponent<MeshRenderer>().localBounds = new Bounds(Vector3.zero, new Vector3(120, 40, 0));
        }
        var bar = ((GameObject)Resources.Load("UI/sc_newGamePlus")).transform.Find("CandyBarInShop/CenterMe2");
        bar.Find("numCandies").GetComponent<MeshRenderer>().localBounds = new Bounds(new Vector3(30, 0, 0), new Vector3(60, 40, 0));
        bar.Find("candyIcon").localPosition = new Vector3(-50, 0, 0);
        bar.Find("candyIcon").GetComponent<MeshRenderer>().localBounds = new Bounds(Vector3.zero, new Vector3(40, 40, 0));
        foreach (var page in new[] { "sc_mods", "sc_timedPinatas", "pop_pinataUnavailable", "pop_pinataUnavailableTime", "pop_tutoCactus" })
        {
            ((GameObject)Resources.Load("UI/" + page)).transform.Find("bt_close").gameObject.AddComponent<PageButton>();
        }
    }

    /// <summary>
    /// A button's hook where the scene sets one in the inspector and the code names none: a press
    /// shows the page; on a page's close button, which names none, it hides the page it is on.
    /// </summary>
    public class PageButton : MonoBehaviour
    {
        public string page;

        void OnSelect()
        {
            if (page == null) GetComponentInParent<UIPage>().Hide();
            else UI.GetPage(page).Show();
        }
    }

    /// <summary>
    /// Plays like a person: in the ring it taps to launch, in flight it stomps when falling from
    /// high, and it goes through the debrief's pop-ups and buttons to the shop and plays again.
    /// </summary>
    public class Player
    {
        public int shopsSeen;
        /// <summary>In the shop, buys the cheapest upgrade (not a consumable) while the gold lasts.</summary>
        public bool buys;
        readonly Action<string> say;
        readonly HashSet<string> shown = new HashSet<string>();
        int frames;
        int lastReport;
        bool inDoor;
        bool stuck;
        int burst;
        string special;
        bool barrelPieces;
        bool onBoss;
        int rift;

        /// <summary>The debrief's plain pop-ups, each closed by its button.</summary>
        static readonly (string, string)[] popUps = {
            ("sc_recipesPiecePopUp", "Recipe piece pop-up: a new rift"), ("pop_rateMe", "Rating pop-up"), ("pop_rateMe2", "Second rating pop-up"),
            ("pop_restoredRecipeBook", "Recipe book pop-up"), ("pop_glitchShopUnlocked", "Glitch shop pop-up"), ("pop_timeTravelUnlocked", "Time travel pop-up") };

        public Player(Action<string> say)
        {
            this.say = say;
        }

        bool Shown(string page)
        {
            var p = UI.Get(page, true);
            return p != null && p.gameObject.activeInHierarchy;
        }

        /// <summary>Says so where the text shows in the built-in font (the language needs it).</summary>
        static string InFont(string what, string text)
        {
            var tm = UI.Get(text, true).GetComponent<TextMesh>();
            return tm != null && tm.font == Resources.GetBuiltinResource<Font>("Arial.ttf") ? ", " + what + " in the built-in font" : "";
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
                    " (health " + (int)SaveObject.Get<Progress>().curOpponentHealth + ")" + InFont("name", "opponentName"));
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
                string state = hero.currentState is MainCharStateInfiniteStomp ? "cactus stomp" : hero.currentState is MainCharStateNyan ? "nyan flight" : null;
                if (state != null && state != special)
                {
                    say("  " + state);
                }
                special = state;
                bool barrel = GameObject.Find("BarrelSingleGoldenPart(Clone)") != null;
                if (barrel && !barrelPieces) say("  a bonus barrel shoots the hero on and breaks into its pieces");
                barrelPieces = barrel;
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
            if (Shown("pop_tutoCactus"))
            {
                say("  the cactus tutorial, closed");
                UI.Get("pop_tutoCactus").Find("bt_close").GetComponent<UIButton>().Select();
            }
            foreach (var (page, seen) in popUps)
            {
                if ((hero == null || hero.finished2) && Shown(page))
                {
                    say(seen);
                    UI.Get(page).Find("bt_close").GetComponent<UIButton>().Select();
                }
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
            if (Shown("pinata"))
            {
                // Hits the pinata until it bursts, then picks the cards once they are out, then goes on.
                var hit = UI.GetButton("pinataButton", true);
                if (hit.available) hit.Select();
                else if (++burst == 45)
                {
                    foreach (var card in UnityEngine.Object.FindObjectsOfType<PinataCard>()) card.Select();
                    say("Pinata: " + string.Join(", ", FPI.inst.loto.prevPrizes));
                }
                var next = UI.GetButton("pinataContinue", true);
                if (next.gameObject.activeInHierarchy && burst > 45)
                {
                    burst = 0;
                    next.Select();
                }
            }
            if (Appeared("sc_newSale"))
            {
                say("Flash sale: " + SaveObject.Get<Progress>().currentSale + " at " + UI.Get<TextMesh>("flashSaleRebatePriceDynamic").text + ", closed");
                UI.GetButton("bt_closeSale", true).Select();
            }
            if (Appeared("sc_debrief") | Appeared("sc_debrief2"))
            {
                say("Debrief: run over at " + (int)(FPI.inst.totalDistance * 0.01f) + " m (best " + (int)(SaveObject.Get<Progress>().bestDistance * 0.01f) +
                    " m), " + LevelEventMonitor.numDoors + " doors");
            }
            if (Appeared("allButtons"))
            {
                say("  cash this run " + UI.Get<tk2dTextMesh>("fieldCashThisRun").text + " x" + UI.Get<tk2dTextMesh>("fieldTotalMultiplier").text +
                    " = " + UI.Get<tk2dTextMesh>("fieldTotalCashThisRun").text + ", gold " + UI.Get<tk2dTextMesh>("fieldTotalCash").text + InFont("gold", "fieldTotalCash"));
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
                while (buys)
                {
                    ShopItem cheapest = null;
                    foreach (var item in UI.Get("sc_shop").GetComponentsInChildren<ShopItem>())
                    {
                        if (!item.consumable && item.canBeBought && (cheapest == null || item.neededMoney < cheapest.neededMoney)) cheapest = item;
                    }
                    if (cheapest == null) break;
                    long gold = SaveObject.Get<Progress>().golds;
                    UI.GetButton(cheapest.name).Select();
                    UI.GetButton("buyButton").Select();
                    say("  bought " + cheapest.name + " " + (int)cheapest.level + " for " + (gold - SaveObject.Get<Progress>().golds));
                    if (gold == SaveObject.Get<Progress>().golds) break;
                }
                frames = 0;
                UI.GetButton("bt_play").Select();
            }
        }
    }
}
