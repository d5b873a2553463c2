using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// The front end around the runs: the shop, the pinata, New Game+ and the mission screens.
/// One lives in the scene (inst); its statics are the front end's shared state.
/// </summary>
public class FPI : MonoBehaviour {
	public static FPI inst;

	void Awake () {
		inst = this;
		if (pointer == null) {
			pointer = (GameObject)Instantiate (Resources.Load ("ui/pointer"));
			pointer.name = "pointer";
			pointer.SetActive (false);
		}
		Master.caller.Listen ("ShowMissionStrips", OnShowMissionStrips);
		Master.caller.Listen ("callPaypals", OnCallPaypals);
	}

	void OnDestroy () {
		Master.caller.CancelListen ("ShowMissionStrips", OnShowMissionStrips);
		Master.caller.CancelListen ("callPaypals", OnCallPaypals);
	}

	/// <summary>
	/// The pals bring the timed double card once the pickpocket card (30 ticks) is up.
	/// </summary>
	void OnCallPaypals () {
		PuppetMaster.WaitToDo (Debrief.inst.ShowDebriefShowDoubleTimed2, 45, "paypals");
	}

	void Update () {
		if (saveMe) {
			saveMe = false;
			SaveObject.progressCloud = RealProgress ();
			SaveObject.Save ();
		}
		UpdatePinataClock ();
	}

	/// <summary>
	/// Set to have the save written at the end of the frame's update.
	/// </summary>
	public static bool saveMe;

	/// <summary>
	/// How far the player has come, to tell which of two copies of a save is ahead: the lifetime
	/// earnings, which only grow.
	/// </summary>
	public static long RealProgress () {
		return SaveObject.Get<KongStats> ().earn;
	}

	public static bool shopShown;
	/// <summary>
	/// The tutorial pointer, moved onto the button the tutorial waits for.
	/// </summary>
	public static GameObject pointer;
	public bool firstOpponentTuto;

	static ShopItemExtension _shopItemExtension;
	/// <summary>
	/// The shop's detail panel, found once the shop is shown.
	/// </summary>
	public static ShopItemExtension shopItemExtension {
		get {
			if (_shopItemExtension == null) _shopItemExtension = FindObjectOfType<ShopItemExtension> ();
			return _shopItemExtension;
		}
	}

	// Consumable buttons answer the echo named by their stat (ConsumableButton).
	static readonly string[] consumables = { "chiliBomb", "fuelFajita", "paparazziPepper" };

	public static void UpdateConsumableDisplay () {
		foreach (string stat in consumables) {
			foreach (ShopItem item in Master.caller.Echo<ShopItem> (stat)) {
				item.UpdateMe (true);
			}
		}
	}

	/// <summary>
	/// Shows the pop-tart count (the consumables' token) wherever the menus show it.
	/// </summary>
	public void UpdatePopTarts () {
		Transform field = UI.Get ("numPopTarts");
		if (field != null) field.GetComponent<tk2dTextMesh> ().text = UI.spacify ((int)SaveObject.Get<Progress> ().popTarts);
	}

	/// <summary>
	/// A chest key earned by a purchase pops at worldPos and flies to the HUD key icon
	/// (KeyForChest).
	/// </summary>
	public void SpawnKey (Vector3 worldPos) {
		Puppet.instantiate ("ui/keyForChest", worldPos + new Vector3 (0, 0, -100));
	}

	/// <summary>
	/// The key has reached the key icon: the icon's count catches up and pulses.
	/// </summary>
	public void OnSpawnKeyFinished () {
		GameObject keySymb = UI.Get ("keySymb").gameObject;
		if (!keySymb.activeInHierarchy) keySymb = UI.Get ("keySymb2").gameObject;
		tk2dTextMesh count = keySymb.GetComponentInChildren<tk2dTextMesh> ();
		if (count != null) count.text = SaveObject.Get<Progress> ().numKeys.ToString ();
		keySymb.transform.localScale = new Vector3 (1.3f, 1.3f, 1f);
		keySymb.transform.DOScale (1f, .2f).SetEase (Ease.OutQuad);
	}

	public Loto loto = new Loto ();
	public bool blockNextDebrief;

	/// <summary>
	/// The live prize table of the pinata, seeded from Loto.bonusPercentAppear.
	/// </summary>
	public static List<Vector2> bonusPercentAppear;

	/// <summary>
	/// Seconds between two free pinatas: 4 hours (the countdown is shown in hours).
	/// </summary>
	public const float pinataInterval = 4 * 3600;

	int pinataTick;

	/// <summary>
	/// Counts down to the next free pinata in real time, and tells the pinata buttons the time left
	/// every 60 frames ("UpdatePinataTime").
	/// </summary>
	void UpdatePinataClock () {
		Times times = SaveObject.Get<Times> ();
		if (times.pinataTime > 0) times.pinataTime = Mathf.Max (0, times.pinataTime - Time.unscaledDeltaTime);
		if (pinataTick++ % 60 == 0) Master.caller.Call ("UpdatePinataTime", times.pinataTime);
	}

