using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's link to the Kongregate SDK: the API, the store's prices (localized text by store
/// key) and the economy tracking.
/// </summary>
public class KongregateGameObject : MonoBehaviour
{
	public static KongregateGameObject instance;
	public static KongregateAPI kongregate;

	public Dictionary<string, string> prices = new Dictionary<string, string>();

	void Awake()
	{
		instance = this;
		kongregate = KongregateAPI.GetAPI();
	}

	public void TrackEconomyTransactions(string category, string item, long amount, string context)
	{
		kongregate.Analytics.AddEvent("economy_transactions", new Dictionary<string, object> {
			{ "category", category }, { "item", item }, { "amount", amount }, { "context", context } });
	}

	/// <summary>
	/// Videos are ads, and no ad is ever available: there is nothing to offer.
	/// </summary>
	public void CheckIfVideoAvailable()
	{
	}
}
