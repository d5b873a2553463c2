/// <summary>
/// The UI's input gate: while canControl is false, a tap on a button does nothing.
/// </summary>
public static class UIControl
{
	public static bool canControl = true;
}
