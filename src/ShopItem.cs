/*
 * Drives one shop upgrade. It reads and writes the item's level on the Progress save object by
 * reflection, through the field named by stat, and prices the next purchase from a cost table, an
 * overclock cost or stacked discounts. Awake resolves the reflected fields, binds every
 * ShopItemPart child and subscribes to message-bus events, and OnDestroy cancels them with the
 * same keys. UpdateMe reloads level and availability, picks the cost, swaps the locked sprite and
 * refreshes the children. Buy spends golds or a popTart, raises the level, clears the stat's
 * discounts and broadcasts shopUpdated so that listeners redraw.
 */
using System;
using System.Collections.Generic;
using I2.Loc;
using UnityEngine;
using System.Reflection;
using CodeStage.AntiCheat.ObscuredTypes;
using Vectrosity;
public class ShopItem : MonoBehaviour {
    public int shopSlot;
    public string stat;
    public string costLookup;
    public string availableVariable;
    [SerializeField]
    string[] title;
    [SerializeField]
    string[] description;
    [SerializeField]
    string unavailableDescription;
    [SerializeField]
    int[] costs;
    [NonSerialized]
    public string spriteDefinition;
    public FieldInfo availableInfo;
    public FieldInfo newInfo;
    FieldInfo levelInfo;
    [NonSerialized]
    public ObscuredInt level;
    [NonSerialized]
    public bool isAvailable = true;
    [NonSerialized]
    public long cost;
    ShopItemPart[] childs;
    public bool consumable;
    Progress prog;
    public UIButton myButton;
    GameObject buyable;
    public tk2dSprite buttonSpr;
    public tk2dSprite mainSpr;
    public ShopButtonProxy myProxy;
    public bool selected;

    public bool isNew;
    GameObject newC;
    public ProxyForMoneyShop myProxy2;
    public int opponentNum = -1;
    string baseSpriteDefinition;
    Action updateFromTuto;

    public bool overclockable;

    protected virtual void Awake () {
        Debug.Log("into kd add ShopItem Awake");

        // costLookup must name a public static int array field on ShopStats; GetValue(null) reads
        // it as a static and replaces the serialized costs.
        if (!string.IsNullOrEmpty(costLookup))
            costs = (int[]) typeof(ShopStats).GetField(costLookup).GetValue(null);
        
        myButton = GetComponent<UIButton>();
        prog = SaveObject.Get<Progress>();
        Master.caller.Listen("SaveUpdated", UpdateLinkToSaveObject);
        Master.caller.Listen("shopUpdated", UpdateMe);
        // The lambda is stored in updateFromTuto so that OnDestroy can cancel with the same
        // delegate instance; a new lambda there would not match this registration.
        Master.caller.Listen("shopUpdatedFromTuto", updateFromTuto = () => { UpdateMe(true); });
        Master.caller.ListenEcho("checkCanBeBought", canBeBoughtCallback);
        // The parent-name suffix lets one shop page query only its own items, while the plain key
        // queries every item.
        Master.caller.ListenEcho("checkCanBeBought" + transform.parent.name, canBeBoughtCallback);

        Master.caller.ListenEcho("checkCanBeBought" + transform.parent.name + "New", isNewCalback);
        Master.caller.ListenEcho<ShopItem>("getAvailableDiscounts", canBeDiscountedCallback);

        Master.caller.ListenEcho<Vector2>("checkBoughtAdvancement", OnCheckBought);
        Master.caller.Listen("NewRift", ResetOverclocks);

        Master.caller.ListenEcho("MustResetOverclock", MustIReset);

        // stat must name a Progress field holding this item's level; UpdateMe casts its value to
        // ObscuredInt and Buy writes the new level back through it.
        levelInfo = typeof(Progress).GetField(stat);
        buyable = transform.FindChild("buyable").gameObject;
        if (!string.IsNullOrEmpty(availableVariable)) {
            availableInfo = typeof(Progress).GetField(availableVariable);
            // The "new" flag lives in a field named after the availability field plus "New"; if
            // there is no such field newInfo is null, and checkIfNew treats the item as not new.
            newInfo = typeof(Progress).GetField(availableVariable + "New");
        }
        childs = GetComponentsInChildren<ShopItemPart>();
        // baseSpriteDefinition keeps the unlocked sprite name; UpdateMe and OnEnable derive the
        // "_locked" variant from it.
        baseSpriteDefinition = spriteDefinition = transform.FindChild("graph").GetComponent<tk2dSprite>().GetCurrentSpriteDef().name;

        // Children are bound before UpdateMe runs, so that updateFields finds each child's item
        // already set.
        int i = childs.Length;
        while (i-- > 0) {
            childs[i].Initialize(this);
        }
        buttonSpr = GetComponent<tk2dSprite>();
        try
        {
            mainSpr = transform.FindChild("graph").GetComponent<tk2dSprite>();
        }
        catch { }
        UpdateMe();
    }

