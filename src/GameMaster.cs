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
}
