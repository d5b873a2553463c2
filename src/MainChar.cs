using UnityEngine;
using DG.Tweening;

/// <summary>
/// The hero. He waits in the ring until the player's tap launches him, then moves himself each
/// frame: gravity, bounces on the ground and on gummies, speed lost to friction; he drives the run
/// (scroll and distance through GameHelper.UpdateDistance, spawns, level events, the current
/// state's OnUpdate) and ends it when he stops. The hero keeps his x; the world scrolls past him.
/// The ground is near y -470, under the door holes at -492; launch speeds are some tens per
/// frame, under the 800 scroll cap.
/// </summary>
public class MainChar : BasicSimpleEntity
{
    public static MainChar instance;

    public MainCharState currentState;
    MainCharState normalState = new MainCharStateNormal();

    public float floorY = -470f;
    public float skyPosY = 3000f;
    public float groundHeightMod;
    public float gravity = 1.1f;
    public float minSpdForShake = 60f;
    public float cakeCarveRadius = 80f;
    public float originalRadius = 60f;
    public float pickpocket = 1f;
    public float stompPoints;
    public float launchPercent = 1f;

    public bool launched;
    public bool finished2;
    public bool isDead;
    public bool stuck;
    public bool stomping;
    public bool fallStomping;
    public bool wasStomping;
    public bool inDoorMode;
    public bool inRift;
    public bool inNormalState = true;
    public bool infiniteStomp;
    public bool immune;
    public bool inCottonCandy;
    public bool canGoUnder;
    public bool onLastBoss;
    public bool savedByChili2;
    public bool maybeTooMuchCurrency;

    public AudioObject music;

    PucksCollection stompMeter;
    int verticalFrozen;
    int stompCooldown;
    int stoppedFrames;
    int flying;
    float cash;

    public bool isPollo { get { return name.ToLower().Contains("pollo"); } }
    public bool isPineapple { get { return name.ToLower().Contains("pineapple"); } }
    public bool isBeast { get { return name.ToLower().Contains("beast"); } }
    public bool isBison { get { return !isPollo && !isPineapple && !isBeast; } }

    /// <summary>
    /// The forward speed is the run's scroll speed, kept on GameHelper so that the door and the
    /// last boss stopping either one stop both.
    /// </summary>
    public float generalSpeed
    {
        get { return GameHelper.instance != null ? GameHelper.instance.generalSpeed : 0f; }
        set { if (GameHelper.instance != null) GameHelper.instance.generalSpeed = value; }
    }

    public Vector2 totalSpeed { get { return new Vector2(generalSpeed, vY); } }

    public float z { get { return transform.position.z; } }

    protected override void Awake()
    {
        base.Awake();
        instance = this;
        MainCharState.myChar = this;
        MainCharState.pup = pup;
        MainCharState.canControl = true;
        if (col != null)
        {
            originalRadius = col.radius;
        }
    }

    void Start()
    {
        if (GameHelper.instance == null)
        {
            return;
        }
        var prog = SaveObject.Get<Progress>();
        pickpocket = 1f + 0.1f * (int)prog.pickpocket;
        stompPoints = maxStompPoints;
        stompMeter = FindObjectOfType<PucksCollection>();
        if (stompMeter != null)
        {
            stompMeter.total = maxStompPoints;
            stompMeter.populate();
            stompMeter.setValSpecial(stompPoints);
        }
        if (Cameraman.inst != null)
        {
            Cameraman.inst.toFollow = transform;
        }
        if (currentState == null)
        {
            SetState(normalState);
        }
    }

    void Update()
    {
        if (instance != this || GameHelper.instance == null)
        {
            return;
        }
        // The hero holds while the game is paused (the portal's first opening).
        if (!launched || PuppetMaster.gameState == GameState.Paused)
        {
            return;
        }
        GameHelper.timeTimeScale = time.timeScale;
        if (!finished2)
        {
            Move();
            currentState.OnUpdate();
            if (inDoorMode && CakePartManager.currentManager != null)
            {
                CakePartManager.currentManager.fixedUpdate();
            }
        }
        GameHelper.instance.UpdateDistance();
        if (GameHelper.instance.spawnerBasic != null)
        {
            GameHelper.instance.spawnerBasic.update();
        }
        GameHelper.instance.monitor.update();
        if (!finished2)
        {
            CheckIfStopped();
        }
    }