    void ResetOverclocks()
    {
        
        Debug.Log("into kd add ShopItem ResetOverclocks");
        
        if (consumable) return;

        // On a new rift, levels earned by overclocking are dropped: for example, with 5 costs a
        // level of 7 becomes 5 and is written back, and the shared overclockPrice counter restarts
        // at 0.
        level = Mathf.Min(level, costs.Length);
        levelInfo.SetValue(SaveObject.Get<Progress>(), level);
        SaveObject.Get<Progress>().overclockPrice = 0;
    }

    bool MustIReset()
    {
        if (consumable) return false;
        // True only while the level is past the cost table, that is, while the item holds
        // overclock levels.
        return level > costs.Length;
    }

    Vector2 OnCheckBought()
    {
        // Consumables, and aerodynamics or stompInDoor while locked, report (0, 0). Other items
        // report (saved level, table length), with the level read from prog rather than the cached
        // field.
        if (consumable) return new Vector2(0, 0);
        if (!isAvailable)
        {
            if(stat == "aerodynamics" || stat == "stompInDoor")
            {
                return new Vector2(0, 0);
            }
        }
        return new Vector2((int)(ObscuredInt)levelInfo.GetValue(prog), maxLevel);
    }

    bool isNewCalback()
    {
        checkIfNew();
        return isNew;
    }

    void UpdateLinkToSaveObject()
    {
        prog = SaveObject.Get<Progress>();
        UpdateMe(true);
    }

    public virtual void UpdateMe()
    {
        UpdateMe(false);
    }

    public virtual void UpdateMe(bool everybody)
    {
        // Inactive items skip the refresh unless everybody is true; the save-reload and tutorial
        // paths pass true.
        if (!(gameObject.activeInHierarchy || everybody)) return;

        try
        {
            level = (ObscuredInt)levelInfo.GetValue(prog);
        }
        catch
        {
            // If the reflected value is not an ObscuredInt, the cast throws, the failure is logged
            // and the previous level stays in use.
            Debug.LogError(stat + " not converted");
        }
        checkIfAvailable();
        checkIfNew();

        // Cost choice: at the absolute maximum the last table entry; for a consumable always
        // costs[0]; past the table end, which is reachable here only when canOverclock holds, the
        // overclock cost for the shared overclockPrice counter; otherwise costs[level], so level 2
        // pays costs[2].
        if (isMaxMaxLevel) {
            cost = costs[costs.Length - 1];
            MaxLevel();
        } else {
            if (consumable)
                cost = costs[0];
            else if (isMaxLevel)
            {
                cost = ShopStats.overclockCosts(SaveObject.Get<Progress>().overclockPrice);
            }
            else
                cost = costs[level];
            if (!hasEnoughMoney) {
                NotEnoughMoney();
            } else {
                Available();
            }
        }
        if(isAvailable)
        {
            spriteDefinition = baseSpriteDefinition;
        }
        else
        {
            spriteDefinition = baseSpriteDefinition + "_locked";
            // A sprite id of -1 means the collection has no "_locked" variant, so the base sprite
            // is kept.
            if(transform.FindChild("graph").GetComponent<tk2dSprite>().Collection.GetSpriteIdByName(spriteDefinition) == -1)
            {
                spriteDefinition = baseSpriteDefinition;
            }
        }
        transform.FindChild("graph").GetComponent<tk2dSprite>().SetSprite(spriteDefinition);
        updateFields();
        if (myProxy != null) {
            myProxy.OnUpdateMyProxy();
        }
        // canBeBoughtCallback returns false for consumables, so their buyable marker stays hidden.
        buyable.SetActive(canBeBoughtCallback());
    }


