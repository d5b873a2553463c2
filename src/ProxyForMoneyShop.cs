using UnityEngine;

/// <summary>
/// A card that offers a product of the real-money shop elsewhere in the menus (flash sale, super
/// pinatas). updateFlash shows the product under the given key, with its store price.
/// </summary>
public class ProxyForMoneyShop : MonoBehaviour {
	public void updateFlash (string key) {
		BuyWithMoneyButton button = GetComponentInChildren<BuyWithMoneyButton> (true);
		if (button != null) button.product = key;
		Transform price = transform.FindChild ("price");
		if (price == null) return;
		// "??" when the store has no price for the product.
		string text = "??";
		if (KongregateGameObject.instance != null && KongregateGameObject.instance.prices.ContainsKey (key))
			text = KongregateGameObject.instance.prices[key].ToString ();
		price.GetComponent<tk2dTextMesh> ().text = text;
	}
}
