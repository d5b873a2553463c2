using System.Collections.Generic;

/// <summary>
/// One slot of the lineup: its mission, the one whose id the save's lineup holds there (null when
/// empty), and the hub that calls "UpdateProgress" whenever that mission's progress or state
/// changes.
/// </summary>
public class MissionSlot2
{
	public Caller caller = new Caller();

	private int index;

	public MissionSlot2(int index)
	{
		this.index = index;
	}

	public Mission2 mission
	{
		get
		{
			List<string> lineup = SaveObject.Get<MissionSave>().lineup;
			return index < lineup.Count ? MissionMaster2.Get(lineup[index]) : null;
		}
	}
}
