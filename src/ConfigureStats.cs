using UnityEngine;

/// <summary>
/// Saved choices: the index of the selected launchador in Progress.characters.
/// </summary>
public class ConfigureStats : MonoBehaviour {
	public int currentChar;
}
