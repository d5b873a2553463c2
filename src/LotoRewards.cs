/// <summary>
/// Prize ids of the pinata table (Loto.bonusPercentAppear): a whole-number prize names one of
/// these; its name is the card's consumable name.
/// </summary>
public enum LotoRewards {
	doubleMoney = 2,
	chiliBomb = 3,
	fuelFajita = 4,
	paparazziPepper = 5
}
