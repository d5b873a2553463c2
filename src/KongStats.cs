using UnityEngine;

/// <summary>
/// Saved purchase and pinata stats: pinata credits (normal, super), whether the next pinata is
/// super, the no-ads and permanent double money purchases, and lifetime cash earned and spent.
/// </summary>
public class KongStats : MonoBehaviour {
	public int nP;
	public int nSP;
	public bool sp;
	public bool na;
	public bool bg;
	public long earn;
	public long earn2;
	public long spent;
}
