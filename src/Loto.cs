/*
 * Runs a piñata prize draw: weighted random picks from a live weight table kept on FPI and seeded
 * from the static base table, where each draw lowers the picked entry's weight and raises all
 * others. BeginPinata finds the card and slot transforms on the sc_pinata page, HitPinata counts
 * taps until the eighth bursts the piñata, and FinishPinata spends one owned piñata and deals four
 * regular or seven super cards through ShowPrize. Each drawn value goes to SetSpriteAndPrize,
 * which grants consumables or discounts and tells the card what to show. FinishFinishPinata closes
 * the pages and, after a delay, opens the next owned piñata or runs the finish callback.
 */
using UnityEngine;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using DG.Tweening;

public class Loto {
	public int time = 180;
	public int numHits = 0;
	/// <summary>
	/// Base table: x encodes the prize and y is its base draw weight. x below 0.5 is money (x*10
	/// coins), 0.5 to 0.9 is a discount fraction, 0.99 is a shard, and values of 1 or more are
	/// LotoRewards ids. The reweighting in GetPrizeAndIncrementOthers reads base weights here by
	/// index, so AddItemInLoto appends an entry to both tables.
	/// </summary>
	public static List<Vector2> bonusPercentAppear = new List<Vector2>{
		new Vector2(.1f, 28),
		new Vector2(.2f, 20),
		new Vector2(.3f, 7),
		new Vector2(.75f, 3),
		new Vector2(.99f, 2),
		new Vector2(2, 4),
		new Vector2(3, 12),
		new Vector2(4, 12),
		new Vector2(5, 12)
	};
	
	/// <summary>
	/// Initializing first matters: if the entry were appended to an empty live table, that table
	/// would no longer be empty, so it would never be seeded from the base table and its indices
	/// would stop lining up with the base entries.
	/// </summary>
	public static void AddItemInLoto(Vector2 bonusEntry)
	{
		initializeBonusPercents();
		FPI.bonusPercentAppear.Add(bonusEntry);
		bonusPercentAppear.Add(bonusEntry);
	}
		
	public Vector2[] GetXPrizes(int numPrizes) {
		Vector2[] ret = new Vector2[numPrizes];
		// Post-decrement fills slots from the last one down to index 0, one weighted draw each; a
		// count of 0 returns an empty array.
		while (numPrizes --> 0)
			ret[numPrizes] = GetPrizeAndIncrementOthers();
		return ret;
	}
	
	public List<float> prevPrizes = new List<float>();
	
	/// <summary>
	/// Draws a prize, then reweights the live table by reading each base weight at the same index,
	/// so the live table and the base table must have the same length and order.
	/// </summary>
	public Vector2 GetPrizeAndIncrementOthers(bool noDiscount = false) {
		var result = GetAPrize(noDiscount);
		var list = FPI.bonusPercentAppear;
		// IndexOf compares by value, so if two entries are equal the first one is treated as the
		// drawn one.
		var drawnIndex = list.IndexOf(result);
		var ix = list.Count;
		while (ix --> 0) {
			// Drawn entry: a base-28 entry at 28 drops to min(28, 21) = 21, and the cap also pulls
			// a weight above its base back down to it. Any other entry grows by 7.5% of its base
			// plus 0.15, so 28 becomes 30.25.
			if (ix == drawnIndex)
				list[ix] = new Vector2(list[ix].x, Mathf.Min(bonusPercentAppear[ix].y, list[ix].y * 0.75f));
			else
				list[ix] = new Vector2(list[ix].x, list[ix].y + bonusPercentAppear[ix].y * 0.075f + 0.15f);
		}
		FPI.bonusPercentAppear = list;
		return result;
	}
	