    void checkIfNew()
    {
        if (newInfo != null)
        {
            isNew = (bool)newInfo.GetValue(SaveObject.Get<Progress>());
            if (isNew)
            {
                makeNew();
            }
            else
            {
                makeUnNew();
            }
        }
        else
        {
            makeUnNew();
        }
    }

    void makeUnNew()
    {
    }

    void makeNew()
    {
    }

    void checkIfAvailable()
    {
        // Without an availability field, isAvailable keeps its initial true. The tint changes only
        // when the value flips, dimming the button to 0.3 alpha while locked.
        if (!string.IsNullOrEmpty(availableVariable))
        {
            bool wasAvailable = isAvailable;
            isAvailable = (bool)availableInfo.GetValue(SaveObject.Get<Progress>());

            if (wasAvailable != isAvailable)
            {
                if (isAvailable)
                {
                    makeAvailable();
                }
                else
                {
                    makeUnavailable();
                }
            }
        }
    }

    void makeUnavailable()
    {
        myButton.GetComponent<tk2dSprite>().color = new Color(1f, 1f, 1f, 0.3f);
    }

    void makeAvailable()
    {
        myButton.GetComponent<tk2dSprite>().color = new Color(1f, 1f, 1f, 1f);
    }

	public long neededMoney {
		get {
            float dis = discount;
            if (dis == 0)
			    return cost;
            // Applies the combined discount to the cached cost: a cost of 1000 with a discount of
            // 0.25 needs 750.
            return Mathf.RoundToInt(cost * (1f - Mathf.Max(0, dis)));
		}
	}
    public long fullPrice
    {
        get
        {
            return cost;
        }
    }

    public float discount {
        get {
            if (prog == null) {
                return 0;
            }
			if (!prog.discounts.ContainsKey(stat)) {
				return 0;
			}
			if (prog.discounts.Count == 0) {
				return 0;
			}
            // Stacked discounts combine multiplicatively rather than adding up: [0.2, 0.1] gives
            // 0.8 × 0.9 = 0.72, which is rounded to two decimals and returned as a discount of
            // 0.28.
            float dis = 1;

			List<float> list = prog.discounts[stat];
			int i = list.Count;
			while(i-- > 0) {
                    dis *= (1 - list[i]);
			}

            dis = Mathf.Round(dis * 100) / 100;
            return 1 - dis;
		}
	}

	public List<float> discounts {
		get {
			if (!prog.discounts.ContainsKey(stat)) {
				return new List<float>();
			}
			// Returns the stored list itself, so changes made by a caller go into the save data; a
			// missing stat yields a new empty list.
			return prog.discounts[stat];
		}
	}

    void updateFields()
    {
        int i = childs.Length;
        while (i-- > 0) {
            childs[i].UpdateMe();
        }
    }

    protected virtual void OnEnable()
    {
        // Availability and the sprite are set at once on enable, and the full UpdateMe is
        // scheduled through PuppetMaster.WaitToDo.
        checkIfAvailable();

        if (isAvailable)
        {
            spriteDefinition = baseSpriteDefinition;
        }
        else
        {
            spriteDefinition = baseSpriteDefinition + "_locked";
            if (transform.FindChild("graph").GetComponent<tk2dSprite>().Collection.GetSpriteIdByName(spriteDefinition) == -1)
            {
                spriteDefinition = baseSpriteDefinition;
            }
        }
        transform.FindChild("graph").GetComponent<tk2dSprite>().SetSprite(spriteDefinition);

        if (myProxy != null) {
            myProxy.UpdateToNewProxy();
        }
        if(!string.IsNullOrEmpty(spriteDefinition)) PuppetMaster.WaitToDo(UpdateMe, 1);
    }

	void NotEnoughMoney() {
	}

    public bool hasEnoughMoney {
        get {
            // A consumable is affordable whenever at least one popTart is held, whatever the golds
            // balance.
            if (consumable) {
				if (SaveObject.Get<Progress>().popTarts > 0) {
					return true;
				} else {
					return false;
				}
            }
            return neededMoney <= SaveObject.Get<Progress>().golds;
        }
    }

