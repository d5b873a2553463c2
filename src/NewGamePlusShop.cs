/*
 * Runs the new-game-plus shop screen, where candies are flown into a pool and then spread over
 * four upgrade stripes before a fresh game starts. OnShow loads the saved levels through
 * StartShop, and the first press of the new-game button calls TransferCandies. TransferCandies
 * schedules one SpawnCandy per free candy, and each spawned candy's act callback is
 * AddAvailableCandy, which grows the pool and schedules readyToShop. Raise and lower handlers move
 * one candy between the pool and a stripe, then call UpdateAll, which redraws every stripe and
 * slides and flips the button depending on whether the pool is empty. With an empty pool, pressing
 * the button opens a confirmation that writes the four levels back into Progress.
 */
using UnityEngine;
using DG.Tweening;
using CodeStage.AntiCheat.ObscuredTypes;

public class NewGamePlusShop : UIPage
{
  public static NewGamePlusShop inst;
  /// <summary>
  /// Candies not yet flown into the pool; SpawnCandy counts it down, one per spawn.
  /// </summary>
  public static int numFreeCandies;
  int numCandiesInTokenMult;
  int numCandiesInStartingMoney;
  int numCandiesInMoneyMult;
  int numCandiesInOverclock;
  /// <summary>
  /// Unassigned candies, filled by AddAvailableCandy and moved by the raise and lower handlers. The
  /// new-game button is disabled while this is above zero.
  /// </summary>
  public int numAvailableCandies;
  Transform tokenMultStripe;
  Transform startMoneyStripe;
  Transform moneyMultStripe;
  Transform overclockStripe;
  /// <summary>
  /// False until the transfer finishes; while false, the stripe buttons stay unavailable and
  /// UpdateAll makes no button slides or flips.
  /// </summary>
  bool readyToShop = false;
  UIButton newGameButton;
  /// <summary>
  /// Zero marks a page never shown, so OnShow caches the button's children and x position only
  /// then.
  /// </summary>
  float originalPosition = 0;
  GameObject stage1;
  GameObject stage2;



  void OnShow(bool instant)
  {
    FPI.inst.updateDust(SaveObject.Get<Progress>().candyDust);

    newGameButton = UI.Get<UIButton>("bt_yesNewGamePlus");
    newGameButton.transform.localRotation = new Quaternion(0, 0, 0, 0);

    // Later shows put x and scale back, because an earlier visit may have left the button at x 158
    // or mirrored by OnMidRotation.
    if (originalPosition == 0)
    {
      stage1 = newGameButton.transform.FindChild("stage1").gameObject;
      stage2 = newGameButton.transform.FindChild("stage2").gameObject;
      originalPosition = newGameButton.transform.localPosition.x;
    }
    else
    {
      Vector3 v = newGameButton.transform.localPosition;
      v.x = originalPosition;
      newGameButton.transform.localPosition = v;
      newGameButton.transform.localScale = new Vector3(1, 1, 1);
    }
    // The button always starts on its first face, matching the labels reset at the end of OnShow.
    stage1.SetActive(true);
    stage2.SetActive(false);

    GetStripes();
    StartShop();
    // SpawnCandy wires arrivals through inst, and spawns only start on a later button press, so
    // inst is set by then.
    inst = this;
    newGameButton.available = true;
    newGameButton.SetInvoke(OnPressNewGameButton);
    if (SaveObject.Get<Progress>().candyGiveaway > 0)
      FPI.inst.GiveCandy();
    SaveObject.Get<Progress>().timeTravelSeen = true;
    UI.Get("timeTravelUnwrap", true).gameObject.SetActive(true);
    UI.Get("readyToTimeTravel", true).gameObject.SetActive(false);
  }

  void GetStripes()
  {
    tokenMultStripe = transform.FindChild("newGameTokenMult");
    startMoneyStripe = transform.FindChild("newGameStartMoney");
    moneyMultStripe = transform.FindChild("newGameMoneyMult");
    overclockStripe = transform.FindChild("newGameOverclock");
  }