	/// <summary>
	/// Roulette selection in two passes over the same filter: the first pass sums the eligible
	/// weights, and the second walks the entries until the running total reaches a random point in
	/// that sum. It only reads weights; reweighting happens in GetPrizeAndIncrementOthers.
	/// </summary>
	public Vector2 GetAPrize(bool noDiscount = false) {
		initializeBonusPercents();

		var list = FPI.bonusPercentAppear;
		var ix = list.Count;
		float sum = 0;
		while (ix --> 0) {
			// noDiscount leaves only entries at 0.9 or above, meaning shards and LotoRewards ids,
			// so both money and discounts are excluded.
			if (noDiscount && list[ix].x < 0.9f) continue;
			// Only the shard entry falls between 0.9 and 0.99999; it is left out while
			// candiesTotal plus candyDust is zero or less.
			if (list[ix].x > 0.9f && list[ix].x < 0.99999f && (SaveObject.Get<Progress>().candiesTotal + SaveObject.Get<Progress>().candyDust) <= 0) continue;
			sum += list[ix].y;
		}
		sum = Random.Range(0, sum);
		ix = list.Count;
		float curSum = 0;
		// Example with the full base table: the sum is 100 and the target is 15. Walking from the
		// end gives id 5 at 12, then id 4 at 24, which is at least 15, so (4, 12) is returned.
		while (ix --> 0) {
			if (noDiscount && list[ix].x < 0.9f) continue;
			if (list[ix].x > 0.9f && list[ix].x < 0.99999f && (SaveObject.Get<Progress>().candiesTotal + SaveObject.Get<Progress>().candyDust) <= 0) continue;
			var ret = list[ix];
			curSum += ret.y;
			if (curSum >= sum)
				return ret;
		}
		// Reached only if no eligible entry brings the running total up to the target; it returns
		// the first entry regardless of the filters.
		return list[0];
	}

	/// <summary>
	/// Seeds the live table with a copy of the base list when it is null or empty, so later
	/// reweighting does not change the base weights.
	/// </summary>
	private static void initializeBonusPercents() {
		if (FPI.bonusPercentAppear == null || FPI.bonusPercentAppear.Count == 0)
			FPI.bonusPercentAppear = new List<Vector2>(bonusPercentAppear);
	}
	
	public void HitPinata() {
		if (numHits >= 8) return;
		var pos = Input.mousePosition;
		pos = UI.camera.ScreenToWorldPoint(pos);
		pos.z = -1400;
		
		AudioController.Play("PinataHit");
		Puppet.instantiate("fairies/BigSmack", pos);
		// numHits++ compares the old count: the first seven hits (old value 0 to 6) play a hit,
		// and the eighth (old value 7) busts the piñata. After that, numHits is 8, so the guard at
		// the top ignores further taps.
		if (numHits++ > 6)
			UI.Get<PinataPage>("pop_getPinata").PinataBusted();
		else
			UI.Get<PinataPage>("pop_getPinata").HitPinata();
	}
	
	public System.Action finishPinataCallback = null;
	
	public void FinishPinata() {
		AudioController.Play("BB3_SFX_Card_Stack");
		UI.PreloadPage("sc_BuyWithMoney");
		PuppetMaster.SetUpdate(null, "pinataUpdate", 0);
		UI.GetButton("pinataButton").available = false;
		
		FPI.inst.blockNextDebrief = false;
		MissionMaster2.Increment("pinataOpened");
					
		
		if (isSuper) {
			// A super piñata uses up an nSP first and falls back to nP only when none remain.
			if ((int) SaveObject.Get<KongStats>().nSP > 0) SaveObject.Get<KongStats>().nSP--;
			else SaveObject.Get<KongStats>().nP--;
			// Because nec is -100, no slot matches it, so every card is drawn with discounts
			// allowed.
			int nec = -100;
			ShowPrize(4, nec==4);
			ShowPrize(5, nec==5);
			ShowPrize(6, nec==6);
			ShowPrize(7, nec==7);
			ShowPrize(8, nec==8);
			ShowPrize(9, nec==9);
			ShowPrize(10, nec==10);
		}
		else {
			int nec = -100;
			ShowPrize(0, nec==0);
			ShowPrize(1, nec==1);
			ShowPrize(2, nec==2);
			ShowPrize(3, nec==3);
			SaveObject.Get<KongStats>().nP--;
		}

		// Saves only outside gameplay or when there are no special events.
		if (!GameMaster.ingame || GameMaster.playerStats.specialEvents.Count == 0) {
			SaveObject.progressCloud = FPI.RealProgress();
			SaveObject.Save();
		}
	}
	
