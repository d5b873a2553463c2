/*
 * Animates a key pickup flying from its spawn point to the on-screen key icon. The first tween
 * pops it up 200 units while it spins and grows. The second tween, delayed 0.35 s, moves it onto
 * the icon and then calls OnSpawnKeyFinished, which notifies FPI, plays a short scale pulse and
 * returns the object to the pool through callback.
 */
using UnityEngine;
using DG.Tweening;

public class KeyForChest : Base
{
	void OnInstantiate()
	{
		GameObject keySymbGo = UI.Get ("keySymb") .gameObject;
		// Falls back to the second key icon when the first one is inactive in the hierarchy.
		if (!keySymbGo.activeInHierarchy) keySymbGo = UI.Get ("keySymb2") .gameObject;
		Vector3 keySymbPos = keySymbGo.transform.position;
		pup.transform.localScale = new Vector3(0.5f, 0.5f, 1);
		
		pup.Tween("gototarget0", new Tween[] {
			pup.transform.DOMove(transform.position + new Vector3(0, 200, 0), 0.3f).SetEase(Ease.OutQuad),
			pup.transform.DORotate(new Vector3(0, 0, 360), 0.75f, RotateMode.FastBeyond360).SetEase(Ease.InOutQuad),
			pup.transform.DOScale(1, 0.3f).SetEase(Ease.OutQuad)
		} );
		
		pup.Tween("gototarget", new Tween[] {
			pup.transform.DOMove(keySymbPos + new Vector3(0,0,-100), 0.4f).SetEase(Ease.InOutQuad).SetDelay(0.35f).OnComplete(OnSpawnKeyFinished),
			pup.transform.DOScale(0.25f, 0.5f).SetEase(Ease.InQuad).SetDelay(0.2f),
		} );
	}
	
	void OnSpawnKeyFinished()
	{
		FPI.inst.OnSpawnKeyFinished();
		transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
		pup.Tween("gototarget2", new Tween[] {
			transform.DOScale(0.34f, 0.1f).OnComplete(callback)
		} );
	}

	void callback()
	{
		pup.Pool();
	}
}
