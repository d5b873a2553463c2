using UnityEngine;

/// <summary>
/// Run-wide statics: the gameplay event hub, this run's stats, the settings, and a puppet kept
/// across plays.
/// </summary>
public class GameMaster {
	public static Caller caller = new Caller();
	public static PlayerStats playerStats = new PlayerStats();
	public static Settings settings = new Settings();
	public static bool ingame;

	static Puppet _allPlaysPuppet;
	public static Puppet allPlaysPuppet {
		get {
			if (_allPlaysPuppet == null) {
				GameObject g = new GameObject("allPlaysPuppet");
				Object.DontDestroyOnLoad(g);
				_allPlaysPuppet = g.AddComponent<Puppet>();
			}
			return _allPlaysPuppet;
		}
	}

	/// <summary>
	/// What the next gameplay session is played with (level, character, opponent).
	/// </summary>
	public static SessionStats sessionStats = new SessionStats();

	/// <summary>
	/// Starts a gameplay session as the gameplay scene loads (Cameraman.Awake): a new run's stats,
	/// then the run itself.
	/// </summary>
	public static void SessionInitialize() {
		playerStats = new PlayerStats();
		GameHelper.NewSession();
		// A new player's ring shows the drag hint until the first launch (GameHelper.TutoSetup hides it).
		if (SaveObject.Get<Progress>().firstLaunch) UI.GetPage("SlidePointer").Show();
	}

	/// <summary>
	/// Plays again: the session ends and the gameplay scene is loaded anew.
	/// </summary>
	public static void Restart() {
		GameHelper.EndSession();
		GameStart.inst.LoadGameplay();
	}
}