	public void FinishFinishPinata() {
		UI.GetPage("sc_pinata").Hide(false, false);

		UI.GetPage("pinata").Hide(false, false);
		Master.caller.Call("shopUpdated");

		UIControl.canControl = false;
		if (FPI.shopShown)
			FPI.UpdateConsumableDisplay();
			
		RealTimeClock.stopDoublemoneyDecrease = false;
			
		// After the delay, ordinary piñatas are opened before super ones. The callback and flag
		// resets run only when neither kind is left, and the callback is cleared so it fires once.
		PuppetMaster.WaitToDo(() => {
			pinataShown = false;
			
			UIControl.canControl = true;
			if (SaveObject.Get<KongStats>().nP > 0) {
				Loto.isSuper = false;
				FPI.inst.BeginPinataBought(false);
				pinataShown = true;
			}
			else if (SaveObject.Get<KongStats>().nSP > 0) {
				Loto.isSuper = true;
				FPI.inst.BeginPinataBought(true);
				pinataShown = true;
			}
			else {
				AudioController.SetCategoryVolume("BGM", 1);
				if (finishPinataCallback != null) {
					finishPinataCallback();
					finishPinataCallback = null;	
				}
				Loto.isSuper = false;
				Loto.bigBunch = false;
			}
		}, 20);
	}
	
	public static bool pinataShown = false;
	public static bool isSuper = false;
	
	/// <summary>
	/// Only queues a doubling through willDoubleMoney; BeginTwiceMoneyForRealReal turns the queued
	/// count into time.
	/// </summary>
	private void BeginTwiceMoney() {
		RealTimeClock.Initialize();
		SaveObject.Get<Progress>().willDoubleMoney++;
	}
	
	public static void BeginTwiceMoneyForReal() {
		SaveObject.Get<Times>().lastDoubleMoneyUpdate = SaveObject.Get<Times>().now;
		// Negative time left is clamped to zero before adding, so with cashDoublerTime 5 and -3
		// left, the new value is 300.
		SaveObject.Get<Times>().doubleMoneyTimeLeft = Mathf.Max(0f, (float) SaveObject.Get<Times>().doubleMoneyTimeLeft) + 60f * CharacterStats.cashDoublerTime;
		Master.caller.Call("doubleMoneyBegin");
	}
	public static bool bigBunch = false;
	