	/// <summary>
	/// Opens a pinata for a credit (KongStats.nP, or nSP for a super one). A pinata given as a
	/// reward brings its own credit, which the draw uses up.
	/// </summary>
	public void BeginPinataBought (bool isSuper = false) {
		KongStats ks = SaveObject.Get<KongStats> ();
		if (isSuper) {
			if ((int)ks.nSP + (int)ks.nP <= 0) ks.nSP++;
		} else if ((int)ks.nP <= 0) ks.nP++;
		Loto.pinataShown = true;
		// The first call shows the card page, the second sets the draw up on it.
		loto.BeginPinata (isSuper);
		loto.BeginPinata (isSuper);
	}

	/// <summary>
	/// The free pinata for players who bought the end of ads: three pinatas at once, and the
	/// countdown starts again.
	/// </summary>
	public void ThreePinatasNoAd () {
		SaveObject.Get<KongStats> ().nP += 3;
		SaveObject.Get<Times> ().pinataTime = pinataInterval;
		saveMe = true;
		BeginPinataBought (false);
	}

	/// <summary>
	/// Would have the device tell the player when the free pinata is back; there is no notification
	/// service, so nothing is sent.
	/// </summary>
	public void SendPushNotification () {
	}

	public static float moneyMultWithNewGame {
		get { return CharacterStats.cashMultiplier (SaveObject.Get<Progress> ().cashMultFromNewGameLevel); }
	}

	/// <summary>
	/// Candy tokens put in the four New Game+ upgrades, one per level.
	/// </summary>
	public static int amountOfAssignedCandies {
		get {
			Progress prog = SaveObject.Get<Progress> ();
			return Mathf.Max (0, prog.overclockLevel) + Mathf.Max (0, prog.cashMultFromNewGameLevel)
				+ Mathf.Max (0, prog.startingCashLevel) + Mathf.Max (0, prog.tokenMultiplierLevel);
		}
	}

	public static int GetAmountOfFreeCandies () {
		return Mathf.Max (0, SaveObject.Get<Progress> ().candiesTotal - amountOfAssignedCandies);
	}

	/// <summary>
	/// Shows the candy tokens and dust on every candy bar.
	/// </summary>
	public void updateDust (long candyDust) {
		foreach (CandyBar bar in FindObjectsOfType<CandyBar> ()) {
			bar.UpdateGauge (SaveObject.Get<Progress> ().candiesTotal, amountOfAssignedCandies, candyDust, true);
		}
	}

	public void addDustThisGame (int amount) {
		SaveObject.Get<Progress> ().candyDustThisGame += amount;
		SaveObject.Get<Progress> ().candyDust += amount;
		updateDust (SaveObject.Get<Progress> ().candyDust);
	}

	public void updateDustVisualInMissions () {
		updateDust (SaveObject.Get<Progress> ().candyDust);
	}

	public void UpdateAllDustsectionInMission () {
		Master.caller.Call ("refreshMissions");
	}

	/// <summary>
	/// Hands out the candy tokens waiting to be given.
	/// </summary>
	public void GiveCandy () {
		Progress prog = SaveObject.Get<Progress> ();
		prog.candiesTotal += prog.candyGiveaway;
		prog.candyGiveaway = 0;
		saveMe = true;
		updateDust (prog.candyDust);
	}

	/// <summary>
	/// Puts the tutorial pointer back on the item the shop tutorial waits for.
	/// </summary>
	public void CheckForPopupsAndFingers () {
		if (firstOpponentTuto) UI.PointTo ("opponent2", pointer);
	}

	public bool HasNotGotBuffedOut () {
		return !SaveObject.Get<Progress> ().buffedOut;
	}

	// What time travel keeps: the New Game+ state, the mods, the luchadors, the records and the
	// time-travel unlock. The rest of Progress starts again from a new player's values.
	static readonly string[] keptByTimeTravel = {
		"ngp", "candiesTotal", "candyDust", "candyGiveaway", "overclockLevel", "cashMultFromNewGameLevel",
		"startingCashLevel", "tokenMultiplierLevel", "recipePieces", "activeMods", "characters",
		"bestDistance", "bestDistanceRift", "bestDistanceCumulated", "timeTravelUnlocked", "timeTravelSeen"
	};

	/// <summary>
	/// Confirmed time travel: a new game starts with the New Game+ upgrades the shop wrote, the
	/// starting money they give, and half the recipe pieces (as the confirm popup shows).
	/// </summary>
	public void NewGamePlusActivate3 (NewGamePlusShop shop) {
		Progress prog = SaveObject.Get<Progress> ();
		GameObject g = new GameObject ("newProgress");
		Progress fresh = g.AddComponent<Progress> ();
		foreach (System.Reflection.FieldInfo f in typeof(Progress).GetFields (System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.DeclaredOnly)) {
			if (System.Array.IndexOf (keptByTimeTravel, f.Name) < 0) f.SetValue (prog, f.GetValue (fresh));
		}
		Destroy (g);
		prog.ngp++;
		prog.recipePieces = Mathf.CeilToInt (prog.recipePieces / 2f);
		prog.golds = CharacterStats.startingMoney (prog.startingCashLevel);
		prog.candyDustThisGame = 0;
		UI.GetPage ("pop_confirmNewGamePlus").Hide (false, false);
		shop.Hide (false, false);
		saveMe = true;
		Master.caller.Call ("SaveUpdated");
		Master.caller.Call ("shopUpdated");
		MissionMaster2.Call ("timeTravel");
	}

