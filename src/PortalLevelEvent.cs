using UnityEngine;

/// <summary>
/// The portal past the bag: the hero entering it ("startRift") goes to the save's rift level, which
/// the debrief moves on after a new rift and at the game's end; rift 1 the first time. It is not
/// saved as caught, so it comes back every run.
/// </summary>
public class PortalLevelEvent : LevelEventItem {

	protected override void Touched() {
		MissionMaster2.Call("startRift");
		GameHelper.instance.GotoRift(Mathf.Max(1, (int)SaveObject.Get<Progress>().rift));
	}

}
