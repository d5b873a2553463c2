/// <summary>
/// App-wide statics: the menu/shop event hub and the build and event switches.
/// </summary>
public class Master {
	public static Caller caller = new Caller();
	public static bool isContentUpdate = false;
	public static bool isHolidayEvent2016 = false;
}
