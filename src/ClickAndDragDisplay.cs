/*
 * Loops a click-and-drag hint through two tween chains on the parent Puppet. LoopX swings local x
 * to -200 and back to 0, and LoopY drops y to 0 and raises it to 50. Each restarts itself on
 * completion, and LoopX starts after a wait of 6 so the two loops run out of step.
 */
using UnityEngine;
using DG.Tweening;

public class ClickAndDragDisplay : MonoBehaviour {
	void Awake () {
		transform.parent.GetComponent<Puppet> ().WaitToDo (delegate {
			LoopX ();
		}, 6);
		LoopY ();
	}
	void LoopX () {
		transform.parent.GetComponent<Puppet> ().Tween ("tweenX",
		                                                transform.DOLocalMoveX (-200, .6f).SetDelay (.1f).SetEase (Ease.InOutQuad),
		                                                transform.DOLocalMoveX (0, .3f).SetDelay (.9f).SetEase (Ease.InOutQuad).OnComplete (LoopX)
		                                                );
	}
	void LoopY () {
		transform.parent.GetComponent<Puppet> ().Tween ("tweenY",
		                                                transform.DOLocalMoveY (0, .2f).SetEase (Ease.OutQuad),
		transform.DOLocalMoveY (50, .35f).SetDelay (.85f).SetEase (Ease.InOutQuad).OnComplete (LoopY)
		                                                );
	}
}
