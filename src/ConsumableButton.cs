/*
 * A ShopItem that answers the echo named by stat with itself, refreshes when enabled, buys on
 * OnSelect and returns null for canBeDiscountedCallback.
 */
using UnityEngine;

public class ConsumableButton : ShopItem {
	protected override void Awake () {
		base.Awake ();
		Master.caller.ListenEcho (stat, returnMe);
	}
	ShopItem returnMe () {
		return this;
	}
	protected override void OnEnable () {
		base.OnEnable ();
		UpdateMe ();
	}
	void OnSelect () {
		TryToBuy ();
	}
	protected override ShopItem canBeDiscountedCallback () {
		return null;
	}
}