    public bool isMaxLevel
    {
        get
        {
            if (consumable)
            {
                // Consumables cap at 99; other items are at max once every cost table entry is
                // bought.
                return level >= 99;
            }
            return level >= costs.Length;
        }
    }
    public bool isMaxMaxLevel
    {
        get {
            if (consumable) {
                return level >= 99;
            }
            if (level < costs.Length) return false;
            if (!canOverclock) return level >= costs.Length;
            // Overclocking extends the cap past the table: with 5 costs and a maxOverclock of 3
            // for the save's overclockLevel, the absolute max is level 8.
            return level >= costs.Length + CharacterStats.maxOverclock(SaveObject.Get<Progress>().overclockLevel);
        }
    }
    public int maxLevel
    {
        get {
            return costs.Length;
        }
    }
        
    public void Available() {
    }
	public void MaxLevel() {
	}

    public static bool somethingCanBeBought
    {
        get
        {
            // Echo runs every listener registered under checkCanBeBought, which includes each
            // ShopItem's canBeBoughtCallback.
            return Master.caller.Echo("checkCanBeBought");
        }
    }

    public bool canBeBought
    {
        get {
            // During the first-opponent tutorial only opponent2 can be bought, regardless of money
            // or level.
            if (FPI.inst.firstOpponentTuto) {
                return stat == "opponent2";
            }
            return hasEnoughMoney && !isMaxMaxLevel && isAvailable;
        }
    }

	public bool TryToBuy() {
		if (canBeBought) {
			Buy();
            return true;
		}
        return false;
	}

	void Buy() {
        
        Debug.Log("into kd add ShopItem Buy");
        
        bool curOpponentChanged = false;
        if (opponentNum > -1) {
            // The flag is set when the save's current opponent is this item's opponent; a level of
            // 0 means this is the first purchase, which records it as newOpponent.
            curOpponentChanged = SaveObject.Get<Progress>().curOpponent == opponentNum;
            if (level == 0) {
                SaveObject.Get<Progress>().newOpponent = opponentNum;
            }
        }
        float ratio = 0;
        if (curOpponentChanged) {
            // The opponent's health fraction is taken before the level changes and reapplied
            // afterwards: 50 of 100 gives 0.5, so if opponentHealth then reads 150 the opponent
            // has 75.
            ratio = SaveObject.Get<Progress>().curOpponentHealth / CharacterStats.opponentHealth;
        }
        
        // canOverclock is evaluated at the level before this purchase, so only buys past the table
        // end advance the shared overclockPrice counter.
        if (canOverclock) SaveObject.Get<Progress>().overclockPrice++;

		levelInfo.SetValue(SaveObject.Get<Progress>(), ++level);
        if (curOpponentChanged) {
            SaveObject.Get<Progress>().curOpponentHealth = CharacterStats.opponentHealth * ratio;
        }

		// A consumable uses up a popTart when one is held. Otherwise golds pay, at the cost cached
		// by the last UpdateMe, because cost is recomputed only at the UpdateMe below.
		if (consumable && SaveObject.Get<Progress>().popTarts > 0)
			SaveObject.Get<Progress>().popTarts--;
		else {
			SaveObject.Get<Progress>().golds -= neededMoney;
			SaveObject.Get<KongStats>().spent += neededMoney;
			// The price is copied before the delayed callback, because neededMoney would return
			// the next price once UpdateMe below changes cost.
			var myNeededMoney = neededMoney;
			PuppetMaster.WaitToDo(() => {
				KongregateGameObject.instance.TrackEconomyTransactions(transform.parent.name, "upgrade_"+stat, -myNeededMoney, "Shop Screen");
			}, 10);
		}

		// Discounts apply to a single purchase and are removed once used.
		prog.discounts.Remove(stat);

        UpdateMe();
        AudioController.Play("BB3_SFX_Purchase_Sound");
        FPI.saveMe = true;
        if (FPI.inst.firstOpponentTuto) {
            // Tutorial exit: the tutorial update refreshes even inactive items, the UI is
            // re-enabled, the flag is cleared and the pointer is hidden far off-screen.
            Master.caller.Call("shopUpdatedFromTuto");
			UIButton.RecoverFromDisableAll();
            FPI.inst.firstOpponentTuto = false;
            FPI.pointer.SetActive(false);
            FPI.pointer.transform.position = new Vector3(-10000f, -10000f, -10000f);
        }
        // shopUpdated also reaches this item's own UpdateMe listener, so it refreshes a second
        // time.
        Master.caller.Call("shopUpdated");
        if (myProxy != null)
        {
            myProxy.OnUpdateMyProxy();
        } else {
            FPI.UpdateConsumableDisplay();
        }
        MissionMaster2.Check("buffedOut");
        if (stat == "aerodynamics") MissionMaster2.Call("unlockAerodynamism");
        if (stat == "chestLevel") Master.caller.Call("updateUpgradeChest");
        // The glitch shop's items are those its unlock makes available.
        if (availableVariable == "glitchUnlocked") MissionMaster2.Call("boughtGlitch");

    }