    /// <summary>
    /// The player's tap on the play field: in the ring it launches the hero, in flight it goes to the current state;
    /// a paused game goes on.
    /// </summary>
    public void OnTap()
    {
        if (finished2)
        {
            return;
        }
        if (PuppetMaster.gameState == GameState.Paused)
        {
            PuppetMaster.gameState = GameState.Gameplay;
            return;
        }
        if (!launched)
        {
            Launch(launchPercent);
            return;
        }
        currentState.OnClick();
    }

    /// <summary>
    /// Launch from the ring: the opponent takes the hit, the hero leaves with a speed from the
    /// launch power, and the run begins. Speed 40-70 and lift 30-45 for percent 0-1, +5 speed per
    /// launch power level; damage 100 per launch at full power, +25% per level. The level's special
    /// gummies begin at once, on the first launch after the tutorial's gummies (Begin2).
    /// </summary>
    public void Launch(float percent)
    {
        var prog = SaveObject.Get<Progress>();
        launched = true;
        GameMaster.ingame = true;
        music = AudioController.PlayMusic("BB3 - Gameplay");
        generalSpeed = 40f + 30f * percent + 5f * (int)prog.launchPower;
        vY = 30f + 15f * percent;
        MissionMaster2.Call("launch");
        GameMaster.caller.Call("launch", percent);
        GameHelper.instance.hurtOpponent(100f * percent * (1f + 0.25f * (int)prog.launchPower));
        GameMaster.caller.Call("BeginBeginGame");
        if (prog.firstLaunch)
        {
            GameHelper.instance.TutoSetup();
        }
        else
        {
            GameHelper.instance.spawnerBasic.BeginSpecialSpawns();
        }
    }

    void Move()
    {
        float ts = time.timeScale;
        if (stompCooldown > 0) stompCooldown--;
        if (flying > 0 && --flying == 0) MissionMaster2.Call("notFlyingPollo");
        if (stuck)
        {
            vY = 0;
            return;
        }
        if (verticalFrozen > 0)
        {
            verticalFrozen--;
        }
        else
        {
            vY -= gravity * ts;
            y += vY * ts;
        }
        // Air drag: a small share of the speed each frame.
        generalSpeed = Mathf.Max(0f, generalSpeed - generalSpeed * 0.001f * ts);
        if (vY < 0)
        {
            CheckGummies();
        }
        float ground = floorY + groundHeightMod;
        if (y <= ground && !canGoUnder)
        {
            y = ground;
            if (vY < 0)
            {
                currentState.OnLand();
            }
        }
    }

    /// <summary>
    /// Lands on the first gummy under the hero while falling.
    /// </summary>
    void CheckGummies()
    {
        var hero = (Vector2)transform.position;
        float r = col != null && col.radius > 0 ? col.radius : originalRadius;
        for (int i = BasicEnemy.allEnemies.Count; i-- > 0;)
        {
            var e = BasicEnemy.allEnemies[i];
            if (e == null || e.isDead || !e.gameObject.activeInHierarchy)
            {
                continue;
            }
            var d = hero - (Vector2)e.transform.position;
            if (Mathf.Abs(d.x) < r + e.radius && d.y >= -r && d.y < r + e.radius)
            {
                currentState.OnLandOnGummy(e);
                return;
            }
        }
    }

    /// <summary>
    /// Normal ground bounce: the fall is returned at 55% (plus bounciness) and the ground takes 10%
    /// of the speed; under 8 the hero slides, losing 0.5 speed a frame. Inside a door the cake
    /// does the slowing, not the ground. Bounciness overclocked past the shop's top level
    /// (CharacterStats.bouncinessLength) adds nothing here, so the ground gives back less than the fall.
    /// </summary>
    internal void BounceOnGroundNormal()
    {
        float bounce = -vY * 0.55f;
        float rebound = Mathf.Min(calcFinalRebound(bounce, 0), bounce * (1f + 0.05f * CharacterStats.bouncinessLength));
        float friction = inDoorMode ? 0f : 1f;
        if (rebound < 8f)
        {
            vY = 0;
            generalSpeed = Mathf.Max(0f, generalSpeed - 0.5f * friction * time.timeScale);
            MissionMaster2.Call("touchGround");
            return;
        }
        vY = rebound;
        generalSpeed *= 1f - 0.1f * friction;
        MissionMaster2.Call("bounce");
        MissionMaster2.Call("touchGround");
    }

