using UnityEngine;
using DG.Tweening;

/// <summary>
/// The pinata the player hits (pop_getPinata). Each tap on "pinataButton" is a hit for
/// FPI.inst.loto; the last hit busts it, and the cards are drawn once it has burst. The
/// "pinataContinue" button ends the draw.
/// </summary>
public class PinataPage : MonoBehaviour {
	public static bool isSuper;

	Transform normalPinata;
	Transform superPinata;

	void Awake () {
		normalPinata = transform.FindChild ("normalPinata");
		superPinata = transform.FindChild ("superPinata");
		UI.GetButton ("pinataButton", true).SetInvoke (OnHit);
		UI.GetButton ("pinataContinue", true).SetInvoke (OnContinue);
	}

	void OnEnable () {
		if (normalPinata != null) {
			normalPinata.gameObject.SetActive (!isSuper);
			normalPinata.localScale = Vector3.one;
		}
		if (superPinata != null) {
			superPinata.gameObject.SetActive (isSuper);
			superPinata.localScale = Vector3.one;
		}
	}

	void OnHit (UIItem itm) {
		FPI.inst.loto.HitPinata ();
	}

	void OnContinue (UIItem itm) {
		UI.GetButton ("pinataContinue", true).gameObject.SetActive (false);
		FPI.inst.loto.FinishFinishPinata ();
	}

	Transform shown {
		get { return isSuper ? superPinata : normalPinata; }
	}

	public void HitPinata () {
		if (shown == null) return;
		shown.localScale = Vector3.one;
		shown.DOShakeRotation (.3f, new Vector3 (0, 0, 15), 10, 90, true);
	}

	public void PinataBusted () {
		if (shown != null) {
			shown.DOScale (0, .2f).SetEase (Ease.InBack);
		}
		// The cards come out once the pinata has burst.
		PuppetMaster.WaitToDo (FPI.inst.loto.FinishPinata, 15);
	}
}
