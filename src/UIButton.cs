using System;
using UnityEngine;

/// <summary>
/// A button. A tap is Select(): refused while the UI has no control, while the button is not
/// available, or while a tutorial keeps the focus on another button (DisableAllBut). An accepted
/// tap runs CleanSelect, which sends OnSelect(instant) to the button's components and calls the
/// SetInvoke action.
/// </summary>
public class UIButton : UIItem
{
	public bool available = true;
	// The sound a press plays, if any.
	public string SF;

	Action<UIItem> invoke;
	static string onlyButton;

	void Awake()
	{
		Awake2();
	}

	protected virtual void Awake2()
	{
	}

	public void SetInvoke(Action<UIItem> action)
	{
		invoke = action;
	}

	public virtual bool Select(bool instant = false)
	{
		if (!UIControl.canControl || !available) return false;
		if (onlyButton != null && onlyButton != name) return false;
		CleanSelect(instant);
		return true;
	}

	protected virtual void CleanSelect(bool instant)
	{
		if (!string.IsNullOrEmpty(SF)) AudioController.Play(SF);
		SendMessage("OnSelect", instant, SendMessageOptions.DontRequireReceiver);
		if (invoke != null) invoke(this);
	}

	public static void DisableAllBut(string buttonName)
	{
		onlyButton = buttonName;
	}

	public static void RecoverFromDisableAll()
	{
		onlyButton = null;
	}
}
