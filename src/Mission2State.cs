/// <summary>
/// Where a mission stands: open, goal reached (reward not yet collected), or collected.
/// </summary>
public enum Mission2State
{
	available,
	accomplished,
	finished
}