	PinataCard bonusTicket4;
	PinataCard bonusTicket3;
	PinataCard bonusTicket2;
	PinataCard bonusTicket1;
	PinataCard bonusTicket5;
	PinataCard bonusTicket6;
	PinataCard bonusTicket7;
	Transform bonusPlaceStart;
	Transform bonusPlace0;
	Transform bonusPlace1;
	Transform bonusPlace2;
	Transform bonusPlace3;
	Transform bonusPlace4;
	Transform bonusPlace5;
	Transform bonusPlace6;
	Transform bonusPlace7;
	Transform bonusPlace8;
	Transform bonusPlace9;
	Transform bonusPlace10;
	/// <summary>
	/// Slots 0 to 3 and 4 to 7 share tickets 1 to 4, slots 8 and 9 use tickets 5 and 6, and any
	/// other value uses ticket 7 and bonusPlace10.
	/// </summary>
	void ShowPrize(int p, bool noDiscount = false) {
		PinataCard m;
		if (p == 0) m = bonusTicket1;
		else if (p == 1) m = bonusTicket2;
		else if (p == 2) m = bonusTicket3;
		else if (p == 3) m = bonusTicket4;
		else if (p == 4) m = bonusTicket1;
		else if (p == 5) m = bonusTicket2;
		else if (p == 6) m = bonusTicket3;
		else if (p == 7) m = bonusTicket4;
		else if (p == 8) m = bonusTicket5;
		else if (p == 9) m = bonusTicket6;
		else m = bonusTicket7;
		Transform bonusPlace = null;
		if (p == 0) bonusPlace = bonusPlace0;
		else if (p == 1) bonusPlace = bonusPlace1;
		else if (p == 2) bonusPlace = bonusPlace2;
		else if (p == 3) bonusPlace = bonusPlace3;
		else if (p == 4) bonusPlace = bonusPlace4;
		else if (p == 5) bonusPlace = bonusPlace5;
		else if (p == 6) bonusPlace = bonusPlace6;
		else if (p == 7) bonusPlace = bonusPlace7;
		else if (p == 8) bonusPlace = bonusPlace8;
		else if (p == 9) bonusPlace = bonusPlace9;
		else bonusPlace = bonusPlace10;
		
		m.gameObject.SetActive(true);
		m.transform.position = bonusPlaceStart.position;
		m.transform.DOMove(bonusPlace.position, 0.35f).SetEase(Ease.OutQuad);
		// prevPrizes records this first draw even if SetSpriteAndPrize later replaces a discount
		// with a redraw.
		var prize = GetPrizeAndIncrementOthers(noDiscount).x;
		prevPrizes.Add(prize);
		
		SetSpriteAndPrize(m, prize);
	}
	/// <summary>
	/// Same as ShowPrize, but the caller supplies the card and the target, and the card is neither
	/// activated nor moved to the start point first.
	/// </summary>
	public void ShowPrizeModular(PinataCard ticket, Vector3 target) {
		Debug.Log("into kd add Loto ShowPrizeModular ticket = " + ticket);
		ticket.transform.DOMove(target, 0.35f).SetEase(Ease.OutQuad);
		var prize = GetPrizeAndIncrementOthers().x;
		prevPrizes.Add(prize);
		
		SetSpriteAndPrize(ticket, prize);
	}
	
	void SetPrize(float prize) {
		// Truncates to the id; ids other than 2 to 5 grant nothing here.
		switch ((int) prize) {
		case 2:
			 BeginTwiceMoney(); break;
		case 3:
			SaveObject.Get<Progress>().chiliBomb += 1;
			break;
		case 4:
			SaveObject.Get<Progress>().fuelFajita += 1;
			break;
		case 5:
			SaveObject.Get<Progress>().paparazziPepper += 1;
			break;
		}
	}

	void SetSpriteAndPrize(PinataCard spr, float prize) {
		// Below 0.5 shows money as prize times ten (0.2 gives 2); 0.5 up to 0.9 is a discount; 0.9
		// up to 1 shows a shard; and 1 or more names a LotoRewards value and applies it.
		if (prize < 1) {
			if (prize >= 0.5f) {
				if (prize >= 0.9f) {
					spr.ShowGetShard();
				}
				else {
					var product = GetProductToDiscount();
					if (product == null) {
						// With no product available for a discount, redraws without discounts (and
						// without reweighting) and handles that value instead.
						SetSpriteAndPrize(spr, GetAPrize(true).x);
						return;
					}
					SetDiscount(product.stat, prize);
					spr.ShowDiscount(product, prize);
				}
			}
			else {
				spr.ShowGetMoney((int)(prize * 10));
			}
		}
		else {
			var prizeName = ((LotoRewards) ((int) prize)).ToString();
			SetPrize(prize);
			spr.ShowConsumable(prizeName);
		}
	}
	
	void SetDiscount(string product, float prize) {
		ShopItem.AddDiscount(product, prize);
	}
	
	ShopItem GetProductToDiscount() {
		var available = Master.caller.Echo<ShopItem>("getAvailableDiscounts");
		int l = available.Length;
		if (l == 0) return null;
		// The int overload of Random.Range excludes its maximum, so every index from 0 to l-1 can
		// be chosen.
		return available[Random.Range(0, l)];
	}

	private void UpdateStatText() {
	}
	