    /// <summary>
    /// Landing on a gummy explodes it and pays its boosts and cash.
    /// </summary>
    internal void BounceOnGummy(BasicEnemy enem)
    {
        enem.getExploded(false, false);
        receiveVerticalBoost(enem.bounceBoostToGive, 18, false, false, 0);
        receiveHorizontalBoost(enem.horizontalBoostToGive);
        if (enem.cashToGive > 0)
        {
            receiveGolds(enem.cashToGive, enem.transform);
        }
        receiveStompBoost(enem.stompToGive);
        if (enem.specialEffect != SpecialEnemyType.none)
        {
            QueueSpecialEffect(enem);
        }
        if (stomping)
        {
            currentState.LandStomp();
        }
    }

    /// <summary>
    /// The run ends when the hero has stood still, or been stuck, for 30 frames; once the game is
    /// ending (the last boss beaten) it ends 30 frames later whatever he does.
    /// </summary>
    void CheckIfStopped()
    {
        bool onGround = y <= floorY + groundHeightMod + 1f && Mathf.Abs(vY) < 0.01f;
        if ((generalSpeed <= 0.01f && onGround) || stuck || GameHelper.instance.isEnding)
        {
            if (++stoppedFrames >= 30)
            {
                EndRun();
            }
        }
        else
        {
            stoppedFrames = 0;
        }
    }

    /// <summary>
    /// The run is over: the best distance is kept, and the debrief starts a second later.
    /// </summary>
    void EndRun()
    {
        finished2 = true;
        isDead = true;
        generalSpeed = 0;
        var prog = SaveObject.Get<Progress>();
        float dist = GameHelper.instance.distance;
        FPI.inst.totalDistance = dist;
        bool rift = GameHelper.instance.riftLevel > 0;
        Debrief.inst.willShowBestDist = dist > (rift ? prog.bestDistanceRift : prog.bestDistance);
        if (Debrief.inst.willShowBestDist && rift)
        {
            prog.bestDistanceRift = dist;
        }
        else if (Debrief.inst.willShowBestDist)
        {
            prog.bestDistance = dist;
        }
        prog.firstLaunch = false;
        prog.justFinishedRift = rift;
        MissionMaster2.Call("endRun");
        MissionMaster2.Call("runCompleted");
        GameMaster.ingame = false;
        PuppetMaster.WaitToDo(Debrief.inst.ShowDebrief, 60);
    }

    public void SetState(MainCharState state)
    {
        if (currentState != null)
        {
            currentState.OnFinish();
        }
        currentState = state;
        inNormalState = state == normalState;
        state.OnStart();
    }

    public void QuitSpecial()
    {
        if (currentState != normalState)
        {
            SetState(normalState);
            // Normal play is on the real ground, at the hero's own size.
            groundHeightMod = 0;
            if (col != null)
            {
                col.radius = originalRadius;
            }
        }
    }

    public void Stomp()
    {
        if (stompCooldown > 0 || stomping || (stompPoints < 1 && !infiniteStomp) || y <= floorY + groundHeightMod + 1f)
        {
            return;
        }
        if (!infiniteStomp)
        {
            stompPoints--;
            ShowStompPoints();
        }
        if (isPollo)
        {
            Fly();
            return;
        }
        stomping = true;
        fallStomping = true;
        wasStomping = false;
        vY = Mathf.Min(vY, -45f);
        MissionMaster2.Call("startStomp");
        MissionMaster2.Call("freeFallStomp");
    }

    /// <summary>
    /// The hook catches the first gummy ahead within 1000.
    /// </summary>
    public bool Hook()
    {
        var e = BasicEnemy.allEnemies.Find(g => !g.isDead && g.x > x && g.x < x + 1000);
        if (e != null)
        {
            SetState(new MainCharStateHook(e));
        }
        return e != null;
    }

