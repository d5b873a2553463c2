/*
 * Drives the button that opens timed pinatas. Chest levels below 2 show the "not enough" content,
 * a "--:--" timer and an unavailable popup. Otherwise each "UpdatePinataTime" event refreshes the
 * countdown and the ready or not-ready clip from Times.pinataReady. A click when ready opens the
 * pinata flow, either directly or through the timed-pinata page.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public class PinataGetButton : UIButton
{
	protected override void Awake2()
	{
		Debug.Log("into PinataGetButton Awake2");
		base.Awake2();
		Master.caller.Listen<float>("UpdatePinataTime", this.OnPinataUpdate);
		// OnEnable also runs on "updateUpgradeChest", so a chest-level change refreshes the
		// content without re-enabling the button.
		Master.caller.Listen("updateUpgradeChest", this.OnEnable);
		this.readyClip.SetActive(false);
		this.notReadyClip.SetActive(true);
		this.normalContent.transform.parent = base.transform.parent;
		this.notEnoughContent.transform.parent = base.transform.parent;
	}

	private void OnEnable()
	{
		if (SaveObject.Get<Progress>().chestLevel < 2)
		{
			this.normalContent.SetActive(false);
			this.buttonContent.SetActive(false);
			this.notEnoughContent.SetActive(true);
		}
		else
		{
			this.normalContent.SetActive(true);
			this.notEnoughContent.SetActive(false);
			this.buttonContent.SetActive(true);
		}
		this.checkIfReady(true);
	}

	/// <summary>
	/// wasReady holds the last state shown, so the clips and availability change only when
	/// readiness flips. Passing doitAnyway true forces a refresh.
	/// </summary>
	private void checkIfReady(bool doitAnyway)
	{
		if (SaveObject.Get<Times>().pinataReady)
		{
			if (!this.wasReady || doitAnyway)
			{
				this.readyClip.SetActive(true);
				this.notReadyClip.SetActive(false);
				this.wasReady = true;
				this.available = true;
			}
		}
		else if (this.wasReady || doitAnyway)
		{
			this.readyClip.SetActive(false);
			this.notReadyClip.SetActive(true);
			this.wasReady = false;
			this.available = false;
		}
	}

	private void OnPinataUpdate(float time)
	{
		if (SaveObject.Get<Progress>().chestLevel < 2)
		{
			this.timeText.text = "--:--";
			return;
		}
		// The float time is truncated to whole units before formatting.
		this.timeText.text = UI.TimifyHours((int)time);
		this.checkIfReady(false);
	}

	protected override void CleanSelect(bool instant)
	{
		base.CleanSelect(instant);
		Debug.Log("into PinataGetButton CleanSelect chestLevel = " + SaveObject.Get<Progress>().chestLevel);
		if (SaveObject.Get<Progress>().chestLevel < 2)
		{
			UI.GetPage("pop_pinataUnavailable", true).Show(false, false);
			return;
		}
		if (SaveObject.Get<Times>().pinataReady)
		{
			// A set na flag opens the pinatas directly; otherwise the timed-pinata page is shown.
			// Either way, a push notification is sent afterwards.
			if (SaveObject.Get<KongStats>().na)
			{
				FPI.inst.ThreePinatasNoAd();
			}
			else
			{
				UI.PreloadPage("sc_BuyWithMoney");
				UI.GetPage("sc_timedPinatas", true).Show(false, false);
				UI.Get<ProxyForMoneyShop>("buySuperPinata").updateFlash("t12_superpinatas");
			}
			FPI.inst.SendPushNotification();
			return;
		}
		UI.GetPage("pop_pinataUnavailableTime", true).Show(false, false);
	}

	/// <summary>
	/// Logs every descendant of parent depth-first, recursing into each child.
	/// </summary>
	private void OnShowChild(Transform parent)
	{
		for (int i = 0; i < parent.childCount; i++)
		{
			Debug.Log("父对象的名字是" + parent.name + "子对象的名字是" + parent.GetChild(i).name);
			this.OnShowChild(parent.GetChild(i));
		}
	}

	public tk2dTextMesh timeText;

	public GameObject readyClip;

	private bool wasReady;

	public GameObject notReadyClip;

	public GameObject notEnoughContent;

	public GameObject normalContent;

	public GameObject buttonContent;
}