	internal void BeginPinata(bool forceSuper = false) {
		// Once isSuper is true it stays true here; otherwise it comes from KongStats.sp or
		// forceSuper.
		if (!isSuper) {
			isSuper = SaveObject.Get<KongStats>().sp || forceSuper;
		}

		PinataPage.isSuper = isSuper;
		// If the page is not yet shown, this call only shows it and returns, so the reset and
		// lookups below run only on a call made while the page is already shown.
		if (!UI.GetPage("sc_pinata").isShown) {
			UI.GetPage("sc_pinata").Show(false, false);
			return;
		}
		
		prevPrizes.Clear();
		UI.GetButton("pinataButton").available = true;
		UI.GetButton("pinataContinue").gameObject.SetActive(false);

		UI.GetPage("pinata").Show(false, false);
		numHits = 0;
		time = 180;
		var pinataPage = UI.GetPage("sc_pinata").transform;
		bonusTicket1 = pinataPage.FindChild("bonusTicket1").GetComponent<PinataCard>();
		bonusTicket2 = pinataPage.FindChild("bonusTicket2").GetComponent<PinataCard>();
		bonusTicket3 = pinataPage.FindChild("bonusTicket3").GetComponent<PinataCard>();
		bonusTicket4 = pinataPage.FindChild("bonusTicket4").GetComponent<PinataCard>();
		bonusTicket5 = pinataPage.FindChild("bonusTicket5").GetComponent<PinataCard>();
		bonusTicket6 = pinataPage.FindChild("bonusTicket6").GetComponent<PinataCard>();
		bonusTicket7 = pinataPage.FindChild("bonusTicket7").GetComponent<PinataCard>();
		
		bonusTicket1.gameObject.SetActive(false);
		bonusTicket2.gameObject.SetActive(false);
		bonusTicket3.gameObject.SetActive(false);
		bonusTicket4.gameObject.SetActive(false);
		bonusTicket5.gameObject.SetActive(false);
		bonusTicket6.gameObject.SetActive(false);
		bonusTicket7.gameObject.SetActive(false);
		
		bonusPlaceStart = pinataPage.FindChild("bonusPlaceStart");
		bonusPlace0 = pinataPage.FindChild("bonusPlace0");
		bonusPlace1 = pinataPage.FindChild("bonusPlace1");
		bonusPlace2 = pinataPage.FindChild("bonusPlace2");
		bonusPlace3 = pinataPage.FindChild("bonusPlace3");
		bonusPlace4 = pinataPage.FindChild("bonusPlace4");
		bonusPlace5 = pinataPage.FindChild("bonusPlace5");
		bonusPlace6 = pinataPage.FindChild("bonusPlace6");
		bonusPlace7 = pinataPage.FindChild("bonusPlace7");
		bonusPlace8 = pinataPage.FindChild("bonusPlace8");
		bonusPlace9 = pinataPage.FindChild("bonusPlace9");
		bonusPlace10 = pinataPage.FindChild("bonusPlace10");
		UpdateStatText();
		
		UI.PreloadPage("sc_shop");
	}
	
	/// <summary>
	/// Integer division: the starting time of 180 shows as TimifyTenths(30).
	/// </summary>
	public string GetShownTime() { return UI.TimifyTenths(time / 6); }
	/// <summary>
	/// numHits is already an int, so rounding up leaves it unchanged and the shown percent equals
	/// the hit count.
	/// </summary>
	public string GetShownPercent() { return Mathf.CeilToInt(numHits).ToString();  }
	public string GetWholeMessage() {
		return GetShownPercent() + "% CHANCES TO GET SECOND REWARD IN\n" + GetShownTime() + "SECONDS";
	}

	internal static void BeginTwiceMoneyForRealReal() {
		// Converts every queued doubling into time, one call each, so three queued add three
		// periods.
		while (SaveObject.Get<Progress>().willDoubleMoney > 0) {
			SaveObject.Get<Progress>().willDoubleMoney--;
			BeginTwiceMoneyForReal();
		}
	}
}