    /// <summary>
    /// Pollo's tap flies instead of stomping: a flap up, and a flight of 90 frames whose kills count
    /// for his mission when it ends ("notFlyingPollo").
    /// </summary>
    void Fly()
    {
        flying = 90;
        vY = Mathf.Max(vY, 25f);
        MissionMaster2.Call("flyingPollo");
    }

    public void StompCooldown(int frames)
    {
        stompCooldown = frames;
    }

    public void stopVerticalFor(int frames)
    {
        verticalFrozen = frames;
    }

    public void SetvYAfter(float newVY)
    {
        pup.WaitToDo(delegate { vY = newVY; }, 1);
    }

    public float calcFinalRebound(float bounce, int mode)
    {
        return bounce * (1f + 0.05f * (int)SaveObject.Get<Progress>().bounciness);
    }

    public float calcGravityForParticules()
    {
        return gravity * time.timeScale;
    }

    public void receiveVerticalBoost(float boost, float minBounce = 18, bool isBigBoost = false, bool forceBoost = false, float bounceAbsorb = 0)
    {
        currentState.receiveVerticalBoost(boost, minBounce, isBigBoost, forceBoost, bounceAbsorb);
    }

    public void receiveHorizontalBoost(float boost, float strugglHelpPercent = 0.5f, bool forceBoost = false)
    {
        currentState.receiveHorizontalBoost(boost, strugglHelpPercent, forceBoost);
    }

    internal void ApplyVerticalBoost(float boost, float minBounce, float bounceAbsorb)
    {
        vY = Mathf.Max(boost - bounceAbsorb, minBounce);
    }

    /// <summary>
    /// A horizontal boost; a slow hero gets a share (strugglHelpPercent) of the upgrades' help on
    /// top.
    /// </summary>
    internal void ApplyHorizontalBoost(float boost, float strugglHelpPercent)
    {
        if (boost <= 0)
        {
            return;
        }
        float help = Mathf.Max(0f, GameHelper.targetHelpSpdBoost - generalSpeed) * 0.1f * strugglHelpPercent;
        generalSpeed += boost + help;
    }

    /// <summary>
    /// Stomps the hero holds: one, plus one per max stomp level.
    /// </summary>
    public float maxStompPoints
    {
        get { return 1 + (int)SaveObject.Get<Progress>().maxStomp; }
    }

    public void receiveStompBoost(float points, Transform from = null)
    {
        stompPoints = Mathf.Min(stompPoints + points, maxStompPoints);
        ShowStompPoints();
    }

    /// <summary>
    /// The rocket-slam meter in the HUD shows the stomps held.
    /// </summary>
    void ShowStompPoints()
    {
        if (stompMeter != null)
        {
            stompMeter.val = stompPoints;
        }
    }

    /// <summary>
    /// Cash pops out as up to five coins that fly to the hero and are credited when they reach
    /// him (onCurrencyAtChar).
    /// </summary>
    public void receiveGolds(float amount, Transform from = null, bool spreadWide = false, bool big = false)
    {
        if (amount <= 0)
        {
            return;
        }
        int n = Mathf.Clamp((int)(amount / 10f), 1, 5);
        Vector3 pos = from != null ? from.position : transform.position;
        for (int i = 0; i < n; i++)
        {
            var coin = Puppet.instantiate("MainCharEffects/currency", pos).GetComponent<Currency>();
            coin.pts = amount / n;
            coin.spreadWide = spreadWide;
            coin.init2();
        }
    }

    /// <summary>
    /// A coin reached the hero: its cash counts for the run (fractions carry over).
    /// </summary>
    public void onCurrencyAtChar(float pts)
    {
        cash += pts;
        long whole = (long)cash;
        GameMaster.playerStats.killMoney += whole;
        cash -= whole;
    }