  public void StartShop()
  {
    readyToShop = false;
    // The pool starts at zero; free candies enter it only as spawned candies arrive. Saved levels
    // are clamped at zero, so a negative stored level shows as 0.
    numFreeCandies = FPI.GetAmountOfFreeCandies();
    numCandiesInOverclock = Mathf.Max(0,SaveObject.Get<Progress>().overclockLevel);
    numCandiesInMoneyMult = Mathf.Max(0,SaveObject.Get<Progress>().cashMultFromNewGameLevel);
    numCandiesInStartingMoney = Mathf.Max(0, SaveObject.Get<Progress>().startingCashLevel);
    numCandiesInTokenMult = Mathf.Max(0, SaveObject.Get<Progress>().tokenMultiplierLevel);
    numAvailableCandies = 0;
    tokenMultStripe.FindChild("lower").GetComponent<UIButton>().SetInvoke(LowerTokenMult);
    tokenMultStripe.FindChild("raise").GetComponent<UIButton>().SetInvoke(RaiseTokenMult);
    startMoneyStripe.FindChild("lower").GetComponent<UIButton>().SetInvoke(LowerStartMoney);
    startMoneyStripe.FindChild("raise").GetComponent<UIButton>().SetInvoke(RaiseStartMoney);
    moneyMultStripe.FindChild("lower").GetComponent<UIButton>().SetInvoke(LowerMoneyMult);
    moneyMultStripe.FindChild("raise").GetComponent<UIButton>().SetInvoke(RaiseMoneyMult);
    overclockStripe.FindChild("lower").GetComponent<UIButton>().SetInvoke(LowerOverclock);
    overclockStripe.FindChild("raise").GetComponent<UIButton>().SetInvoke(RaiseOverclock);
    // Both redraws run with readyToShop false, so every stripe button starts unavailable.
    UpdateDust();
    UpdateAll();
    SaveObject.Get<Progress>().timeTravelSeen = true;
    FPI.inst.CheckForPopupsAndFingers();
  }

  /// <summary>
  /// Shows dust this game, the multiplier and their product, e.g. 120 times 3 shows 360.
  /// </summary>
  public void UpdateDust(bool instant = true)
  {
    transform.FindChild("candidustZone/centerMe1/candyMultiplier").GetComponent<tk2dTextMesh>().text = UI.spacify(CharacterStats.currentTokenMultiplier);
    transform.FindChild("candidustZone/CenterMe2/candyBase").GetComponent<tk2dTextMesh>().text = UI.spacify(SaveObject.Get<Progress>().candyDustThisGame);
    transform.FindChild("candidustZone/CenterMe3/candyProduct").GetComponent<tk2dTextMesh>().text = UI.spacify(SaveObject.Get<Progress>().candyDustThisGame * CharacterStats.currentTokenMultiplier);
    // When not instant, the base figure pulses from 1.5 scale back to 1 over 0.2 seconds.
    if (!instant)
    {
      transform.FindChild("candidustZone/CenterMe2/candyBase").localScale = new Vector3(1.5f, 1.5f, 1f);
      transform.FindChild("candidustZone/CenterMe2/candyBase").DOScale(1f, .2f).SetEase(Ease.InQuad);
    }
    UI.Get<CandyBar>("CandyBarInShop").UpdateGauge(SaveObject.Get<Progress>().candiesTotal, FPI.amountOfAssignedCandies, SaveObject.Get<Progress>().candyDust, instant);
  }

  /// <summary>
  /// Each raise takes one candy from the pool, only if the pool is not empty. With 2 pooled and
  /// overclock at 1, a press gives 1 pooled and overclock 2. UpdateAll runs even when nothing
  /// changed.
  /// </summary>
  void RaiseOverclock(UIItem obj)
  {
    if (numAvailableCandies > 0)
    {
      AudioController.Play("Toto_CoinGet_2");
      ++numCandiesInOverclock;
      --numAvailableCandies;
    }
    UpdateAll();
  }

  /// <summary>
  /// Each lower refunds one candy from its own stripe only. Stripes start at the saved levels, so
  /// candies spent in an earlier run can be pulled back into the pool too.
  /// </summary>
  void LowerOverclock(UIItem obj)
  {
    if (numCandiesInOverclock > 0)
    {
      AudioController.Play("Toto_CoinGet_2");
      --numCandiesInOverclock;
      ++numAvailableCandies;
    }
    UpdateAll();
  }

  void RaiseMoneyMult(UIItem obj)
  {
    if (numAvailableCandies > 0)
    {
      AudioController.Play("Toto_CoinGet_2");
      ++numCandiesInMoneyMult;
      --numAvailableCandies;
    }
    UpdateAll();
  }

  void LowerMoneyMult(UIItem obj)
  {
    if (numCandiesInMoneyMult > 0)
    {
      AudioController.Play("Toto_CoinGet_2");
      --numCandiesInMoneyMult;
      ++numAvailableCandies;
    }
    UpdateAll();
  }

  void RaiseStartMoney(UIItem obj)
  {
    if (numAvailableCandies > 0)
    {
      AudioController.Play("Toto_CoinGet_2");
      ++numCandiesInStartingMoney;
      --numAvailableCandies;
    }
    UpdateAll();
  }

