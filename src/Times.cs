using UnityEngine;

/// <summary>
/// Saved timers, in seconds: the ad and candy-wrapped gummy delays with their biases, the timed
/// double money, the flash sale and the free pinata.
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
	/// <summary>
	/// Seconds left until the next free pinata (FPI counts it down).
	/// </summary>
	public float pinataTime;

	public bool pinataReady {
		get { return pinataTime <= 0; }
	}

	// The clock the timers are set against: seconds since the program started (not saved).
	public float now { get { return Time.realtimeSinceStartup; } }
}