    /// <summary>
    /// A special gummy touched (landed on, blasted or hooked) hands the hero its effect.
    /// </summary>
    public void QueueSpecialEffect(BasicEnemy enem)
    {
        MissionMaster2.Call("touchAnySpecial");
        switch (enem.specialEffect)
        {
            case SpecialEnemyType.cash:
            case SpecialEnemyType.airCash:
                receiveGolds(enem.cashToGive * 2, enem.transform, true);
                break;
            case SpecialEnemyType.explosive:
            case SpecialEnemyType.airExplosive:
                MissionMaster2.Call("killBombCarrier");
                receiveHorizontalBoost(enem.horizontalBoostToGive * 2, 0.5f, true);
                break;
            case SpecialEnemyType.goodPolice:
                receiveVerticalBoost(enem.bounceBoostToGive * 1.5f, 18, true, true);
                break;
            case SpecialEnemyType.police:
                OnHurt();
                break;
            case SpecialEnemyType.hotPepper:
                SetState(new MainCharStateInfiniteStomp());
                break;
            case SpecialEnemyType.honeyPot:
                SetState(new MainCharStateNyan());
                break;
        }
    }

    /// <summary>
    /// Door strength test: the hero's speed, raised 10% per strength level, against the door's
    /// force; at the exit half the force is enough, the cake already carved.
    /// </summary>
    public bool CanBreakDoor(float force, bool atExit = false)
    {
        if (stuck || isDead)
        {
            return false;
        }
        float strength = generalSpeed * (1f + 0.1f * (int)SaveObject.Get<Progress>().strength);
        return strength >= (atExit ? force * 0.5f : force);
    }

    public void SlowDueToBreakDoor(float force, bool atExit = false)
    {
        generalSpeed = Mathf.Max(0f, generalSpeed - force * 0.25f);
    }

    public void beginThroughDoor(bool inHole)
    {
        inDoorMode = true;
        GameHelper.instance.scrollSlow = true;
        GameMaster.caller.Call("appearBombs");
        QuitSpecial();
        if (CakePartManager.currentManager != null)
        {
            CakePartManager.currentManager.touchChar = true;
        }
    }

    public void exitDoor(float a, float b)
    {
        inDoorMode = false;
        GameHelper.instance.scrollSlow = false;
        GameMaster.caller.Call("ThroughDoor");
    }

    public void CheckIfFinishedOnDoor()
    {
        if (inDoorMode && generalSpeed <= 0)
        {
            stuck = true;
        }
    }

    /// <summary>
    /// A cake block costs speed; the block breaks only while the hero still moves.
    /// </summary>
    public bool SlowDown(float speedRemoved)
    {
        if (generalSpeed <= 0)
        {
            return false;
        }
        generalSpeed = Mathf.Max(0f, generalSpeed - speedRemoved);
        return true;
    }

    public void SlamIntoDoor(bool atExit)
    {
        stuck = true;
        stomping = false;
        fallStomping = false;
        vY = 0;
        generalSpeed = 0;
        inDoorMode = false;
        GameHelper.instance.scrollSlow = false;
        AudioController.Play("BB3_SFX_Door_Slam");
    }

    public void SlowMoInstant(float timeScale, int frames, float backTime)
    {
        Time.timeScale = timeScale;
        GameMaster.allPlaysPuppet.WaitToDo(delegate { Time.timeScale = 1f; }, frames, "slowMo", UpdatePhase.Realtime);
    }

    public Star GetStar(string starId)
    {
        var star = Puppet.instantiate("MainCharEffects/Star", transform.position + new Vector3(0, 100, -20)).GetComponent<Star>();
        star.Begin(starId);
        return star;
    }

    public void DestroyBestDist()
    {
        var old = GameObject.Find("HiDistanceField(Clone)");
        if (old != null)
        {
            Destroy(old);
        }
    }

    public void FocusOnBurrito(float zoom, float duration)
    {
        var cam = Cameraman.inst.tk2dCam;
        GameMaster.allPlaysPuppet.Tween("ZoomCam", DOTween.To(() => cam.ZoomFactor, x => cam.ZoomFactor = x, zoom, duration).SetEase(Ease.OutQuad));
    }

    public void UnFocusOnBurrito(float duration)
    {
        FocusOnBurrito(1f, duration);
    }

