/*
 * Runs the end-of-run debrief through one lazily created instance. DecideNextDebriefScreen shows
 * at most one pending item per call (a sale, an unlock popup taken from the player's special-event
 * list, the mission screen, or the cash debrief page) and removes the event it handled, so the
 * next call moves on to the next item. When the debrief page opens, OnShowDebrief adds the run's
 * cash to the saved total at once. It then walks the debriefScenario array through NextDebrief,
 * where each stage shows a multiplier card and scrolls the displayed total with DOTween.
 * FinishDebrief sets fastForward, which makes later stages run without waiting, and CompileCash
 * credits the same amount with no animation.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using CodeStage.AntiCheat.ObscuredTypes;

#pragma warning disable 0168, 0219, 0414
public class Debrief {
	private static Debrief _inst;
	/// <summary>
	/// Multipliers rounded to one decimal at each stage of the chain in ShowDebriefStep12: step1 is
	/// the pickpocket value alone, step4 adds the new-game factor, step2 adds the timed double and
	/// step3 adds the bg double. They set the scroll targets and the multiplier text shown on each
	/// card.
	/// </summary>
	private float multiplierStep1;
	private float multiplierStep3;
	private float multiplierStep2;
	/// <summary>
	/// Debrief stages in play order. Each entry returns true when it has scheduled work that will
	/// call NextDebrief again, and false when NextDebrief should go straight on to the next entry.
	/// </summary>
	private Func<bool>[] debriefScenario;
	/// <summary>
	/// Index of the next debriefScenario entry to run. OnShowDebrief resets it to 0, and
	/// NextDebrief advances it past each entry it calls.
	/// </summary>
	private int debriefStep;
	/// <summary>
	/// When set, NewHiDistance spawns the new-record marker, but not while the character is in a
	/// rift.
	/// </summary>
	public bool willShowBestDist;
	/// <summary>
	/// Record marker spawned by HiDistance2. While it is set, the next spawn first asks MainChar to
	/// destroy the old one.
	/// </summary>
	private GameObject bestDistanceSymb;

	public bool InDebrief;
	/// <summary>
	/// Set by FinishDebrief. Stages check it to run their second half at once instead of through a
	/// "stepDebrief" wait, and ScrollToAmount checks it to complete its tweens immediately.
	/// </summary>
	private bool fastForward;
	/// <summary>
	/// Value animated by twe1 toward the scroll target. PopScroll writes it to the "this run" cash
	/// field.
	/// </summary>
	private double shownAmount;
	/// <summary>
	/// updateTime is tweened from 3 to 20 by twe2, so the number of tween updates between cash pops
	/// grows from 3 to 20 as the scroll goes on. curUpdateTime counts the updates since the last
	/// pop.
	/// </summary>
	private int updateTime;
	private int curUpdateTime;
	private Tweener twe1;
	private Tweener twe2;
	private Tweener twe3;
	/// <summary>
	/// Pitch for the cash pop sound. ShowDebriefStep1 sets it to 0.6 and each pop raises it by
	/// 0.02, so the tenth pop plays at 0.8.
	/// </summary>
	private float tonality;
	private AudioObject cashPopAud;

	private float multiplierStep4;

	/// <summary>
	/// Stays false from DecideNextDebriefScreen until the pickpocket stage shows, so FinishDebrief
	/// does nothing before there is a scroll to skip.
	/// </summary>
	private bool canFastForward;
	/// <summary>
	/// Set once the perma-double stage has shown its final total, so earlier stage callbacks that
	/// still run only show their card and do not scroll to a smaller amount. ShowDebriefStep12
	/// clears it.
	/// </summary>
	private bool finishedGolds;

	public Debrief() {
		// The order here is the play order of the stages. NewHiDistance and
		// ShowDebriefShowHighScore always return false, so they never hold up the sequence.
		debriefScenario = new Func<bool>[]{
				NewHiDistance,
				ShowDebriefShowPickpocket,
				ShowDebriefShowDoubleNewGame,
				ShowDebriefShowDoublePerma,
				ShowDebriefShowHighScore,
			};
	}

	public static Debrief inst {
		get {
			// The instance is created on first access and reused after that, so the scenario array
			// and step state carry over between runs.
			if(_inst == null) {_inst = new Debrief();}
			return _inst;
		}
	}

	/// <summary>
	/// The if/else chain is a priority order: the first matching item wins and only that screen is
	/// shown. Each handled special event is removed from the list, so a later call (either the
	/// recursive calls here or the pinata callback) reaches the next item. When nothing is pending,
	/// the cash debrief page is shown.
	/// </summary>
	internal void DecideNextDebriefScreen() {
		try {
			// Reset here so FinishDebrief cannot fast-forward until a new cash stage starts.
			canFastForward = false;
			UI.HideGroup("hud");
			UI.HideGroup("pauseHud");
			if(!GameHelper.instance.isEnding && !MainChar.instance.inRift) {
				// The run-length HUD stays visible only during normal play; it is not shown while
				// the game is ending or the character is in a rift.
				UI.GetPage("hud_lengthThisRun").Show(true, true);
			}
			GameMaster.caller.Call("beginDebrief");

			var se = GameMaster.playerStats.specialEvents;

			// The sale screen comes first, and only once per sale: wasInSale is set before the
			// screen is shown, so a repeat call skips this branch.
			if(!SaveObject.Get<Progress>().wasInSale && !string.IsNullOrEmpty(SaveObject.Get<Progress>().currentSale)) {
				UI.PreloadPage("sc_BuyWithMoney");
				if(!BuyWithMoneyButton.buyWithMoneyItems.ContainsKey(SaveObject.Get<Progress>().currentSale)) {
					FlashSale.checkSale();
				}
				// If the current sale was already bought, checkSale is asked for a new one. When
				// that leaves currentSale null, recursing drops out of this branch (IsNullOrEmpty
				// is now true) and continues down the chain.
				if(BuyWithMoneyButton.buyWithMoneyItems[SaveObject.Get<Progress>().currentSale].bought) {
					FlashSale.checkSale();
					if(SaveObject.Get<Progress>().currentSale == null) {
						DecideNextDebriefScreen();
						return;
					}
				}
				SaveObject.Get<Progress>().wasInSale = true;
				ShowSale();
			} else if(se.Contains(SpecialEvent.UnlockPineapple)) {
				se.Remove(SpecialEvent.UnlockPineapple);
				// The pinata flow calls back into this method after a wait of 10, so the debrief
				// resumes with the next pending item.
				FPI.inst.loto.finishPinataCallback = () => PuppetMaster.WaitToDo(DecideNextDebriefScreen, 10);
				FPI.inst.BeginPinataBought();
			} else if(se.Contains(SpecialEvent.Pollo)) {
				se.Remove(SpecialEvent.Pollo);
				// If "usePinata" returns false, nothing is shown, so the method recurses at once
				// to reach the next item.
				if(!GameMaster.caller.Echo("usePinata")) DecideNextDebriefScreen();
			} else if(se.Contains(SpecialEvent.OpponentDefeated)) {
				se.Remove(SpecialEvent.OpponentDefeated);
				// The unlock popup appears only the first time. If opponents were already
				// available, the event is dropped and the method recurses.
				if(!SaveObject.Get<Progress>().opponentsAvailable) {
					SaveObject.Get<Progress>().opponentsAvailable = true;
					FPI.inst.firstOpponentTuto = true;
					FPI.ResetSelectionInShop();
					GameMaster.caller.Call("natureOpponentDefeated");
					UI.Get<UIBBPopup>("pop_forDebrief").Show("unlock opponents title", "unlock opponents card title", "unlock opponents desc", "ui_icon_large_newopponent", null, null);
					FPI.inst.ShowUnlockPopup();
				} else DecideNextDebriefScreen();
			} else if(se.Contains(SpecialEvent.FirstRealOpponentDefeated)) {
				GameMaster.caller.Call("natureFirstRealOpponentDefeated");
				UI.Get<UIBBPopup>("pop_forDebrief").Show("unlock bodybuilding title", "bb bodubuilding title", "unlock bodybuilding desc", "ui_icon_large_bb_bodybuilding", null, null);
				FPI.inst.ShowUnlockPopup();
				SaveObject.Get<Progress>().isBodyBuildingUnlocked = true;
				SaveObject.Get<Progress>().isBodyBuildingUnlockedNew = true;
				se.Remove(SpecialEvent.FirstRealOpponentDefeated);
			} else if(se.Contains(SpecialEvent.Opponent2Defeated)) {
				se.Remove(SpecialEvent.Opponent2Defeated);
				// This branch and the two that follow share the same pattern: unlock the next
				// opponent tier once, otherwise skip silently by recursing.
				if(!SaveObject.Get<Progress>().opponents3Available) {
					SaveObject.Get<Progress>().opponents3Available = true;
					GameMaster.caller.Call("natureOpponent2Defeated");
					UI.Get<UIBBPopup>("pop_forDebrief").Show("unlock opponents 3 title", "unlock opponents 3 card title", "unlock opponents 3 desc", "ui_icon_large_opponent_bunny", null, null);
					FPI.inst.ShowUnlockPopup();
				} else DecideNextDebriefScreen();
			} else if(se.Contains(SpecialEvent.Opponent3Defeated)) {
				se.Remove(SpecialEvent.Opponent3Defeated);
				if(!SaveObject.Get<Progress>().opponents4Available) {
					SaveObject.Get<Progress>().opponents4Available = true;
					GameMaster.caller.Call("natureOpponent3Defeated");
					UI.Get<UIBBPopup>("pop_forDebrief").Show("unlock opponents 4 title", "unlock opponents 4 card title", "unlock opponents 4 desc", "ui_icon_large_opponent_wizard", null, null);
					FPI.inst.ShowUnlockPopup();
				} else DecideNextDebriefScreen();
			} else if(se.Contains(SpecialEvent.Opponent4Defeated)) {
				se.Remove(SpecialEvent.Opponent4Defeated);
				if(!SaveObject.Get<Progress>().opponents5Available) {
					SaveObject.Get<Progress>().opponents5Available = true;
					GameMaster.caller.Call("natureOpponent4Defeated");
					UI.Get<UIBBPopup>("pop_forDebrief").Show("unlock opponents 5 title", "unlock opponents 5 card title", "unlock opponents 5 desc", "ui_icon_large_opponent_robot", null, null);
					FPI.inst.ShowUnlockPopup();
				} else DecideNextDebriefScreen();
			} else if(se.Contains(SpecialEvent.FirstPogoHit)) {
				GameMaster.caller.Call("natureFirstPogoHit");
				UI.Get<UIBBPopup>("pop_forDebrief").Show("unlock barrel title", "sp lauching barrel title", "unlock barrel desc", "ui_icon_large_gummy_barrels", null, null);
				FPI.inst.ShowUnlockPopup();
				SaveObject.Get<Progress>().isBarrelUnlocked = true;
				SaveObject.Get<Progress>().isBarrelUnlockedNew = true;
				se.Remove(SpecialEvent.FirstPogoHit);
			} else if(se.Contains(SpecialEvent.FirstBarrelHit)) {
				GameMaster.caller.Call("natureFirstBarrelHit");
				UI.Get<UIBBPopup>("pop_forDebrief").Show("unlock escalator title", "sp cop corruption title", "unlock escalator desc", "ui_icon_large_gummy_luchafans", null, null);
				FPI.inst.ShowUnlockPopup();
				SaveObject.Get<Progress>().isCorruptedCopsUnlocked = true;
				SaveObject.Get<Progress>().isCorruptedCopsUnlockedNew = true;
				se.Remove(SpecialEvent.FirstBarrelHit);
			} else if(se.Contains(SpecialEvent.UnlockStrength)) {
				GameMaster.caller.Call("natureFirstCorruptedCopHit");
				UI.Get<UIBBPopup>("pop_forDebrief").Show("unlock flappy title", "sp flappy title", "unlock flappy desc", "ui_icon_large_gummy_wizard", null, null);
				FPI.inst.ShowUnlockPopup();
				SaveObject.Get<Progress>().isFlappyUnlocked = true;
				SaveObject.Get<Progress>().isFlappyUnlockedNew = true;
				se.Remove(SpecialEvent.UnlockStrength);
			} else if(se.Contains(SpecialEvent.FirstFlappyHit)) {
				GameMaster.caller.Call("natureFirstFlappyHit");
				UI.Get<UIBBPopup>("pop_forDebrief").Show("unlock cactus title", "sp cactus title", "unlock cactus desc", "ui_icon_large_gummy_cactus", null, null);
				FPI.inst.ShowUnlockPopup();
				SaveObject.Get<Progress>().isCactusUnlocked = true;
				SaveObject.Get<Progress>().isCactusUnlockedNew = true;
				se.Remove(SpecialEvent.FirstFlappyHit);
			} else if(se.Contains(SpecialEvent.FirstCactusHit)) {
				GameMaster.caller.Call("natureFirstCactusHit");
				UI.Get<UIBBPopup>("pop_forDebrief").Show("unlock worm title", "sp worm title", "unlock worm desc", "ui_icon_large_gummy_worm", null, null);
				FPI.inst.ShowUnlockPopup();
				SaveObject.Get<Progress>().isDrillUnlocked = true;
				SaveObject.Get<Progress>().isDrillUnlockedNew = true;
				se.Remove(SpecialEvent.FirstCactusHit);
			} else if(se.Contains(SpecialEvent.UnlockCakeCarver)){
				Debug.Log("into kd add DecideNextDebriefScreen UnlockCakeCarver");
				se.Remove(SpecialEvent.UnlockCakeCarver);
				SaveObject.Get<Progress>().flashUnlocked = true;
				// Random.Range with int bounds excludes the upper bound, so the next sale is
				// scheduled 60 × 15..44, that is 900 to 2640 units ahead.
				SaveObject.Get<Times>().nextSale = 60*UnityEngine.Random.Range(15,45);
				// The character index is taken before ShowPineapple appends "pineapple", so it
				// equals the position the new entry gets when it is added at the end.
				SaveObject.Get<ConfigureStats>().currentChar = SaveObject.Get<Progress>().characters.Count;
				GameMaster.caller.Call("naturePineapple");
				ShowPineapple();
			} else if(se.Contains(SpecialEvent.UnlockCakeCarving)) {
				se.Remove(SpecialEvent.UnlockCakeCarving);
				SaveObject.Get<Progress>().isCakeCarverUnlocked = true;
				SaveObject.Get<Progress>().isCakeCarverUnlockedNew = true;
				GameMaster.caller.Call("natureCakeCarver");
				UI.Get<UIBBPopup>("pop_forDebrief").Show("unlock cake carving title", "bb cake carver title", "unlock cake carving desc", "ui_icon_large_bb_cakeeater", null, null);
				FPI.inst.ShowUnlockPopup();
			} else if(se.Contains(SpecialEvent.FirstCorruptedCopHit)) {
				se.Remove(SpecialEvent.FirstCorruptedCopHit);
				// As with the pineapple, the index is read before ShowPollo appends "pollo".
				SaveObject.Get<ConfigureStats>().currentChar = SaveObject.Get<Progress>().characters.Count;
				GameMaster.caller.Call("naturePollo");
				ShowPollo();
			} else if(se.Contains(SpecialEvent.UnlockLuckyGummy)) {
				se.Remove(SpecialEvent.UnlockLuckyGummy);
				SaveObject.Get<Progress>().consumablesAvailable = true;
				GameMaster.caller.Call("natureThirdDoorPassed");
				UI.Get<UIBBPopup>("pop_forDebrief").Show("unlock consumables title", "unlock consumables card title", "unlock consumables desc", "ui_icon_large_consumables", null, null);
				FPI.inst.ShowUnlockPopup();
			} else if(se.Contains(SpecialEvent.UnlockPepper)) {
				se.Remove(SpecialEvent.UnlockPepper);
				SaveObject.Get<Progress>().isCopControlUnlocked = true;
				SaveObject.Get<Progress>().isCopControlUnlockedNew = true;
				GameMaster.caller.Call("natureUnlockCopControl");
				UI.Get<UIBBPopup>("pop_forDebrief").Show("unlock cop control title", "bb police control title", "unlock cop control desc", "ui_icon_large_bb_policecontrol", null, null);
				FPI.inst.ShowUnlockPopup();
			} else if(se.Contains(SpecialEvent.UnlockLuchadorSwap)) {
				se.Remove(SpecialEvent.UnlockLuchadorSwap);
				SaveObject.Get<Progress>().isLuckyGummyUnlocked = true;
				SaveObject.Get<Progress>().isLuckyGummyUnlockedNew = true;
				GameMaster.caller.Call("natureUnlockLuckyGummy");
				UI.Get<UIBBPopup>("pop_forDebrief").Show("unlock honey title", "sp honey title", "unlock honey desc", "ui_icon_large_gummy_honeypot", null, null);
				FPI.inst.ShowUnlockPopup();
			} else if(se.Contains(SpecialEvent.NewChest)) {
				se.Remove(SpecialEvent.NewChest);
				SaveObject.Get<Progress>().isStrengthUnlocked = true;
				SaveObject.Get<Progress>().isStrengthUnlockedNew = true;
				GameMaster.caller.Call("natureUnlockStrength");
				UI.Get<UIBBPopup>("pop_forDebrief").Show("unlock strength title", "bb strength title", "unlock strength desc", "ui_icon_large_bb_doordestroyer", null, null);
				FPI.inst.ShowUnlockPopup();
			} else if(se.Contains(SpecialEvent.ThirdDoorPassed)) {
				se.Remove(SpecialEvent.ThirdDoorPassed);
				SaveObject.Get<Progress>().isLuckUnlocked = true;
				SaveObject.Get<Progress>().isLuckUnlockedNew = true;
				GameMaster.caller.Call("natureUnlockLuck");
				UI.Get<UIBBPopup>("pop_forDebrief").Show("unlock luck title", "bb luck title", "unlock luck desc", "ui_icon_large_bb_luck", null, null);
				FPI.inst.ShowUnlockPopup();
			} else if(se.Contains(SpecialEvent.ThisIsRecipe)) {
				// The event is removed inside the delayed action, so it is still in the list for
				// the 60-unit wait before the recipe popup opens. The next two branches work the
				// same way.
				PuppetMaster.WaitToDo(() => {
					se.Remove(SpecialEvent.ThisIsRecipe);
					GameMaster.caller.Call("natureRecipe");
					UI.GetPage("pop_restoredRecipeBook").Show();
					SaveObject.Get<Progress>().recipesUnlocked = true;
					FPI.inst.ShowUnlockPopup();
				}, 60);
			} else if(se.Contains(SpecialEvent.UnlockGlitchShopPoint04)) {
				PuppetMaster.WaitToDo(() => {
					se.Remove(SpecialEvent.UnlockGlitchShopPoint04);
					SaveObject.Get<Progress>().glitchUnlocked = true;
					GameMaster.caller.Call("natureGlitch");
					UI.GetPage("pop_glitchShopUnlocked").Show();
					FPI.inst.ShowUnlockPopup();
				}, 60);
			} else if(se.Contains(SpecialEvent.Unlock2038)) {
				PuppetMaster.WaitToDo(() => {
					se.Remove(SpecialEvent.Unlock2038);
					SaveObject.Get<Progress>().timeTravelUnlocked = true;
					GameMaster.caller.Call("natureTimeTravel");
					UI.GetPage("pop_timeTravelUnlocked").Show();
					FPI.inst.ShowUnlockPopup();
				}, 60);
			} else if(se.Contains(SpecialEvent.CakeCarver)) {
				// These four events need no screen: each is dropped and the method recurses to the
				// next item.
				se.Remove(SpecialEvent.CakeCarver);
				DecideNextDebriefScreen();
			} else if(se.Contains(SpecialEvent.FinishedGame)) {
				se.Remove(SpecialEvent.FinishedGame);
				DecideNextDebriefScreen();
			} else if(se.Contains(SpecialEvent.NewRift2)) {
				se.Remove(SpecialEvent.NewRift2);
				DecideNextDebriefScreen();
			} else if(se.Contains(SpecialEvent.NewRift)) {
				se.Remove(SpecialEvent.NewRift);
				DecideNextDebriefScreen();
			} else if(se.Contains(SpecialEvent.NewRift3)) {
				// Marks a new rift and adds a recipe piece, and clears the two "checked" flags so
				// recipes and glitch content are evaluated again.
				SaveObject.Get<Progress>().newRift = true;
				SaveObject.Get<Progress>().recipePieces++;
				SaveObject.Get<Progress>().checkedRecipesForStuff = false;
				SaveObject.Get<Progress>().checkedGlitchForStuff = false;
				NewRiftNow();
				se.Remove(SpecialEvent.NewRift3);
				UI.GetPage("sc_recipesPiecePopUp").Show();
				AudioController.Play("BB3_SFX_Flash_Sale_Alert");
			} else if(se.Contains(SpecialEvent.NewRiftPieces)) {
				SaveObject.Get<Progress>().newRift = true;
				se.Remove(SpecialEvent.NewRiftPieces);
				UI.GetPage("sc_recipesPiecePopUp").Show();
			}
			else if(se.Contains(SpecialEvent.FinishedGame2)) {
				se.Remove(SpecialEvent.FinishedGame2);
				FinishedGame();
			} else if(se.Contains(SpecialEvent.RatingUnlock)) {
				se.Remove(SpecialEvent.RatingUnlock);
				SaveObject.Get<Progress>().isRatingFlowUnlocked = true;
				SaveObject.Get<Progress>().isRatingFlowUnlocked2 = true;
				UI.GetPage("pop_rateMe").Show();
			} else if(se.Contains(SpecialEvent.RatingUnlock2)) {
				se.Remove(SpecialEvent.RatingUnlock2);
				SaveObject.Get<Progress>().isRatingFlowUnlocked2 = true;
				UI.GetPage("pop_rateMe2").Show();
			} else if(MissionPicker2.showMissions) {
				MissionPicker2.showMissions = false;
				Master.caller.Call("ShowMissionStrips");
				if(SaveObject.Get<Progress>().reachedBag || SaveObject.Get<Progress>().ngp>0) {
					UI.GetPage("sc_missionsInDebrief").Show();
				} else {
					UI.GetPage("sc_missionsInDebrief1").Show();
				}
			} else if(SaveObject.Get<Progress>().justFinishedRift) {
				// After a rift the cash is credited without the animated page, the game moves to
				// the shop, and only then is progress saved, so the new gold total is stored.
				CompileCash();
				FPI.inst.GotoShopFromGameplayInDebrief();
				SaveObject.progressCloud = FPI.RealProgress();
				SaveObject.Save();
			} else if(SaveObject.Get<Progress>().ngp>0) {
				UI.GetPage("sc_debrief2").Show();
			} else {
				UI.GetPage("sc_debrief").Show();
			}
		} catch(Exception err) {
			// Any exception in the chain is logged with the stack trace, and the player still gets
			// the plain debrief page that matches their ngp state.
			Debug.LogError("ERROR IN DEBRIEF: " + err + "\n\n" + Environment.StackTrace);
			if(SaveObject.Get<Progress>().ngp>0) {
				UI.GetPage("sc_debrief2").Show();
			} else {
				UI.GetPage("sc_debrief").Show();
			}
		}
	}

	private void NewRiftNow() {
		// A content update keeps the rift counter unchanged, but the distance total and the new
		// colours are still applied.
		if(!Master.isContentUpdate) SaveObject.Get<Progress>().rift++;
		SaveObject.Get<Progress>().bestDistanceCumulated += FPI.inst.totalDistance;
		// Int Random.Range excludes the upper bound: colour 3 is 1..19, and colours 1 and 2 are
		// 1..13. The do/while below keeps drawing colour 2 until it differs from colour 1.
		SaveObject.Get<Progress>().riftGummyColor3 = UnityEngine.Random.Range(1, 20);
		SaveObject.Get<Progress>().riftGummyColor1 = UnityEngine.Random.Range(1, 14);
		do {
			SaveObject.Get<Progress>().riftGummyColor2 = UnityEngine.Random.Range(1, 14);
		} while(SaveObject.Get<Progress>().riftGummyColor1==SaveObject.Get<Progress>().riftGummyColor2);
		Master.caller.Call("NewRift");
	}

	private void ShowSale() {

		Debug.Log("into kd add Debrief ShowSale method");
		AudioController.Play("BB3_SFX_Flash_Sale_Alert");

		UI.GetPage("sc_newSale").Show();

		// The sale card is filled with the current sale key before the price texts are set.
		UI.GetPage("sc_newSale").GetComponent<GAF2PartsPopup>().myCard.GetComponentInChildren<ProxyForMoneyShop>(true).updateFlash (SaveObject.Get<Progress>().currentSale);

		var originalPrice = UI.Get("flashSaleOriginalPrice").GetComponent<tk2dTextMesh>();
		var rebatePrice = UI.Get("flashSaleRebatePrice").GetComponent<tk2dTextMesh>();

		// setea precio original inertado
		var originalPriceDynamic = UI.Get("flashSaleOriginalPriceDynamic").GetComponent<TextMesh>();

		// setea precio con descuento instertado
		var rebatePriceDynamic = UI.Get("flashSaleRebatePriceDynamic").GetComponent<TextMesh>();

		// Both static tk2d price labels are hidden either way. The dynamic labels show the prices
		// found in the store's price table, or "??" when the sale key has no entry. The discounted
		// price is looked up through the sale item's myBuyFlash key.
		if(KongregateGameObject.instance.prices.ContainsKey(SaveObject.Get<Progress>().currentSale)) {
			originalPrice.gameObject.SetActive(false);
			rebatePrice.gameObject.SetActive(false);

			originalPriceDynamic.text = KongregateGameObject.instance.prices[SaveObject.Get<Progress>().currentSale].ToString();

			rebatePriceDynamic.text = KongregateGameObject.instance.prices[BuyWithMoneyButton.buyWithMoneyItems[SaveObject.Get<Progress>().currentSale].myBuyFlash].ToString();
		} 
		else 
		{
			originalPrice.gameObject.SetActive(false);
			rebatePrice.gameObject.SetActive(false);

			originalPriceDynamic.text = "??";

			rebatePriceDynamic.text = "??";
		}

		// The next sale is scheduled 60 × 100..139, that is 6000 to 8340 units ahead, and the
		// current one lasts 3600/3 = 1200 units from now.
		SaveObject.Get<Times>().nextSale = 60*UnityEngine.Random.Range(100, 140);
		SaveObject.Get<Times>().lastSaleFinishUpdate = SaveObject.Get<Times>().now;
		SaveObject.Get<Times>().saleFinish = 3600/3f;

		// Saving is skipped only while the first opponent unlock is still pending
		// (OpponentDefeated is queued and opponents are not yet available).
		if(!GameMaster.playerStats.specialEvents.Contains(SpecialEvent.OpponentDefeated) || SaveObject.Get<Progress>().opponentsAvailable) {
			SaveObject.progressCloud = FPI.RealProgress();
			SaveObject.Save();
		}
	}

	private void FinishedGame() {
		// The order matters: the rift counter and missions are updated before the end cutscene
		// starts and before the mission screens are refreshed.
		NewRiftNow();
		NewMissions();
		GameHelper.instance.GameEndCutscene();
		FPI.inst.UpdateMissionScreens();
	}
	private void NewMissions() {
		if(Master.isContentUpdate){
			// Only during a content update: three more mission slots are allowed, and the lineup
			// is refilled to use them.
			SaveObject.Get<MissionSave>().numMissionsAllowed += 3;
			MissionPicker2.FillMissionLineup();
		}
	}

	private void ShowPollo() {
		// The Contains check keeps a repeated unlock from adding a second "pollo" entry.
		if(!SaveObject.Get<Progress>().characters.Contains("pollo")) SaveObject.Get<Progress>().characters.Add("pollo");
		MissionMaster2.Set("numLaunchador", 2);
		UI.Get<UIBBPopup>("pop_forDebrief").Show("unlock luchador title", "unlock luchador pollo card title", "unlock luchador pollo desc", "ui_icon_large_bb_pollo", null, null);
	}
	private void ShowPineapple() {
		if(!SaveObject.Get<Progress>().characters.Contains("pineapple"))SaveObject.Get<Progress>().characters.Add("pineapple");
		// Like ShowPollo, but this sets the "numLaunchador" mission value to 1 instead of 2.
		MissionMaster2.Set("numLaunchador", 1);
		UI.Get<UIBBPopup>("pop_forDebrief").Show("unlock luchador title", "unlock luchador pineapple card title", "unlock luchador pineapple desc", "ui_icon_large_bb_pineapple", null, null);
		Debug.Log("into kd add Debrief ShowPineapple ");
	}
	/// <summary>
	/// Blocks UI input for 15 units so the ad cannot be triggered twice. It wires the success,
	/// unavailable and failure callbacks before the ad starts 2 units later, and sets the pinata to
	/// return to DecideNextDebriefScreen when it finishes.
	/// </summary>
	public void ShowAdFromGummy() {
		UIControl.canControl = false;
		PuppetMaster.WaitToDo(() => UIControl.canControl = true, 15);
		FPI.inst.afterAdCallback0 = () => FPI.inst.ShowPinata2();
		FPI.inst.afterAdUnavailable = () => FPI.inst.NoPinata();
		FPI.inst.afterAdCallbackFailed0 = () => FPI.inst.AdFailed();
		SaveObject.Get<KongStats>().nP++;
		// Saving is skipped during the first-opponent tutorial, as in ShowDebriefShowHighScore.
		if(!FPI.inst.firstOpponentTuto) {
			SaveObject.progressCloud = FPI.RealProgress();
			SaveObject.Save();
		}
		PuppetMaster.WaitToDo(() => FPI.inst.ShowAd(), 2);
		FPI.inst.loto.finishPinataCallback = DecideNextDebriefScreen;
	}

	internal void ShowDebrief() {
		// The missions flag is decided here, once per debrief, before the chain checks it.
		MissionPicker2.showMissions = MissionPicker2.hasMission || GameMaster.caller.Echo("businessInMissionScreen");
		DecideNextDebriefScreen();
	}

	internal void OnShowDebrief() {
		// Restarts the scenario from its first entry. ShowDebriefStep1 credits the cash and
		// schedules the first NextDebrief.
		debriefStep = 0;
		ShowDebriefStep1();
		// Each debrief takes 20 off both ad timers.
		SaveObject.Get<Times>().adTime -= 20;
		SaveObject.Get<Times>().cwTime -= 20;
		// During the first-opponent tutorial every button except the go-to-shop button is
		// disabled, and that button is pointed at.
		if(FPI.inst.firstOpponentTuto) {
			UI.PointTo("bt_GoToShopInDebrief", FPI.pointer);
			UIButton.DisableAllBut("bt_GoToShopInDebrief");
		}
	}

	private void ShowDebriefStep1() {
		if(GameHelper.instance.portalLoop!=null) GameHelper.instance.portalLoop.FadeOut(0.5f);
		AudioController.PlayMusic("BB3 - Debrief").FadeIn(0.5f);
		tonality = 0.6f;
		// Slides the run-length HUD to x = -482.2574 over 0.5 s.
		UI.GetPage("hud_lengthThisRun").transform.DOMoveX(-482.2574f, 0.5f).SetEase(Ease.InOutSine);
		InDebrief = true;
		// Cleared so the stages of this debrief animate normally until FinishDebrief is used.
		fastForward = false;
		UI.Get<tk2dTextMesh>("pickpocketMultiplier").text = MainChar.instance.pickpocket.ToString();
		UI.Get<tk2dTextMesh>("fieldTotalMultiplier").text = "0";
		if(SaveObject.Get<Progress>().ngp>0) UI.Get<tk2dTextMesh>("newGameMultiplier").text = FPI.moneyMultWithNewGame.ToString();
		ShowDebriefStep12();
	}
	private void ShowDebriefStep12() {
		finishedGolds = false;
		// curKind accumulates the full multiplier. For pickpocket 1.34, an ngp factor of 1.5,
		// timed double and bg: step1 = 1.3, 1.34×1.5 = 2.01 gives step4 = 2.0, ×2 = 4.02 gives
		// step2 = 4.0, ×2 = 8.04 gives step3 = 8.0.
		float curKind = MainChar.instance.pickpocket;
		multiplierStep1 = Mathf.RoundToInt(curKind*10)/10f;
		if(SaveObject.Get<Progress>().ngp>0) curKind *= FPI.moneyMultWithNewGame;
		multiplierStep4 = Mathf.RoundToInt(curKind*10)/10f;
		if(GameMaster.playerStats.doubleMoney) curKind *= 2;
		multiplierStep2 = Mathf.RoundToInt(curKind*10)/10f;
		if(SaveObject.Get<KongStats>().bg) curKind *= 2;
		multiplierStep3 = Mathf.RoundToInt(curKind*10)/10f;
		// Every active Currency object is finished early before the cash is counted. The loop runs
		// from the last element down to the first.
		var currencies = UnityEngine.Object.FindObjectsOfType<Currency>();
		for(int i = currencies.Length; i-- > 0;) {
			if(currencies[i].gameObject.activeInHierarchy) currencies[i].falseFinish();
		}
		// The credited amount uses the unrounded curKind and truncates toward zero. With killMoney
		// 1000 and curKind 8.04 this gives 8040, while the final scroll target is 1000 × 8.0 =
		// 8000.
		long totalCompiledCashThisRun = (long)(GameMaster.playerStats.killMoney*curKind);

		ShowDebriefStep13(totalCompiledCashThisRun);
	}
	private void ShowDebriefStep13(long totalCompiledCashThisRun) {
		UI.Get<tk2dTextMesh>("fieldCashThisRun").text = UI.spacify(GameMaster.playerStats.killMoney);
		UI.Get<tk2dTextMesh>("fieldTotalCashThisRun").text = UI.spacify(0);
		shownAmount = 0;
		// The total field shows the gold from before this run, and the run's cash is added to the
		// saved gold right after.
		UI.Get<tk2dTextMesh>("fieldTotalCash").text = UI.spacify((long)SaveObject.Get<Progress>().golds);
		SaveObject.Get<Progress>().golds += (ObscuredLong)totalCompiledCashThisRun;

		SaveObject.Get<KongStats>().earn2 += totalCompiledCashThisRun;
		SaveObject.Get<KongStats>().earn += totalCompiledCashThisRun;

		ShowDebriefStep14();
		FPI.CheckEarn();
	}
	private void ShowDebriefStep14() {
		UI.Get("fieldTotalCash").gameObject.SetActive(true);
		UI.Get("TotalCashThisRun").gameObject.SetActive(true);
		UI.GetPage("allButtons").Hide();
		UI.Get("startingCashField").gameObject.SetActive(true);
		if(SaveObject.Get<Progress>().portalOpen) {
			UI.Get("riftLevel").gameObject.SetActive(true);
		} else {
			UI.Get("riftLevel").gameObject.SetActive(false);
		}
		UI.Get<tk2dTextMesh>("fieldRiftLevel").text = SaveObject.Get<Progress>().rift.ToString();

		// The first scenario step runs after a wait of 20, which gives the panel time to appear.
		PuppetMaster.WaitToDo(ShowDebriefStep1Finish, 20);
	}
	private void ShowDebriefStep1Finish() {
		NextDebrief();
	}

	private void NextDebrief() {
		while(debriefStep < debriefScenario.Length && !debriefScenario[debriefStep++]()) ;
		// Once every entry has run, the debrief is no longer in progress.
		if(debriefStep >= debriefScenario.Length) InDebrief = false;
	}

	private bool ShowDebriefShowPickpocket() {
		if(!fastForward) {
			// The "stepDebrief" tag lets FinishDebrief find this wait and run it at once.
			PuppetMaster.WaitToDo(ShowDebriefShowPickpocket2, 30, "stepDebrief");
		} else ShowDebriefShowPickpocket2();
		// Without a new game, the timed-double stage starts here, because
		// ShowDebriefShowDoubleNewGame returns early and never reaches it.
		if(SaveObject.Get<Progress>().ngp <= 0) ShowDebriefShowDoubleTimed();
		return true;
	}

	private void ScrollToAmount(long amount) {
		// Killing the old tweens stops a previous scroll and its ScrollEnd from overwriting the
		// new target.
		if(twe1 != null)twe1.Kill();
		if(twe2 != null)twe2.Kill();
		// The number reaches its target in 1.5 s. The pop counter's tween runs 1.52 s and calls
		// ScrollEnd when it ends, so the final text is written after the number has settled.
		twe1 = DOTween.To(() => shownAmount, x => shownAmount = x, amount, 1.5f);
		updateTime = 3;
		twe2 = DOTween.To(() => updateTime,
				x => updateTime = x, 20, 1.52f)
						.SetEase(Ease.Linear)
						.OnUpdate(UpdateScroll)
						.OnComplete(() => ScrollEnd(amount));
		// Complete jumps both tweens to their end, so ScrollEnd runs at once with the exact
		// amount.
		if(fastForward) {
			twe1.Complete();
			twe2.Complete();
		}
	}

	private void ScrollEnd(long amount) {
		UI.Get("fieldTotalCash").gameObject.SetActive(true);
		BumpPop(UI.Get("fieldTotalCash").transform);
		UI.Get<tk2dTextMesh>("fieldTotalCashThisRun").text = UI.spacify(amount);
		// Shows the saved gold, which already includes this run's cash from ShowDebriefStep13.
		UI.Get<tk2dTextMesh>("fieldTotalCash").text = UI.spacify((long)SaveObject.Get<Progress>().golds);
		// The buttons hidden in ShowDebriefStep14 come back only when a scroll ends.
		UI.GetPage("allButtons").Show(false);
		SoundPopCash();
	}

	private void SoundPopCash() {
		tonality += .02f;
		cashPopAud = AudioController.Play("BB3_SFX_Coins_Total_Pop_Up_Sound");
		// Play may return nothing; the pitch is set only when a sound object comes back.
		if(cashPopAud) {
			cashPopAud.pitch = tonality;
		}
	}

	private void UpdateScroll() {
		// Runs on each twe2 update and pops when the counter reaches the current updateTime.
		if(++curUpdateTime>=updateTime) {
			PopScroll();
		}
	}

	private void PopScroll() {
		SoundPopCash();
		curUpdateTime = 0;
		UI.Get<tk2dTextMesh>("fieldTotalCashThisRun").text = UI.spacify((long)shownAmount);
		// Each pop enlarges the field to 1.25 and eases it back to 1 over 0.2 s. twe3 is killed
		// first so a quick second pop restarts the shrink.
		UI.Get<tk2dTextMesh>("fieldTotalCashThisRun").transform.localScale = new Vector3(1.25f, 1.25f, 1.00f);
		if(twe3 != null)twe3.Kill();
		twe3 = UI.Get<tk2dTextMesh>("fieldTotalCashThisRun").transform.DOScale(1, 0.2f).SetEase(Ease.OutQuad);
	}

	private void ShowDebriefShowPickpocket2() {
		canFastForward = true;
		ShowDebriefShowCashThisRun2();
		UI.Get<UIDebriefCard>("pickpocketCard").Show();
		// After the perma-double stage has run, this late callback only shows its card and does
		// not scroll back to a smaller total.
		if(finishedGolds) return;
		UI.Get<tk2dTextMesh>("fieldTotalMultiplier").text = multiplierStep1.ToString();
		BumpPop(UI.Get<tk2dTextMesh>("fieldTotalMultiplier").transform);
		// The scroll target uses the rounded step1 multiplier. NextDebrief then moves on to the
		// new-game and perma stages.
		ScrollToAmount((long)(GameMaster.playerStats.killMoney*multiplierStep1));
		NextDebrief();
	}

	private void BumpPop(Transform item) {
		// Unlike PopScroll, this tween is not stored, so overlapping bumps are not killed.
		item.localScale = new Vector3(1.75f,1.75f,1f);
		item.DOScale(1,0.2f).SetEase(Ease.OutQuad);
	}

	private bool ShowDebriefShowDoubleTimed() {
		// Returns false and does nothing without timed double money. Otherwise it hands off to
		// "callPaypals"; the card itself is shown by the public ShowDebriefShowDoubleTimed2.
		if(!GameMaster.playerStats.doubleMoney) return false;
		Master.caller.Call("callPaypals");
		return true;
	}

	/// <summary>
	/// Shows the timed-double card and scrolls to the step2 amount. It does not call NextDebrief,
	/// so it does not advance the scenario.
	/// </summary>
	public void ShowDebriefShowDoubleTimed2() {
		UI.Get<UIDebriefCard>("timedDoubleCard").Show();
		if(finishedGolds) return;
		UI.Get<tk2dTextMesh>("fieldTotalMultiplier").text = multiplierStep2.ToString();
		BumpPop(UI.Get<tk2dTextMesh>("fieldTotalMultiplier").transform);
		ScrollToAmount((long)(GameMaster.playerStats.killMoney*multiplierStep2));
	}

	private bool ShowDebriefShowDoublePerma() {
		// Skipped when the bg flag is off. It waits 60, twice as long as the other stages, before
		// showing the final card.
		if(!SaveObject.Get<KongStats>().bg) return false;
		if(!fastForward) {
			PuppetMaster.WaitToDo(ShowDebriefShowDoublePerma2, 60, "stepDebrief");
		} else ShowDebriefShowDoublePerma2();
		return true;
	}
	private void ShowDebriefShowDoublePerma2() {
		// Marks the final total as shown, so earlier stage callbacks that run later skip their
		// scroll.
		finishedGolds = true;
		UI.Get<UIDebriefCard>("permaDoubleCard").Show();
		UI.Get<tk2dTextMesh>("fieldTotalMultiplier").text = multiplierStep3.ToString();
		BumpPop(UI.Get<tk2dTextMesh>("fieldTotalMultiplier").transform);
		ScrollToAmount((long)(GameMaster.playerStats.killMoney*multiplierStep3));
		NextDebrief();
	}

	private bool ShowDebriefShowDoubleNewGame() {
		// Only in a new game. This stage also starts the timed-double stage.
		if(SaveObject.Get<Progress>().ngp<=0) return false;
		if(!fastForward) {
			PuppetMaster.WaitToDo(ShowDebriefShowDoubleNewGame2, 30, "stepDebrief");
		} else ShowDebriefShowDoubleNewGame2();
		ShowDebriefShowDoubleTimed();
		return true;
	}
	private void ShowDebriefShowDoubleNewGame2() {
		UI.Get<UIDebriefCard>("newGameCard").Show();
		if(finishedGolds) return;
		UI.Get<tk2dTextMesh>("fieldTotalMultiplier").text = multiplierStep4.ToString();
		BumpPop(UI.Get<tk2dTextMesh>("fieldTotalMultiplier").transform);
		ScrollToAmount((long)(GameMaster.playerStats.killMoney*multiplierStep4));
		NextDebrief();
	}

	private bool ShowDebriefShowCashThisRun() {
		if(!fastForward) {
			PuppetMaster.WaitToDo(ShowDebriefShowCashThisRun2, 60, "stepDebrief");
		} else ShowDebriefShowCashThisRun2();
		return true;
	}
	private void ShowDebriefShowCashThisRun2() {
		UI.Get("TotalCashThisRun").gameObject.SetActive(true);
	}

	private bool ShowDebriefShowDistance() {
		if(!fastForward) {
			Debug.Log("--_");
			PuppetMaster.WaitToDo(ShowDebriefShowDistance2, 20, "stepDebrief");
		} else ShowDebriefShowDistance2();
		return true;
	}
	private void ShowDebriefShowDistance2() {
		NextDebrief();
	}
	private bool ShowDebriefShowHighScore() {
		// Saves progress unless the first-opponent tutorial is active. It returns false, so
		// NextDebrief reaches the end of the scenario and clears InDebrief.
		if(!FPI.inst.firstOpponentTuto) {
			SaveObject.progressCloud = FPI.RealProgress();
			SaveObject.Save();
		}
		return false;
	}

	internal bool NewHiDistance() {
		if(GameHelper.instance.riftLevel>0) {
			// The best distance is divided by 100 and truncated before it is submitted; for
			// example, 123456 becomes 1234. Rift play reports the rift record instead of the
			// normal one.
			KongregateAPI.GetAPI().Stats.Submit("maxdistance", (long)(SaveObject.Get<Progress>().bestDistanceRift*0.01f));
			// The leaderboard score is reported only for an authenticated local user, and the
			// result callback is ignored.
			if(UnityEngine.Social.Active.localUser != null && UnityEngine.Social.Active.localUser.authenticated)
				UnityEngine.Social.Active.ReportScore((long)(SaveObject.Get<Progress>().bestDistanceRift*0.01f),FPI.inst.androidLeaderboardDictionairy["leaderboard_01"],
						(success) => {} );
		} else {
			KongregateAPI.GetAPI().Stats.Submit("maxdistance", (long)(SaveObject.Get<Progress>().bestDistance*0.01f));
			if(UnityEngine.Social.Active.localUser != null && UnityEngine.Social.Active.localUser.authenticated)
				UnityEngine.Social.Active.ReportScore((long)(SaveObject.Get<Progress>().bestDistance*0.01f),FPI.inst.androidLeaderboardDictionairy["leaderboard_01"],
						(success) => {});
		}
		// Always returns false, so NextDebrief goes straight on to the pickpocket stage, whether
		// or not a record marker is spawned.
		if(!willShowBestDist || MainChar.instance.inRift) return false;

		HiDistance2();
		return false;
	}
	private void HiDistance2() {
		if(bestDistanceSymb != null) MainChar.instance.DestroyBestDist();
		// The marker spawns 800 units above the character and 100 toward the camera on z, and is
		// parented to the level container.
		GameObject gob = Puppet.instantiate("Backgrounds/HiDistanceField", MainChar.instance.transform.position + new Vector3(0,800,-100));
		bestDistanceSymb = gob;
		gob.transform.parent = GameHelper.instance.levelContainer;
		gob.GetComponent<HiDistance>().ShowNewRecord();
	}

	/// <summary>
	/// Does nothing until the cash stage has begun. The pending tagged step runs now, and the
	/// cancel then clears any "stepDebrief" wait still queued, including one that step may have
	/// just scheduled. With fastForward set, the remaining stages and scrolls finish at once.
	/// </summary>
	internal void FinishDebrief() {
		if(!canFastForward) return;
		if(PuppetMaster.GetStaticPuppet(GameState.Gameplay).GetWaitToDo("stepDebrief")!=null)
			PuppetMaster.GetStaticPuppet(GameState.Gameplay).GetWaitToDo("stepDebrief").ExecuteNow();
		PuppetMaster.CancelWaitToDo("stepDebrief", GameState.Gameplay);
		fastForward = true;
		NextDebrief();
		// Jumps any running scroll to its end so its ScrollEnd text shows immediately.
		if(twe1 != null)twe1.Complete();
		if(twe2 != null)twe2.Complete();
	}

	/// <summary>
	/// Static version of the gold credit from ShowDebriefStep12 and ShowDebriefStep13, with no
	/// scroll, cards or step state. The same curKind chain is used, so the amount credited matches
	/// the animated path.
	/// </summary>
	internal static void CompileCash() {
		float curKind = MainChar.instance.pickpocket;
		float multiplierStep1 = Mathf.RoundToInt(curKind*10)/10f;
		if(SaveObject.Get<Progress>().ngp>0) curKind *= FPI.moneyMultWithNewGame;
		float multiplierStep4 = Mathf.RoundToInt(curKind*10)/10f;
		if(GameMaster.playerStats.doubleMoney) curKind *= 2;
		float multiplierStep2 = Mathf.RoundToInt(curKind*10)/10f;
		if(SaveObject.Get<KongStats>().bg) curKind *= 2;
		float multiplierStep3 = Mathf.RoundToInt(curKind*10)/10f;
		var currencies = UnityEngine.Object.FindObjectsOfType<Currency>();
		for(int i = currencies.Length; i-- > 0;) {
			if(currencies[i].gameObject.activeInHierarchy) currencies[i].falseFinish();
		}
		long totalCompiledCashThisRun = (long)(GameMaster.playerStats.killMoney*curKind);
		UI.Get<tk2dTextMesh>("fieldCashThisRun").text = UI.spacify(GameMaster.playerStats.killMoney);
		UI.Get<tk2dTextMesh>("fieldTotalCashThisRun").text = UI.spacify(0);
		UI.Get<tk2dTextMesh>("fieldTotalCash").text = UI.spacify((long)SaveObject.Get<Progress>().golds);
		// Adds the run's cash to the saved gold and both earn counters. The caller saves
		// afterwards.
		SaveObject.Get<Progress>().golds += (ObscuredLong)totalCompiledCashThisRun;

		SaveObject.Get<KongStats>().earn2 += totalCompiledCashThisRun;
		SaveObject.Get<KongStats>().earn += totalCompiledCashThisRun;
	}
}