  void LowerStartMoney(UIItem obj)
  {
    if (numCandiesInStartingMoney > 0)
    {
      AudioController.Play("Toto_CoinGet_2");
      --numCandiesInStartingMoney;
      ++numAvailableCandies;
    }
    UpdateAll();
  }

  void RaiseTokenMult(UIItem obj)
  {
    if (numAvailableCandies > 0)
    {
      AudioController.Play("Toto_CoinGet_2");
      ++numCandiesInTokenMult;
      --numAvailableCandies;
    }
    UpdateAll();
  }

  void LowerTokenMult(UIItem obj)
  {
    if (numCandiesInTokenMult > 0)
    {
      AudioController.Play("Toto_CoinGet_2");
      --numCandiesInTokenMult;
      ++numAvailableCandies;
    }
    UpdateAll();
  }

  public void TransferCandies()
  {
    // A local copy is needed, because each SpawnCandy lowers numFreeCandies as it fires.
    int amount = numFreeCandies;
    AudioController.Play("BB3_SFX_Card_Flips");
    int interval = 0;
    // Input stays off until AddAvailableCandy's delayed callback, or the zero case below, turns it
    // back on.
    UIControl.canControl = false;
    // Spawns are spaced 3 apart from 0: with 3 free candies they fire at 0, 3 and 6.
    while (amount-- > 0)
    {
      PuppetMaster.WaitToDo(SpawnCandy, interval);
      interval += 3;
    }

    // UpdateAll reads the enabled shader as the button being pushed aside, so it is set here
    // together with the slide to x 158.
    newGameButton.available = false;
    newGameButton.transform.FindChild("shader").GetComponent<Renderer>().enabled = true;
    newGameButton.transform.DOLocalMoveX(158f, .22f).SetEase(Ease.InOutQuad);

    UI.Get<CandyBar>("CandyBarInShop").UpdateLevel(numFreeCandies);

    // With no free candies, nothing arrives to call AddAvailableCandy, so the shop is made ready
    // here.
    if (numFreeCandies <= 0)
    {
      UIControl.canControl = true;
      readyToShop = true;
      UpdateAll();
    }
  }

  /// <summary>
  /// Turns the button edge-on; OnMidRotation swaps its face at that point.
  /// </summary>
  void FinishMoveButton()
  {
    AudioController.Play("PercussionStinger_1");
    newGameButton.transform.DOLocalRotate(new Vector3(90, 0, 0), .12f).SetEase(Ease.InQuad).OnComplete(OnMidRotation);
  }

  /// <summary>
  /// The reverse flip, ending in OnMidRotation2.
  /// </summary>
  void UnFinishMoveButton()
  {
    newGameButton.transform.DOLocalRotate(new Vector3(90, 180, 180), .12f).SetEase(Ease.InQuad).OnComplete(OnMidRotation2);
  }

  void OnMidRotation()
  {
    stage1.SetActive(false);
    stage2.SetActive(true);
    newGameButton.transform.DOLocalRotate(new Vector3(180, 0, 0), .12f).SetEase(Ease.OutQuad);
    // Turning 180 degrees about x maps y and z to their negatives, and this scale cancels that, so
    // the second face reads upright.
    newGameButton.transform.localScale = new Vector3(1, -1, -1);
    newGameButton.available = true;
  }

  /// <summary>
  /// Reverses OnMidRotation and restores the labels that UpdateAll swapped when the pool emptied.
  /// </summary>
  void OnMidRotation2()
  {
    UI.Get("timeTravelUnwrap", true).gameObject.SetActive(true);
    UI.Get("readyToTimeTravel", true).gameObject.SetActive(false);
    stage1.SetActive(true);
    stage2.SetActive(false);
    // Snaps to a plain edge-on angle after the (90,180,180) tween, then rotates back to zero with
    // normal scale.
    newGameButton.transform.localRotation = Quaternion.Euler(new Vector3(90, 0, 0));
    newGameButton.transform.DOLocalRotate(new Vector3(0, 0, 0), .12f).SetEase(Ease.OutQuad);
    newGameButton.transform.localScale = new Vector3(1, 1, 1);
    newGameButton.available = true;
  }

