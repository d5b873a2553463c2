using UnityEngine;

/// <summary>
/// The game's balance values and formulas.
/// </summary>
public static class CharacterStats {

	/// <summary>
	/// Maximum health of the current opponent: 1000 per level of that opponent bought in the shop
	/// (Progress.opponent1..5), at least one level.
	/// </summary>
	public static float opponentHealth {
		get {
			Progress prog = SaveObject.Get<Progress> ();
			int level;
			switch ((int)prog.curOpponent) {
			case 0: level = (int)prog.opponent1; break;
			case 1: level = (int)prog.opponent2; break;
			case 2: level = (int)prog.opponent3; break;
			case 3: level = (int)prog.opponent4; break;
			default: level = (int)prog.opponent5; break;
			}
			return 1000f * Mathf.Max (1, level);
		}
	}

	/// <summary>
	/// Levels an upgrade may go past its normal maximum at a New Game+ overclock level: one level
	/// per candy token put in it.
	/// </summary>
	public static int maxOverclock (int overclockLevel) {
		return Mathf.Max (0, overclockLevel);
	}

	/// <summary>
	/// Minutes of double money a pinata's double-money card gives.
	/// </summary>
	public static float cashDoublerTime = 30f;

	/// <summary>
	/// Cash multiplier at a New Game+ money level (one candy token per level): x1, plus 1 per level.
	/// </summary>
	public static float cashMultiplier (int level) {
		return 1 + Mathf.Max (0, level);
	}

	/// <summary>
	/// Gold a new game starts with at a New Game+ starting-money level: 1000 per level.
	/// </summary>
	public static long startingMoney (int level) {
		return 1000L * Mathf.Max (0, level);
	}

	/// <summary>
	/// Candy dust multiplier at a New Game+ token level: x1, plus 1 per level.
	/// </summary>
	public static int maxTokenMult (int level) {
		return 1 + Mathf.Max (0, level);
	}

	public static int currentTokenMultiplier {
		get { return maxTokenMult (SaveObject.Get<Progress> ().tokenMultiplierLevel); }
	}

	/// <summary>
	/// Highest level of each upgrade (GameHelper weighs the levels bought against them): 10 each, as
	/// the shop's cost tables.
	/// </summary>
	public static int bouncinessLength = 10;
	public static int maxStompLength = 10;
	public static int oilLength = 10;
	public static int extractorLength = 10;
	public static int launchPowerLength = 10;
	public static int copControlLength = 10;
	public static int pantsonfireLength = 10;
	public static int cakecarverLength = 10;
	public static int pickpocketLength = 10;
	public static int speedometerLength = 10;
	public static int bodybuildingLength = 10;
	public static int strengthLength = 10;

	/// <summary>
	/// The ring opponents' prefabs ("enemies/00_opponents/" + name), by Progress.curOpponent.
	/// </summary>
	public static string[] opponents = { "AnnouncerGummy", "Bernerd", "ChocoBunny", "IceCreamWizard", "Mechawbreaker" };

	/// <summary>
	/// Cash a knocked-out opponent gives.
	/// </summary>
	public static float opponentMoney = 500f;

	/// <summary>
	/// The cake carver level as bought (GameHelper compares it with the door step).
	/// </summary>
	public static float cakecarver {
		get { return (int)SaveObject.Get<Progress> ().cakecarver; }
	}

	/// <summary>
	/// How fast cop and cake gummies become common in the rift, from the cop control level: 1, less
	/// a tenth per level, at least a tenth.
	/// </summary>
	public static float copControlSpawnRate {
		get { return Mathf.Max (0.1f, 1f - 0.1f * (int)SaveObject.Get<Progress> ().copControl); }
	}
}
