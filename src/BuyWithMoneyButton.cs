using System.Collections.Generic;

/// <summary>
/// A product button of the real-money shop (sc_BuyWithMoney). Each button registers its product
/// in buyWithMoneyItems when the page is loaded. Buying with real money is a store service that
/// is not rebuilt: a purchase answers unpaid, so nothing is granted.
/// </summary>
public class BuyWithMoneyButton : UIButton {
	public static Dictionary<string, BuyWithMoneyItem> buyWithMoneyItems = new Dictionary<string, BuyWithMoneyItem> ();

	public string product;
	public string flashProduct;

	protected override void Awake2 () {
		base.Awake2 ();
		if (string.IsNullOrEmpty (product)) return;
		if (!buyWithMoneyItems.ContainsKey (product))
			buyWithMoneyItems[product] = new BuyWithMoneyItem { product = product, myBuyFlash = flashProduct };
	}

	protected override void CleanSelect (bool instant) {
		base.CleanSelect (instant);
		if (!Purchase (product)) return;
		buyWithMoneyItems[product].bought = true;
		FPI.saveMe = true;
	}

	/// <summary>
	/// The store's answer; with no store, unpaid.
	/// </summary>
	public static System.Func<string, bool> Purchase = p => false;
}
