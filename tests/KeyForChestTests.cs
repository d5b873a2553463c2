/*
 * Follows one spawned chest key by frame counts. At 18 steps it has risen and the icon's count is
 * still blank. At 46 it sits on the moved HUD key icon at z -100 and the count shows the saved 3.
 * By 54 steps it is inactive.
 */
using UnityEngine;
using Xunit;

public class KeyForChestTests {

	[Fact]
	public void AKeyPopsFliesToTheHudKeyIconAndTellsTheFrontEnd() {
		Engine.Reset();
		RunKit.Start();
		Transform keySymb = UI.Get("keySymb");
		keySymb.position = new Vector3(500, 300, 0);
		SaveObject.Get<Progress>().numKeys = 3;

		FPI.inst.SpawnKey(Vector3.zero);
		KeyForChest key = Object.FindObjectOfType<KeyForChest>();
		Engine.Step(18);
		Assert.InRange(key.transform.position.y, 150, 201);
		Assert.Equal("", keySymb.GetComponentInChildren<tk2dTextMesh>().text);

		Engine.Step(28);
		Assert.Equal(new Vector3(500, 300, -100), key.transform.position);
		Assert.Equal("3", keySymb.GetComponentInChildren<tk2dTextMesh>().text);
		Engine.Step(8);
		Assert.False(key.gameObject.activeSelf);
	}
}
