using UnityEngine;
using DG.Tweening;

/// <summary>
/// The candy token gauge of the shops: the free tokens left and the candy dust.
/// </summary>
public class CandyBar : MonoBehaviour {
	tk2dTextMesh numCandies;
	tk2dTextMesh numDust;

	void Awake () {
		numCandies = transform.FindChild ("CenterMe2/numCandies").GetComponent<tk2dTextMesh> ();
		Transform dust = transform.FindChild ("dust");
		if (dust != null) numDust = dust.GetComponent<tk2dTextMesh> ();
	}

	public void UpdateGauge (int total, int assigned, long dust, bool instant) {
		// The tokens not yet assigned to a New Game+ upgrade are the free ones.
		UpdateLevel (total - assigned);
		if (numDust != null) numDust.text = UI.spacify (dust);
		if (!instant) {
			numCandies.transform.localScale = new Vector3 (1.5f, 1.5f, 1f);
			numCandies.transform.DOScale (1f, .2f);
		}
	}

	public void UpdateLevel (int freeCandies) {
		if (numCandies == null) Awake ();
		numCandies.text = UI.spacify (freeCandies);
		CenterMe c = numCandies.GetComponentInParent<CenterMe> ();
		if (c != null) c.UpdateMe ();
	}
}
