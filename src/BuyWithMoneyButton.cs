using System.Collections.Generic;

/// <summary>
/// A product button of the real-money shop (sc_BuyWithMoney). Each button registers its product
/// in buyWithMoneyItems when the page is loaded. No real-money purchase ever goes through.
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
}
