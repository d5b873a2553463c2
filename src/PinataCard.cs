/*
 * Runs one reward card in a pinata or mission-reward reveal. A Show method (ShowDiscount,
 * ShowConsumable, ShowGetMoney or ShowGetShard) picks the matching core, sets its content and
 * calls Begin, which grows the card face-down and enables clicks after a delay. Selecting the card
 * flips it, with an extra shake and a lasting glow loop for rare cards. Each shown card answers
 * true to the "pinataCard?" echo until it is selected, so the last card selected shows the
 * continue button. The alreadyOPenedOnAllCards flag guards against a second selection, including
 * when "OpenAllCards" opens every card in a staggered order.
 */
using System;
using DG.Tweening;
using UnityEngine;

public class PinataCard : UIButton
{
	protected override void Awake2()
	{
		base.Awake2();
		this.rays = base.transform.FindChild("core/back/rays").GetComponent<tk2dSprite>();
		this.glow = base.transform.FindChild("core/back/glow").GetComponent<tk2dBaseSprite>();
		this.discountCore.transform.parent.Find("discount/Rebates/youSave").localScale = Vector3.zero;
		this.discountCore.transform.parent.Find("discount/Rebates/youSave").gameObject.SetActive(false);
		// Mission-reward cards remove themselves when "rewardReceived" fires; other cards instead
		// join the "OpenAllCards" broadcast that OnSelect can send.
		if (this.isMissionReward)
		{
			Master.caller.Listen("rewardReceived", this.OnRewardReceived);
		}
		else
		{
			Master.caller.Listen("OpenAllCards", this.OnOpenAllCards);
			Debug.Log("PinataCard Awake2 去掉折扣卡上面的yousave英文");
			this.discountCore.transform.parent.Find("discount/Rebates/youSave").localScale = Vector3.zero;
			this.discountCore.transform.parent.Find("discount/Rebates/youSave").gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Only the rewardReceived listener is cancelled here; the OpenAllCards listener stays
	/// registered.
	/// </summary>
	private void OnDisable()
	{
		Master.caller.CancelListen("rewardReceived", this.OnRewardReceived);
	}

	private void OnRewardReceived()
	{
		UnityEngine.Object.Destroy(base.gameObject);
	}

	/// <summary>
	/// The flag is set at once so a repeated broadcast during the wait cannot schedule a second
	/// open. The int Random.Range excludes its upper bound, so the delay is 5 to 19, which staggers
	/// the cards.
	/// </summary>
	private void OnOpenAllCards()
	{
		if (this.alreadyOPenedOnAllCards)
		{
			return;
		}
		this.alreadyOPenedOnAllCards = true;
		PuppetMaster.WaitToDo(this.OnSelectOnAllCards, UnityEngine.Random.Range(5, 20), null, GameState.undefined, 0, UpdatePhase.simulation);
	}

	/// <summary>
	/// The flag is cleared first because OnSelect returns early while it is set.
	/// </summary>
	private void OnSelectOnAllCards()
	{
		this.alreadyOPenedOnAllCards = false;
		this.OnSelect();
	}

	/// <summary>
	/// The rebate shown is fullPrice minus neededMoney; for example, 1000 and 700 give 300. The
	/// prize is a fraction: 0.3 shows "-30%", and the int cast truncates 0.295 to 29. isDiscount is
	/// true only while UpdateMe runs. The card is rare only when prize is above 0.5, so 0.5 itself
	/// is not rare.
	/// </summary>
	internal void ShowDiscount(ShopItem item, float prize)
	{
		Debug.Log("into kd add PinataCard ShowDiscount item.fullPrice = " + item.fullPrice + " , " + item.neededMoney);
		base.transform.rotation = default(Quaternion);
		base.transform.localScale = new Vector3(1f, 1f, 1f);
		this.cashCore.SetActive(false);
		this.isDiscount = true;
		this.consumableCore.SetActive(false);
		this.candyShardsCore.SetActive(false);
		this.currentCore = this.discountCore;
		this.currentCore.SetActive(true);
		tk2dTextMesh rebateText = this.currentCore.transform.FindChild("Rebates/rebateParent/rebatePrice").GetComponent<tk2dTextMesh>();
		rebateText.text = UI.spacify(item.fullPrice - item.neededMoney);
		Debug.Log("into kd add component.text = " + UI.spacify(item.fullPrice - item.neededMoney));
		rebateText.Commit();
		rebateText.GetComponentInParent<CenterMe>().UpdateMe();
		this.item = item;
		this.UpdateMe();
		this.discountText.text = "          -" + (int)(prize * 100f) + "%";
		Debug.Log("into kd add discountText.text =           -" + (int)(prize * 100f) + "%");
		this.isDiscount = false;
		// This label stays hidden until OnCardFlipTransition shows it halfway through the flip.
		this.discountText.transform.parent.gameObject.SetActive(false);
		this.isRare = (prize > 0.5f);
	}

	/// <summary>
	/// Sets up a shop-item card from the item and currentCore, registers the card on the echo, and
	/// starts Begin.
	/// </summary>
	private void UpdateMe()
	{
		this.alreadyOPenedOnAllCards = false;
		Master.caller.ListenEcho("pinataCard?", this.OnCheckPinataCard);
		Transform back = base.transform.FindChild("core/back");
		// This puts the back at z 1, in front of the face while the card is face-down.
		// OnCardFlipTransition later moves it to z 10.
		back.localPosition = new Vector3(0f, 0f, 1f);
		string shopName = this.item.transform.parent.name;
		this.locoCardTitleText = this.currentCore.transform.FindChild("title").GetComponent<I2.Loc.Localize>();
		if (this.currentCore.transform.FindChild("description"))
		{
			this.locoCardDescriptionText = this.currentCore.transform.FindChild("description").GetComponent<I2.Loc.Localize>();
		}
		tk2dTextMesh title = this.currentCore.transform.FindChild("title").GetComponent<tk2dTextMesh>();
		tk2dSprite outerCardBG = this.cardBG;
		// For a discount, the red background goes on the outer card, and cardBG points at the
		// core's frontBG for a moment. The shop colour below then lands on the inner front, and
		// cardBG is restored afterwards.
		if (this.isDiscount)
		{
			this.cardBG.SetSprite("ui_card_large_full_red");
			this.cardBG = this.currentCore.transform.FindChild("frontBG").GetComponent<tk2dSprite>();
		}
		// The parent object's name selects the background and title colour, so colors needs at
		// least four entries. Any other name leaves both unchanged.
		if (shopName == "mainShop")
		{
			this.cardBG.SetSprite("ui_card_large_full_blue");
			title.color = this.colors[0];
		}
		else if (shopName == "opponentShop")
		{
			this.cardBG.SetSprite("ui_card_large_full_orange");
			title.color = this.colors[2];
		}
		else if (shopName == "enemyShop")
		{
			this.cardBG.SetSprite("ui_card_large_full_pink");
			title.color = this.colors[1];
		}
		else if (shopName == "consumableShop")
		{
			this.cardBG.SetSprite("ui_card_large_full_green");
			title.color = this.colors[3];
		}
		else if (shopName == "sc_BuyWithMoneySection3")
		{
			this.cardBG.SetSprite("ui_card_large_half_green");
			title.color = this.colors[3];
		}
		if (this.isDiscount)
		{
			this.cardBG = outerCardBG;
		}
		this.locoCardTitleText.SetTerm(this.item.curTitle, null);
		this.UpdateGraphic();
		// This scale is set before Begin because Begin captures the current localScale as the size
		// it grows to.
		if (Loto.isSuper)
		{
			base.transform.localScale = new Vector3(0.75f, 0.75f, 0.75f);
		}
		this.Begin();
		this.transform.rotation = Quaternion.Euler(0f, 180f, 0f);
	}

	private bool OnCheckPinataCard()
	{
		return true;
	}

	/// <summary>
	/// Keeps the part of spriteDefinition from its second-to-last underscore onward. For example,
	/// "a_b_c" gives "_b_c", so the icon is "ui_icon_large_b_c". The name needs at least two
	/// underscores; with only one, Substring receives -1.
	/// </summary>
	private void UpdateGraphic()
	{
		string spriteDefinition = this.item.spriteDefinition;
		int suffixStart = spriteDefinition.LastIndexOf('_');
		suffixStart = spriteDefinition.LastIndexOf('_', suffixStart - 1);
		spriteDefinition = spriteDefinition.Substring(suffixStart);
		this.currentCore.transform.FindChild("item").GetComponent<tk2dSprite>().SetSprite("ui_icon_large" + spriteDefinition);
	}

	internal void ShowConsumable(string sprName)
	{
		this.alreadyOPenedOnAllCards = false;
		base.transform.rotation = default(Quaternion);
		base.transform.localScale = new Vector3(1f, 1f, 1f);
		this.isRare = false;
		this.cashCore.SetActive(false);
		this.discountCore.SetActive(false);
		this.candyShardsCore.SetActive(false);
		this.currentCore = this.consumableCore;
		this.currentCore.SetActive(true);
		this.discountText.transform.parent.gameObject.SetActive(false);
		this.cardBG.SetSprite("ui_card_large_full_green");
		this.currentCore.transform.FindChild("item").GetComponent<tk2dSprite>().SetSprite(sprName);
		// The int Random.Range gives a z angle of 0 or 1. Begin then tweens to its own random
		// tilt.
		base.transform.rotation = Quaternion.Euler(0f, 180f, UnityEngine.Random.Range(0, 2));
		if (Loto.isSuper)
		{
			base.transform.localScale = new Vector3(0.75f, 0.75f, 0.75f);
		}
		this.Begin();
		Master.caller.ListenEcho("pinataCard?", this.OnCheckPinataCard);
	}

	/// <summary>
	/// Opens the card once; the flag check makes repeated calls do nothing.
	/// </summary>
	private void OnSelect()
	{
		if (this.alreadyOPenedOnAllCards)
		{
			return;
		}
		// The flag is set before the broadcast, so this card's own OnOpenAllCards returns early.
		// For example, nP 2 and nSP 1 sum to 3, which triggers the broadcast. Setting bigBunch
		// then makes later selections broadcast too.
		this.alreadyOPenedOnAllCards = true;
		if ((int)SaveObject.Get<KongStats>().nP + (int)SaveObject.Get<KongStats>().nSP >= 3 || Loto.bigBunch)
		{
			Loto.bigBunch = true;
			Master.caller.Call("OpenAllCards");
		}
		if (this.isRare)
		{
			AudioController.Play("PercussionStinger_1");
			// The shake is jumped to its end and played backwards, so OnRewind fires when it
			// reaches the start. CardFlip therefore begins after the 0.9 second shake.
			Tweener tweener = this.transform.DOShakeRotation(0.9f, new Vector3(0f, 0f, 5f), 20, 90f, true).OnRewind(delegate
			{
				this.CardFlip();
			});
			tweener.Goto(0.9f, false);
			tweener.PlayBackwards();
			// When the card is overriden, the rotation tweener is kept and receives the following
			// Goto and PlayBackwards.
			if (!this.overriden)
			{
				tweener = this.transform.DOShakePosition(1f, new Vector3(30f, 30f, 0f), 20, 90f, false, true);
			}
			tweener.Goto(1f, false);
			tweener.PlayBackwards();
			this.glow.GetComponent<Renderer>().enabled = true;
			if (!this.overriden)
			{
				this.glow.color = new Color(1f, 1f, 1f, 0f);
			}
			this.glow.DOSpriteColor(new Color(1f, 1f, 1f, 1f), 0.9f).SetEase(Ease.InQuad);
		}
		else
		{
			this.CardFlip();
		}
		base.GetComponent<Collider2D>().enabled = false;
		base.available = false;
		// The echo is cancelled before the check below, so the count of remaining cards excludes
		// this one.
		Master.caller.CancelListenEcho("pinataCard?", this.OnCheckPinataCard);
		this.ShowNextIfNothingLeft();
	}

	/// <summary>
	/// If no registered card answers the echo, the continue button appears after a delay of 30.
	/// </summary>
	private void ShowNextIfNothingLeft()
	{
		if (!this.CheckIfSomePinataCardLeft())
		{
			PuppetMaster.WaitToDo(this.ShowFinshPinataButton, 30, null, GameState.undefined, 0, UpdatePhase.simulation);
		}
	}

	private void ShowFinshPinataButton()
	{
		// Pinata cards use pinataContinue. Mission cards use missionContinue once reachedBag is
		// set or ngp is above 0, and missionContinue1 otherwise.
		if (!this.isMissionReward)
		{
			UI.GetButton("pinataContinue", true).gameObject.SetActive(true);
			return;
		}
		if (SaveObject.Get<Progress>().reachedBag || SaveObject.Get<Progress>().ngp > 0)
		{
			UI.GetButton("missionContinue", true).gameObject.SetActive(true);
			return;
		}
		UI.GetButton("missionContinue1", true).gameObject.SetActive(true);
	}

	private bool CheckIfSomePinataCardLeft()
	{
		return Master.caller.Echo("pinataCard?");
	}

	/// <summary>
	/// Makes two 90 degree turns around local y with random lengths of 0.1 to 0.15 seconds each.
	/// The second turn waits for the first, so the card turns 180 degrees and ends face-up. The
	/// content swap happens at the midpoint, when the card is edge-on.
	/// </summary>
	public void CardFlip()
	{
		AudioController.Play("BB3_SFX_Card_Flips");
		this.available = false;
		float firstTurnTime = UnityEngine.Random.Range(0.1f, 0.15f);
		float secondTurnTime = UnityEngine.Random.Range(0.1f, 0.15f);
		// Undoes Begin's shrink of the content cores to 0.1.
		base.transform.FindChild("core/discount").DOScale(1f, 0.05f);
		base.transform.FindChild("core/condumable").DOScale(1f, 0.05f);
		base.transform.FindChild("core/cash").DOScale(1f, 0.05f);
		base.transform.DORotate(new Vector3(0f, 90f, 0f), firstTurnTime, RotateMode.LocalAxisAdd).SetEase(Ease.InQuad).OnComplete(delegate
		{
			this.OnCardFlipTransition();
		});
		base.transform.DORotate(new Vector3(0f, 90f, 0f), secondTurnTime, RotateMode.LocalAxisAdd).SetEase(Ease.OutQuad).SetDelay(firstTurnTime);
		// The core rises 30 during the first turn and drops back during the second, which gives
		// the flip a hop.
		base.transform.FindChild("core").DOLocalMoveY(30f, firstTurnTime, false).SetEase(Ease.OutQuad);
		base.transform.FindChild("core").DOLocalMoveY(0f, secondTurnTime, false).SetEase(Ease.InQuad).SetDelay(firstTurnTime);
		if (this.isRare)
		{
			AudioController.Play("BB3_SFX_Card_Flip_Celebration_03");
			Puppet.instantiate("ui/cardSparkles", base.transform.position - new Vector3(0f, 0f, 70f), null);
		}
		if (this.overriden)
		{
			base.transform.DOScale(1f, 0.25f).SetEase(Ease.OutBack);
		}
	}

	/// <summary>
	/// Called at the edge-on midpoint of the flip. It pushes the back behind the face, tilts the
	/// core by up to 2 degrees, and starts the glow.
	/// </summary>
	private void OnCardFlipTransition()
	{
		this.discountText.transform.parent.gameObject.SetActive(true);
		base.transform.FindChild("core/back").transform.localPosition = new Vector3(0f, 0f, 10f);
		Vector3 eulerAngles = base.transform.FindChild("core").rotation.eulerAngles;
		eulerAngles.z = UnityEngine.Random.Range(-2f, 2f);
		base.transform.FindChild("core").rotation = Quaternion.Euler(eulerAngles);
		this.discountText.transform.parent.gameObject.SetActive(true);
		this.ShowCardFlipGlow();
		// Dust visuals refresh only when the mission debrief page is shown. isShard is then
		// cleared, so this runs once per shard card.
		if (this.isShard && UI.GetPage("sc_missionsInDebrief", true).isShown)
		{
			FPI.inst.updateDustVisualInMissions();
			FPI.inst.UpdateAllDustsectionInMission();
		}
		this.isShard = false;
	}

	/// <summary>
	/// The rays spin 120 degrees over 1.1 seconds and scale up for 0.55 seconds, then back down for
	/// 0.55. The glow fades in over 0.2 seconds and, after 0.75, fades to alpha 0.33 for rare cards
	/// or 0 otherwise.
	/// </summary>
	private void ShowCardFlipGlow()
	{
		Renderer raysR = this.rays.GetComponent<Renderer>();
		Renderer glowR = this.glow.GetComponent<Renderer>();
		raysR.enabled = true;
		glowR.enabled = true;
		this.rays.transform.rotation = default(Quaternion);
		this.rays.transform.DORotate(new Vector3(0f, 0f, 120f), 1.1f, RotateMode.LocalAxisAdd).SetEase(Ease.Linear).SetDelay(0.1f);
		this.rays.transform.localScale = new Vector3(0f, 0f, 1f);
		this.rays.transform.DOScale(1f, 0.55f).SetEase(Ease.OutQuart);
		this.rays.transform.DOScale(0f, 0.55f).SetDelay(0.55f).SetEase(Ease.InQuart);
		this.glow.color = new Color(1f, 1f, 1f, 0f);
		this.glow.DOSpriteColor(new Color(1f, 1f, 1f, 1f), 0.2f).SetEase(Ease.OutQuad);
		this.glow.DOSpriteColor(new Color(1f, 1f, 1f, (!this.isRare) ? 0f : 0.33f), 0.75f).SetDelay(0.75f).SetEase(Ease.InQuad).OnComplete(delegate()
		{
			// Rare cards keep glowing in a loop; common cards hide both renderers.
			if (this.isRare)
			{
				this.BeginGlowBoucle();
			}
			else
			{
				glowR.enabled = false;
				raysR.enabled = false;
			}
		});
	}

	/// <summary>
	/// Starts the endless pulse: GlowBoucle1 raises alpha to 0.75 over 0.75 seconds, and
	/// GlowBoucle2 lowers it to 0.25 over 1 second, each starting the other when done.
	/// </summary>
	private void BeginGlowBoucle()
	{
		this.glow.GetComponent<Renderer>().enabled = true;
		this.GlowBoucle1();
		this.rays.GetComponent<Renderer>().enabled = false;
	}

	private void GlowBoucle2()
	{
		// The loop stops once the card is inactive in the hierarchy, since no further tween is
		// queued.
		if (!base.gameObject.activeInHierarchy)
		{
			return;
		}
		this.glow.DOSpriteColor(new Color(1f, 1f, 1f, 0.25f), 1f).SetEase(Ease.InQuad).OnComplete(delegate()
		{
			this.GlowBoucle1();
		});
	}

	private void GlowBoucle1()
	{
		if (!base.gameObject.activeInHierarchy)
		{
			return;
		}
		this.glow.DOSpriteColor(new Color(1f, 1f, 1f, 0.75f), 0.75f).SetEase(Ease.OutQuad).OnComplete(delegate()
		{
			this.GlowBoucle2();
		});
	}

	/// <summary>
	/// Every Show method calls this after setting the card's scale. The card is unclickable until
	/// the delay of 25 passes.
	/// </summary>
	internal void Begin()
	{
		base.GetComponent<Collider2D>().enabled = false;
		this.alreadyOPenedOnAllCards = false;
		base.available = false;
		// The current scale is the target, so the 0.75 set for Loto.isSuper is kept while the card
		// grows from 0.25.
		Vector3 localScale = base.transform.localScale;
		base.transform.localScale = new Vector3(0.25f, 0.25f, 1f);
		// twe1 and twe2 are kept so that BeginOverride can stop this grow and turn.
		this.twe1 = base.transform.DOScale(localScale, 0.5f);
		this.rays.GetComponent<Renderer>().enabled = false;
		this.glow.GetComponent<Renderer>().enabled = true;
		this.glow.color = new Color(1f, 1f, 1f, 1f);
		this.glow.DOSpriteColor(new Color(1f, 1f, 1f, 0f), 1f).SetDelay(0.55f).SetEase(Ease.OutQuad);
		PuppetMaster.WaitToDo(delegate()
		{
			this.available = true;
			this.GetComponent<Collider2D>().enabled = true;
		}, 25, null, GameState.undefined, 0, UpdatePhase.simulation);
		this.twe2 = base.transform.DORotate(new Vector3(0f, 180f, UnityEngine.Random.Range(-3f, 3f)), 0.4f, RotateMode.Fast);
		// The content cores shrink to 0.1 almost instantly, so the face stays hidden until
		// CardFlip restores them.
		base.transform.FindChild("core/discount").DOScale(0.1f, 0.01f);
		base.transform.FindChild("core/condumable").DOScale(0.1f, 0.01f);
		base.transform.FindChild("core/cash").DOScale(0.1f, 0.01f);
	}

	/// <summary>
	/// Opens the card automatically without a click. It stops Begin's tweens, selects the card
	/// after a delay of 3, and removes it after 55, or 100 for rare cards, which allows the longer
	/// rare animation. overriden is set at the end, and the scheduled OnSelect and CardFlip read
	/// it.
	/// </summary>
	public void BeginOverride()
	{
		base.GetComponent<Collider2D>().enabled = false;
		base.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
		this.twe1.Kill(false);
		this.twe2.Kill(false);
		base.transform.DOScale(0.75f, 0.3f);
		base.available = false;
		// These two callbacks counter the enable that Begin schedules with the same delay of 25.
		// The repeat at 26 still runs after it if both land on the same step.
		PuppetMaster.WaitToDo(delegate()
		{
			this.available = false;
			this.GetComponent<Collider2D>().enabled = false;
		}, 25, null, GameState.undefined, 0, UpdatePhase.simulation);
		PuppetMaster.WaitToDo(delegate()
		{
			this.available = false;
			this.GetComponent<Collider2D>().enabled = false;
		}, 26, null, GameState.undefined, 0, UpdatePhase.simulation);
		PuppetMaster.WaitToDo(this.OnSelect, 3, null, GameState.undefined, 0, UpdatePhase.simulation);
		PuppetMaster.WaitToDo(this.Finish, (!this.isRare) ? 55 : 100, null, GameState.undefined, 0, UpdatePhase.simulation);
		this.overriden = true;
	}

	/// <summary>
	/// Shrinks the card to nothing, destroys it, and leaves sparkles where it was.
	/// </summary>
	private void Finish()
	{
		base.transform.DOScale(0f, 0.2f).SetEase(Ease.InBack).OnComplete(delegate
		{
			UnityEngine.Object.Destroy(this.gameObject);
		});
		Puppet.instantiate("ui/cardSparkles", base.transform.position - new Vector3(0f, 0f, 70f), null);
	}

	/// <summary>
	/// p is decremented before use, so p 3 becomes index 2, the rare card. Both tables are read
	/// with a clamped index, so p 0 becomes -1 and then 0. The cash is the table value for the
	/// chest level times moneyMultWithNewGame. It is added to golds and both earn counters when the
	/// card is shown, not when it is flipped.
	/// </summary>
	internal void ShowGetMoney(int p)
	{
		Debug.Log("into kd add PinataCard ShowGetMoney");
		this.alreadyOPenedOnAllCards = false;
		p--;
		base.transform.rotation = default(Quaternion);
		base.transform.localScale = new Vector3(1f, 1f, 1f);
		this.isRare = (p == 2);
		this.consumableCore.SetActive(false);
		this.discountCore.SetActive(false);
		this.candyShardsCore.SetActive(false);
		this.currentCore = this.cashCore;
		this.currentCore.SetActive(true);
		this.discountText.transform.parent.gameObject.SetActive(false);
		int[] cashValues = ShopStats.chestCash[(int)SaveObject.Get<Progress>().chestLevel];
		string[] cardSprites = ShopStats.chestGraph[(int)SaveObject.Get<Progress>().chestLevel];
		long cash = cashValues[Mathf.Clamp(p, 0, cashValues.Length - 1)] * (long)FPI.moneyMultWithNewGame;
		string cardSprite = cardSprites[Mathf.Clamp(p, 0, cardSprites.Length - 1)];
		Progress progress = SaveObject.Get<Progress>();
		progress.golds += cash;
		SaveObject.Get<KongStats>().earn += cash;
		SaveObject.Get<KongStats>().earn2 += cash;
		this.currentCore.transform.FindChild("discountSpr/discountText").GetComponent<tk2dTextMesh>().text = UI.spacify(cash);
		this.currentCore.transform.FindChild("discountSpr/discountText").GetComponent<tk2dTextMesh>().Commit();
		this.currentCore.transform.FindChild("discountSpr/discountText").GetComponentInParent<CenterMe>().UpdateMe();
		this.cardBG.SetSprite("ui_card_large_yellow");
		this.currentCore.transform.FindChild("item").GetComponent<tk2dSprite>().SetSprite(cardSprite);
		base.transform.rotation = Quaternion.Euler(0f, 180f, UnityEngine.Random.Range(0, 2));
		if (Loto.isSuper)
		{
			base.transform.localScale = new Vector3(0.75f, 0.75f, 0.75f);
		}
		this.Begin();
		Master.caller.ListenEcho("pinataCard?", this.OnCheckPinataCard);
	}

	/// <summary>
	/// A fixed 25 dust is granted when the card is shown. Shard cards are always rare, and isShard
	/// makes the flip refresh the mission dust display.
	/// </summary>
	internal void ShowGetShard()
	{
		Debug.Log("into kd add PinataCard ShowGetShard");
		int dust = 25;
		this.isShard = true;
		this.alreadyOPenedOnAllCards = false;
		base.transform.rotation = default(Quaternion);
		base.transform.localScale = new Vector3(1f, 1f, 1f);
		this.isRare = true;
		this.cashCore.SetActive(false);
		this.consumableCore.SetActive(false);
		this.discountCore.SetActive(false);
		this.currentCore = this.candyShardsCore;
		this.currentCore.SetActive(true);
		FPI.inst.addDustThisGame(dust);
		this.currentCore.transform.FindChild("discountSpr/discountText").GetComponent<tk2dTextMesh>().text = UI.spacify(dust);
		this.currentCore.transform.FindChild("discountSpr/discountText").GetComponent<tk2dTextMesh>().Commit();
		this.currentCore.transform.FindChild("discountSpr/discountText").GetComponentInParent<CenterMe>().UpdateMe();
		base.transform.rotation = Quaternion.Euler(0f, 180f, UnityEngine.Random.Range(0, 2));
		if (Loto.isSuper)
		{
			base.transform.localScale = new Vector3(0.75f, 0.75f, 0.75f);
		}
		this.Begin();
		Master.caller.ListenEcho("pinataCard?", this.OnCheckPinataCard);
		this.discountText.transform.parent.gameObject.SetActive(false);
		this.discountText.transform.parent.gameObject.SetActive(false);
		this.cardBG.SetSprite("ui_card_large_full_purple");
	}

	public tk2dTextMesh discountText;

	public tk2dTextMesh descriptionText;

	public GameObject discountCore;

	public GameObject consumableCore;

	public GameObject cashCore;

	public GameObject candyShardsCore;

	public tk2dSprite cardBG;

	private ShopItem item;

	public Color[] colors;

	private GameObject currentCore;

	private I2.Loc.Localize locoCardTitleText;

	private I2.Loc.Localize locoCardDescriptionText;

	private tk2dSprite rays;

	private tk2dBaseSprite glow;

	private bool isDiscount;

	private bool isRare;

	private bool alreadyOPenedOnAllCards;

	public bool isMissionReward;

	private bool isShard;

	private Tweener twe1;

    private Tweener twe2;

	private bool overriden;
}
