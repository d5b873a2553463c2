using UnityEngine;

/// <summary>
/// The portal past the bag: the hero entering it goes to the save's rift level, rift 1 the first
/// time ("startRift"). It is not saved as caught, so it comes back every run.
/// </summary>
public class PortalLevelEvent : LevelEventItem {

	protected override void Touched() {
		MissionMaster2.Call("startRift");
		GameHelper.instance.GotoRift(Mathf.Max(1, (int)SaveObject.Get<Progress>().rift));
	}

}