  public void AddAvailableCandy()
  {
    ++numAvailableCandies;
    UI.Get<tk2dTextMesh>("availableCandies").text = UI.spacify(numAvailableCandies);
    UI.Get("availableCandies",true).transform.parent.localScale = new Vector3(1.5f, 1.5f, 1f);
    UI.Get("availableCandies", true).transform.parent.DOScale(1f, .2f).SetEase(Ease.InQuad);
    // Each arrival before the shop is ready schedules this, so several can queue within the delay
    // of 6. Each one sets the same state and redraws.
    if (!readyToShop)
      PuppetMaster.WaitToDo(() => {
        UIControl.canControl = true;
        readyToShop = true;
        UpdateAll();
      }, 6);
  }

  void SpawnCandy()
  {
    // Spawns scheduled beyond the current count do nothing.
    if (numFreeCandies <= 0)
      return;
    GameObject go = Puppet.instantiate("MainCharEffects/currencyCandy");
    go.GetComponent<CurrencyCandy>().target = transform.FindChild("centerMe/candy");
    go.transform.position = UI.Get("CandyBarInShop",true).transform.FindChild("CenterMe2/numCandies").transform.position + new Vector3(0f,0f,-100f);
    go.GetComponent<CurrencyCandy>().init2();
    go.GetComponent<CurrencyCandy>().act = inst.AddAvailableCandy;
    --numFreeCandies;

    UI.Get<CandyBar>("CandyBarInShop").UpdateLevel(numFreeCandies);

  }

  /// <summary>
  /// Redraws the stripes and pool text, then drives the button. Slides and flips only happen when
  /// the shader state and the pool disagree, and only once readyToShop is true.
  /// </summary>
  public void UpdateAll()
  {
    UpdateOverclock();
    UpdateCashMult();
    UpdateStartingCash();
    UpdateTokenMult();
    transform.FindChild("centerMe/availableCandies").GetComponent<tk2dTextMesh>().text = UI.spacify (numAvailableCandies);
    if (numAvailableCandies > 0)
    {
      // The pool refilled while the button sat in place, so it slides out and UnFinishMoveButton
      // flips it back to its first face.
      if (!newGameButton.transform.FindChild("shader").GetComponent<Renderer>().enabled && readyToShop)
      {
        newGameButton.available = false;
        AudioController.Play("BB3_SFX_Card_Flips");
        newGameButton.transform.DOLocalMoveX(158f, .22f).SetEase(Ease.InOutQuad).OnComplete(UnFinishMoveButton);
      }
      // The button stays disabled whenever candies are unassigned.
      newGameButton.available = false;
      newGameButton.transform.FindChild("shader").GetComponent<Renderer>().enabled = true;
    }
    else
    {
      // The pool just emptied, so the button slides back, the labels swap, and FinishMoveButton
      // flips it to its second face. OnMidRotation re-enables it.
      if (newGameButton.transform.FindChild("shader").GetComponent<Renderer>().enabled && readyToShop)
      {
        newGameButton.available = false;
        UI.Get("timeTravelUnwrap", true).gameObject.SetActive(false);
        UI.Get("readyToTimeTravel", true).gameObject.SetActive(true);
        AudioController.Play("BB3_SFX_Card_Flips");
        newGameButton.transform.DOLocalMoveX(originalPosition, .22f).SetEase(Ease.InOutQuad).OnComplete(FinishMoveButton);
      }
      newGameButton.transform.FindChild("shader").GetComponent<Renderer>().enabled = false;
    }
  }

  /// <summary>
  /// In every stripe, the shader is the exact opposite of the button's availability. Here,
  /// HasNotGotBuffedOut returning true forces both overclock buttons available regardless of
  /// counts; the handlers' guards still stop the counts from changing.
  /// </summary>
  public void UpdateOverclock()
  {
    overclockStripe.FindChild("centerMe/level").GetComponent<tk2dTextMesh>().text = numCandiesInOverclock.ToString();
    overclockStripe.FindChild("effect").GetComponent<tk2dTextMesh>().text = CharacterStats.maxOverclock(numCandiesInOverclock).ToString(); 
    overclockStripe.FindChild("lower/shader").GetComponent<Renderer>().enabled = !(numCandiesInOverclock > 0 && readyToShop) && (!FPI.inst.HasNotGotBuffedOut());
    overclockStripe.FindChild("raise/shader").GetComponent<Renderer>().enabled = !(numAvailableCandies > 0 && readyToShop) && (!FPI.inst.HasNotGotBuffedOut());
    overclockStripe.FindChild("lower").GetComponent<UIButton>().available = (numCandiesInOverclock > 0 && readyToShop) || FPI.inst.HasNotGotBuffedOut();
    overclockStripe.FindChild("raise").GetComponent<UIButton>().available = (numAvailableCandies > 0 && readyToShop) || FPI.inst.HasNotGotBuffedOut();

  }

