/// <summary>
/// The player's options. quality is the graphics level; effects ask for a minimum.
/// </summary>
public class Settings {
	public int quality = 3;
}
