using UnityEngine;

/// <summary>
/// A second view of a shop item elsewhere in the menus: its parts show the item it stands for,
/// and selecting the item selects it.
/// </summary>
public class ShopButtonProxy : MonoBehaviour {
	public ShopItem item;
	ShopItemPart[] parts;

	/// <summary>
	/// Binds the proxy to the item that names it as its proxy.
	/// </summary>
	public void UpdateToNewProxy () {
		foreach (ShopItem it in FindObjectsOfType<ShopItem> ()) {
			if (it.myProxy == this) item = it;
		}
		parts = GetComponentsInChildren<ShopItemPart> (true);
		if (item == null) return;
		foreach (ShopItemPart p in parts) p.Initialize (item);
		OnUpdateMyProxy ();
	}

	public void OnUpdateMyProxy () {
		if (parts == null || item == null) return;
		foreach (ShopItemPart p in parts) p.UpdateMe ();
	}

	public bool Select (bool instant) {
		UIButton button = GetComponent<UIButton> ();
		return button != null && button.Select (instant);
	}
}
