using UnityEngine;

/// <summary>
/// A screen, popup or HUD part that UI shows and hides by name. A page is shown while its object
/// is active; showing it sends OnShow(instant) to the components on the page.
/// </summary>
public class UIPage : UIItem
{
	public bool isShown { get { return gameObject.activeSelf; } }

	/// <summary>
	/// A page inside a group hidden forever stays hidden unless force is set.
	/// </summary>
	public void Show(bool instant = false, bool force = false)
	{
		if (!force && UI.IsHiddenForever(transform)) return;
		if (isShown) return;
		gameObject.SetActive(true);
		SendMessage("OnShow", instant, SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// Nothing blocks a hide, so force changes nothing here.
	/// </summary>
	public void Hide(bool instant = false, bool force = false)
	{
		if (!isShown) return;
		gameObject.SetActive(false);
	}
}
