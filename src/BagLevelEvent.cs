using UnityEngine;

/// <summary>
/// The bag at the level's end. Placed, it is the end the camera goes to when the last boss is
/// beaten (GameHelper.bag). Reached outside a rift, it is the story's end: reachedBag, the
/// "reachStoryEnd" mission call, and the portal opens. It is not saved as caught, so it comes
/// back every run.
/// </summary>
public class BagLevelEvent : LevelEventItem {

	void OnInstantiate() {
		GameHelper.instance.bag = transform;
	}

	protected override void Touched() {
		if (GameHelper.instance.riftLevel > 0) {
			return;
		}
		SaveObject.Get<Progress>().reachedBag = true;
		MissionMaster2.Call("reachStoryEnd");
		SaveObject.Get<Progress>().portalOpen = true;
		GameHelper.instance.OpenPortal();
	}

}