    public string curDescription
    {
        get {
            if (isAvailable)
            {
                // The index is clamped into the array, so level 7 with 5 descriptions shows entry
                // 4.
                return description[Mathf.Max(0, Mathf.Min(level, description.Length - 1))];
            }
            else
            {
                return unavailableDescription;
            }
        }
    }

    public string curTitle
    {
        get {
            if(!isAvailable && !consumable)
            {
                Debug.Log("into kd add ShopItem curTitle");
                // Locked non-consumables show an empty title.
                return "";
            }
            return title[Mathf.Max(0, Mathf.Min(level, title.Length - 1))];
        }
    }

    void OnDestroy() {
        // Each key must match its Awake registration exactly; the keys built from the parent name
        // only match if that name has not changed.
        Master.caller.CancelListen("SaveUpdated", UpdateLinkToSaveObject);
        Master.caller.CancelListen("shopUpdated", UpdateMe);
        Master.caller.CancelListen("shopUpdatedFromTuto", updateFromTuto);
        Master.caller.CancelListenEcho("checkCanBeBought", canBeBoughtCallback);
        Master.caller.CancelListenEcho("checkCanBeBought" + transform.parent.name, canBeBoughtCallback);
        Master.caller.CancelListenEcho("checkCanBeBought" + transform.parent.name + "New", isNewCalback);
        Master.caller.CancelListenEcho<ShopItem>("getAvailableDiscounts", canBeDiscountedCallback);
        Master.caller.CancelListenEcho<Vector2>("checkBoughtAdvancement", OnCheckBought);
        Master.caller.CancelListen("NewRift", ResetOverclocks);
        Master.caller.CancelListenEcho("MustResetOverclock", MustIReset);
    }

	public static void AddDiscount(string product, float amount) {
		List<float> list;
		// The first discount for a product creates its list; further amounts are appended and
		// combined by the discount property.
		if (!SaveObject.Get<Progress>().discounts.TryGetValue(product, out list)) {
			list = new List<float>();
			SaveObject.Get<Progress>().discounts[product] = list;
		}

        list.Add(amount);
	}
    public bool canBeBoughtCallback()
    {
        // Consumables never count toward the "something can be bought" query or the buyable
        // marker.
        if (consumable) return false;
        checkIfAvailable();
        return isAvailable && canBeBought;
    }
    protected virtual ShopItem canBeDiscountedCallback() {
        // Answers getAvailableDiscounts with this item only when it is unlocked and below the
        // table end; otherwise it answers null.
        if (isMaxLevel) return null;
        checkIfAvailable();
		return isAvailable ? this : null;
	}

    void OnSelect(bool instant)
    {
        selected = true;

        // Only an instant selection is passed on to the proxy.
        if(instant && (myProxy != null))
        {
            myProxy.Select(true);
        }
    }
    void OnUnSelect(bool instant)
    {
        selected = false;
    }

    public int overclockLevel {
        get {
            // Counts the levels past the table; the result is negative while the item is still
            // within it, for example level 3 of 5 gives -2.
            return level - costs.Length;
        }
    }

    public bool canOverclock
    {
        get {
            // Overclocking needs a non-negative save overclockLevel, an overclockable item, the
            // save's buffedOut flag and a fully bought cost table.
            return SaveObject.Get<Progress>().overclockLevel >= 0 && overclockable && SaveObject.Get<Progress>().buffedOut && isMaxLevel;
        }
    }
}
