/// <summary>
/// The game's play state. Each state has its own static puppet (PuppetMaster.GetStaticPuppet);
/// while the state is Paused only the Paused and gameIndependant puppets tick. undefined means
/// "no state given" and schedules on the Gameplay puppet.
/// </summary>
public enum GameState {
	undefined,
	gameIndependant,
	Paused,
	Gameplay,
	intro,
	launching,
	ingame
}
