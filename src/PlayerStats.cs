using System.Collections.Generic;

/// <summary>
/// What the current run gathered: its special events for the debrief, its raw cash, and whether
/// the timed double money is on.
/// </summary>
public class PlayerStats {
	public List<SpecialEvent> specialEvents = new List<SpecialEvent>();
	public long killMoney;
	public bool doubleMoney;
}
