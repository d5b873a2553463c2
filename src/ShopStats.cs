/// <summary>
/// Shop price tables. The items' prices by level, as ShopItem.costLookup names them: an upgrade has
/// ten levels (CharacterStats' lengths), an opponent's level makes it tougher, a consumable is paid
/// with a pop-tart, the chest is sold up to the last row of chestCash. Per chest level: the chest's
/// three cash prizes (the third is the rare one) and the art of their cards. overclockCosts gives
/// the price of the next overclock.
/// </summary>
public class ShopStats {

	public static int[] upgradeCosts = { 100, 200, 400, 800, 1500, 3000, 6000, 12000, 25000, 50000 };
	public static int[] opponentCosts = { 500, 1000, 2000, 4000, 8000 };
	public static int[] consumableCosts = { 1 };
	// Balance: the chest's levels 1 to 8, each at the smallest cash prize of the level below.
	public static int[] chestCosts = { 500, 1500, 4000, 10000, 25000, 60000, 150000, 400000 };

	public static int[][] chestCash = {
		new int[] { 500, 1000, 2500 },
		new int[] { 1500, 3000, 7500 },
		new int[] { 4000, 8000, 20000 },
		new int[] { 10000, 20000, 50000 },
		new int[] { 25000, 50000, 125000 },
		new int[] { 60000, 120000, 300000 },
		new int[] { 150000, 300000, 750000 },
		new int[] { 400000, 800000, 2000000 },
		new int[] { 1000000, 2000000, 5000000 },
	};

	static string[] cashCards = { "ui_card_cash_small", "ui_card_cash_medium", "ui_card_cash_large" };
	public static string[][] chestGraph = {
		cashCards, cashCards, cashCards, cashCards, cashCards, cashCards, cashCards, cashCards, cashCards,
	};

	/// <summary>
	/// Each overclock bought makes the next one dearer.
	/// </summary>
	public static long overclockCosts(int overclockPrice) {
		long n = overclockPrice + 1;
		return 1000000L * n * n;
	}
}
