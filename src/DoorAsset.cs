/*
 * Serializable record of an asset index with minimum and maximum percent vectors, filled through
 * its constructor.
 */
using UnityEngine;

[System.Serializable]
public class DoorAsset {

	public int asset;
	public Vector2 minPercent;
	public Vector2 maxPercent;
	
	public DoorAsset(int asset, Vector2 minPercent, Vector2 maxPercent) {
		this.asset = asset;
		this.minPercent = minPercent;
		this.maxPercent = maxPercent;
	}
}
