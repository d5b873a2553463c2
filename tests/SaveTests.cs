/*
 * Round-trips the save: values written to Progress, Times, KongStats and progressCloud, then Save,
 * must come back after Engine.Reset with the persistent data path. A save string loaded over the
 * live save must replace it and raise SaveUpdated.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class SaveTests {

	[Fact]
	public void WhatIsSavedIsThereAfterARestart() {
		Engine.Reset();
		var prog = SaveObject.Get<Progress>();
		// The gold total exceeds the int range, so it must survive as a 64-bit value.
		prog.golds += 1234567890123L;
		prog.bounciness = 4;
		prog.isLuckUnlocked = true;
		prog.listOfCaughtSpecials.Add(7);
		prog.doors.Add(new long[][] { new long[] { -1, 5 } });
		prog.discounts["chiliBomb"] = new List<float> { 0.25f };
		SaveObject.Get<Times>().doubleMoneyTimeLeft = 90f;
		SaveObject.Get<KongStats>().nP = 2;
		SaveObject.progressCloud = 42;
		SaveObject.Save();
		prog.bounciness = 5; // not saved: the restart starts from the last save

		Engine.Reset(Application.persistentDataPath);

		prog = SaveObject.Get<Progress>();
		Assert.Equal(1234567890123L, (long)prog.golds);
		Assert.Equal(4, (int)prog.bounciness);
		Assert.True(prog.isLuckUnlocked);
		Assert.Equal(new List<int> { 7 }, prog.listOfCaughtSpecials);
		Assert.Equal(5, prog.doors[0][0][1]);
		Assert.Equal(0.25f, prog.discounts["chiliBomb"][0]);
		Assert.Equal(90f, SaveObject.Get<Times>().doubleMoneyTimeLeft);
		Assert.Equal(2, SaveObject.Get<KongStats>().nP);
		Assert.Equal(42, SaveObject.progressCloud);
	}

	[Fact]
	public void ALoadedSaveReplacesTheLiveOneAndTellsItsListeners() {
		Engine.Reset();
		SaveObject.Get<Progress>().ngp = 3;
		var saveString = SaveObject.GetSaveString();
		SaveObject.Get<Progress>().ngp = 0;
		Progress seen = null;
		// The listener reads the save when SaveUpdated fires, so it sees the loaded ngp 3, not 0.
		Master.caller.Listen("SaveUpdated", () => seen = SaveObject.Get<Progress>());

		SaveObject.LoadSaveString(saveString);

		Assert.Equal(3, seen.ngp);
		Engine.Reset(Application.persistentDataPath);
		// The loaded value also outlives a restart.
		Assert.Equal(3, SaveObject.Get<Progress>().ngp);
	}
}
