using UnityEngine;

/// <summary>
/// Saved timers, in seconds: the ad and candy-wrapped gummy delays with their biases, the timed
/// double money, and the flash sale.
/// </summary>
public class Times : MonoBehaviour {
	public float adTime;
	public float adBias;
	public float cwTime;
	public float cwBias;
	public float doubleMoneyTimeLeft;
	public float lastDoubleMoneyUpdate;
	public float nextSale;
	public float saleFinish;
	public float lastSaleFinishUpdate;

	// The clock the timers are set against: seconds since the program started (not saved).
	public float now { get { return Time.realtimeSinceStartup; } }
}