	public bool willUpdateMissions;

	public void UpdateMissionQueueShown () {
		Master.caller.Call ("showMissionIcons");
	}

	/// <summary>
	/// Hides the page the item belongs to.
	/// </summary>
	public void HideMe (UIItem item) {
		item.GetComponentInParent<UIPage> ().Hide (false, false);
		// In the debrief, the next screen follows.
		if (GameHelper.instance != null) Debrief.inst.DecideNextDebriefScreen ();
	}

	/// <summary>
	/// The debrief missions page is being shown: once it is up, it collects the accomplished
	/// missions, and its continue buttons go on with it.
	/// </summary>
	void OnShowMissionStrips () {
		PuppetMaster.WaitToDo (() => {
			foreach (MissionPageForDebrief page in FindObjectsOfType<MissionPageForDebrief> ()) {
				foreach (string name in new[] { "missionContinue", "missionContinue1" }) {
					Transform button = UI.Get (name, true);
					if (button != null) button.GetComponent<UIButton> ().SetInvoke (itm => page.Continue ());
				}
				page.VerifyIfMissionsCompleted ();
			}
		}, 1);
	}

	/// <summary>
	/// The last run's distance, in the run's raw units (x0.01 gives the shown meters).
	/// </summary>
	public float totalDistance;
	public bool missionsShown;
	/// <summary>
	/// Play Games ids by the game's own leaderboard names (placeholders like FPM's achievement ids).
	/// </summary>
	public Dictionary<string, string> androidLeaderboardDictionairy = new Dictionary<string, string> { { "leaderboard_01", "PLAY_GAMES_LEADERBOARD_ID_01" } };
	public System.Action afterAdCallback0;
	public System.Action afterAdUnavailable;
	public System.Action afterAdCallbackFailed0;

	/// <summary>
	/// An unlock pop-up of the debrief is up (UIBBPopup shows it; its close goes on with the
	/// debrief).
	/// </summary>
	public void ShowUnlockPopup () {
		AudioController.Play ("BB3_SFX_Unlock_Popup");
	}

	/// <summary>
	/// The debrief's shop button: the debrief is put away and the shop shown.
	/// </summary>
	public void GotoShopFromGameplayInDebrief () {
		UI.GetPage ("sc_debrief", true).Hide ();
		UI.GetPage ("sc_debrief2", true).Hide ();
		UI.GetPage ("hud_lengthThisRun", true).Hide ();
		UIButton.RecoverFromDisableAll ();
		pointer.SetActive (false);
		shopShown = true;
		UI.GetPage ("sc_shop").Show ();
		Master.caller.Call ("shopUpdated");
	}

	public static void ResetSelectionInShop () {
		_shopItemExtension = null;
	}

	/// <summary>
	/// Reports the lifetime earnings to Kongregate's stats.
	/// </summary>
	public static void CheckEarn () {
		KongregateAPI.GetAPI ().Stats.Submit ("earn", SaveObject.Get<KongStats> ().earn);
	}

	/// <summary>
	/// A white flash over the screen for 10 frames.
	/// </summary>
	public void Flash () {
		UI.GetPage ("WhiteFlash", true).Show ();
		PuppetMaster.WaitToDo (() => UI.GetPage ("WhiteFlash", true).Hide (), 10);
	}

	public void ShowTutoPopupStomp () {
		UI.GetPage ("pop_tutoStomp").Show ();
	}

	public void ShowLastBossLifebar () {
		UI.GetPage ("bossHealth", true).Show ();
	}

	/// <summary>
	/// Ads are never available: the unavailable callback runs.
	/// </summary>
	public void ShowAd () {
		if (afterAdUnavailable != null) afterAdUnavailable ();
	}

	public void ShowPinata2 () {
		BeginPinataBought ();
	}

	/// <summary>
	/// No pinata after all: whoever waited for the pinata's end goes on.
	/// </summary>
	public void NoPinata () {
		System.Action callback = loto.finishPinataCallback;
		loto.finishPinataCallback = null;
		if (callback != null) callback ();
	}

	public void AdFailed () {
		NoPinata ();
	}

	public void UpdateMissionScreens () {
		Master.caller.Call ("refreshMissions");
	}

	/// <summary>
	/// The missions are built from the loaded save: the lineup is filled and the screens show it.
	/// </summary>
	public void OnSaveRefresh () {
		MissionPicker2.FillMissionLineup ();
		UpdateMissionScreens ();
	}
}