  public void UpdateCashMult()
  {
    moneyMultStripe.FindChild("centerMe/level").GetComponent<tk2dTextMesh>().text = numCandiesInMoneyMult.ToString();
    moneyMultStripe.FindChild("effect").GetComponent<tk2dTextMesh>().text = "x" + CharacterStats.cashMultiplier(numCandiesInMoneyMult).ToString();
    moneyMultStripe.FindChild("lower/shader").GetComponent<Renderer>().enabled = !(numCandiesInMoneyMult > 0 && readyToShop);
    moneyMultStripe.FindChild("raise/shader").GetComponent<Renderer>().enabled = !(numAvailableCandies > 0 && readyToShop);
    moneyMultStripe.FindChild("lower").GetComponent<UIButton>().available = (numCandiesInMoneyMult > 0 && readyToShop);
    moneyMultStripe.FindChild("raise").GetComponent<UIButton>().available = (numAvailableCandies > 0 && readyToShop);
  }

  public void UpdateStartingCash()
  {
    startMoneyStripe.FindChild("centerMe/level").GetComponent<tk2dTextMesh>().text = numCandiesInStartingMoney.ToString();
    startMoneyStripe.FindChild("effect").GetComponent<tk2dTextMesh>().text = UI.spacify(CharacterStats.startingMoney(numCandiesInStartingMoney));
    startMoneyStripe.FindChild("lower/shader").GetComponent<Renderer>().enabled = !(numCandiesInStartingMoney > 0 && readyToShop);
    startMoneyStripe.FindChild("raise/shader").GetComponent<Renderer>().enabled = !(numAvailableCandies > 0 && readyToShop);
    startMoneyStripe.FindChild("lower").GetComponent<UIButton>().available = (numCandiesInStartingMoney > 0 && readyToShop);
    startMoneyStripe.FindChild("raise").GetComponent<UIButton>().available = (numAvailableCandies > 0 && readyToShop);
  }

  public void UpdateTokenMult()
  {
    tokenMultStripe.FindChild("centerMe/level").GetComponent<tk2dTextMesh>().text = numCandiesInTokenMult.ToString();
    tokenMultStripe.FindChild("effect").GetComponent<tk2dTextMesh>().text = "x" + CharacterStats.maxTokenMult(numCandiesInTokenMult).ToString();
    tokenMultStripe.FindChild("lower/shader").GetComponent<Renderer>().enabled = !(numCandiesInTokenMult > 0 && readyToShop);
    tokenMultStripe.FindChild("raise/shader").GetComponent<Renderer>().enabled = !(numAvailableCandies > 0 && readyToShop);
    tokenMultStripe.FindChild("lower").GetComponent<UIButton>().available = (numCandiesInTokenMult > 0 && readyToShop);
    tokenMultStripe.FindChild("raise").GetComponent<UIButton>().available = (numAvailableCandies > 0 && readyToShop);
  }

  /// <summary>
  /// The raise and lower handlers only change fields; Progress receives the levels here, just
  /// before handing off to FPI.
  /// </summary>
  public void ConfirmAndNewGamePlus()
  {
    SaveObject.Get<Progress>().overclockLevel = numCandiesInOverclock;
    SaveObject.Get<Progress>().cashMultFromNewGameLevel = numCandiesInMoneyMult;
    SaveObject.Get<Progress>().startingCashLevel = numCandiesInStartingMoney;
    SaveObject.Get<Progress>().tokenMultiplierLevel = numCandiesInTokenMult;
    FPI.inst.NewGamePlusActivate3(this);
  }

  /// <summary>
  /// Before the transfer, a press starts it. Once ready with an empty pool, it opens the
  /// confirmation. With candies still pooled, it does nothing.
  /// </summary>
  internal void OnPressNewGameButton(UIItem itm)
  {
    if (!readyToShop)
    {
      TransferCandies();
      return;
    }
    
    if (numAvailableCandies <= 0)
    {
      UI.GetPage("pop_confirmNewGamePlus").Show();
      // The confirm button's handler commits the levels through ConfirmAndNewGamePlus.
      UI.GetButton("bt_confirmNewGamePlus", true).SetInvoke(itm => ConfirmAndNewGamePlus());
      // Half the pieces stay, rounded up: 7 pieces keep 4 and 3 are shown as lost.
      int amountToStay = Mathf.CeilToInt(SaveObject.Get<Progress>().recipePieces / 2f);
      int amountToRemove = SaveObject.Get<Progress>().recipePieces - amountToStay;
      UI.Get<tk2dTextMesh>("numToLosePieces").text = amountToRemove.ToString();
    }
  }
}