    public void Kickback(float offsetX, float offsetY, float force, float friction)
    {
        Cameraman.inst.wantedOffset = new Vector2(offsetX * (1f - friction), offsetY);
        GameMaster.allPlaysPuppet.Tween("kickback", DOTween.To(() => Cameraman.inst.wantedOffset, v => Cameraman.inst.wantedOffset = v, Vector2.zero, 0.5f));
    }

    public void playAnim(string anim, bool loop)
    {
        if (currentState != null && !currentState.IsAnimOk(anim))
        {
            return;
        }
        var animator = GetComponent<tk2dSpriteAnimator>();
        if (animator != null)
        {
            animator.Play(new tk2dSpriteAnimationClip { name = anim });
        }
    }

    public void StompExplosion()
    {
        Puppet.instantiate("MainCharEffects/stompExplosion", transform.position + new Vector3(0, -30, -10)).GetComponent<Explosion>().init2();
    }

    public void midExplosion()
    {
        Puppet.instantiate("MainCharEffects/ExplosionSoft", transform.position + new Vector3(0, 0, -10)).GetComponent<Explosion>().init2();
    }

    public void bigExplosion()
    {
        Puppet.instantiate("MainCharEffects/ExplosionBig", transform.position + new Vector3(0, 0, -10)).GetComponent<Explosion>().init2();
    }

    public void activateBoucaneAfterBurn()
    {
        Puppet.instantiate("MainCharEffects/boucaneAfterBurn", transform.position);
    }

    public void SpawnNyanHolidayRewardLikeCashbag(Vector3 pos)
    {
        receiveGolds(50f * (1 + GameHelper.instance.currentStep), null, true);
    }

    public void OnHurt()
    {
        if (immune)
        {
            return;
        }
        MissionMaster2.Call("hurt");
        generalSpeed *= 0.5f;
        GameHelper.instance.UpdateMyHealth(0.5f);
    }

    public void HurtUpdate()
    {
    }

    /// <summary>
    /// End of the game: the chili (if one is here) flies to the hero, otherwise the end goes on.
    /// </summary>
    public void tryChili()
    {
        var chili = FindObjectOfType<ChiliBomb>();
        if (GameMaster.caller.Echo("isThereAChiliHere") && chili != null)
        {
            chili.pup.Call("useBomb");
        }
        else
        {
            EndChili();
        }
    }

    public void EndChili()
    {
        if (GameHelper.instance.isEnding)
        {
            GameHelper.instance.GameEndCutsceneAfterChili();
        }
    }

    public void SpawnMyAllies()
    {
        AudioController.Play("BB3_SFX_Allies_Cheer");
        Puppet.instantiate("MainCharEffects/ChiliBomb", transform.position + new Vector3(-300, 300, 0));
    }

    public void isNowSupposedToBeInRift()
    {
        inRift = true;
    }

    /// <summary>
    /// A rift level above the save's rift is new: NewRift3 for the debrief.
    /// </summary>
    public void SwitchRift()
    {
        inRift = true;
        MissionMaster2.Call("InRift");
        if (GameHelper.instance.riftLevel > (int)SaveObject.Get<Progress>().rift)
        {
            GameMaster.playerStats.specialEvents.Add(SpecialEvent.NewRift3);
        }
    }

    public void NewCharCalled()
    {
        launched = true;
        Start();
    }

    /// <summary>
    /// The hit that beats the last boss ends the game: the camera goes to the end, and the debrief
    /// plays the end (FinishedGame2).
    /// </summary>
    public void StoppedByLastBoss(LastBoss boss, bool killed)
    {
        onLastBoss = true;
        vY = 0;
        stuck = !killed;
        if (killed)
        {
            GameHelper.instance.isEnding = true;
            GameHelper.instance.EndGamePrepare();
            GameMaster.playerStats.specialEvents.Add(SpecialEvent.FinishedGame2);
            MissionMaster2.Call("storyCompleted");
        }
    }

    public void centerBurrito()
    {
        FocusOnBurrito(1.2f, 0.5f);
    }

    public void centerBurrito3()
    {
        FocusOnBurrito(1.3f, 0.3f);
    }

    public void centerBurrito4()
    {
        UnFocusOnBurrito(0.5f);
    }
}
