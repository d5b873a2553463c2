/// <summary>
/// One slot of the lineup: its mission (null when empty), and the hub that calls
/// "UpdateProgress" whenever that mission's progress or state changes.
/// </summary>
public class MissionSlot2
{
	public Mission2 mission;

	public Caller caller = new Caller();
}
