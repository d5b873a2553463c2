/// <summary>
/// One product of the real-money shop: whether it was bought, and the key of its discounted
/// flash-sale twin.
/// </summary>
public class BuyWithMoneyItem {
	public string product;
	public string myBuyFlash;
	public bool bought;
}
