using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The flash sale offered after a run: a product of the real-money shop that has a discounted
/// twin and was not bought yet.
/// </summary>
public static class FlashSale {
	/// <summary>
	/// Offers a sale at the next debrief: keeps the current sale while it is a known product not yet
	/// bought; otherwise picks another at random, or none (null) when no product is left. The
	/// products are known once the real-money shop's page is loaded.
	/// </summary>
	public static void checkSale () {
		Progress prog = SaveObject.Get<Progress> ();
		BuyWithMoneyItem cur;
		UI.PreloadPage ("sc_BuyWithMoney");
		prog.wasInSale = false;
		if (!string.IsNullOrEmpty (prog.currentSale) && BuyWithMoneyButton.buyWithMoneyItems.TryGetValue (prog.currentSale, out cur) && !cur.bought)
			return;
		List<string> choices = new List<string> ();
		foreach (BuyWithMoneyItem item in BuyWithMoneyButton.buyWithMoneyItems.Values) {
			if (!item.bought && !string.IsNullOrEmpty (item.myBuyFlash)) choices.Add (item.product);
		}
		prog.currentSale = choices.Count == 0 ? null : choices[Random.Range (0, choices.Count)];
	}
}
