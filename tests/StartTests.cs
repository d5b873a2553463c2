/*
 * Starts a fresh game and checks that the missions, the first mission slot and the announcer
 * opponent are ready before launch, then plays to the shop, restarts on the persistent data path
 * and checks that the progress carried over.
 */
using UnityEngine;
using Xunit;

public class StartTests {
	[Fact]
	public void AFirstStartBuildsTheMissionsAndShowsTheOpponentAndTheNextStartFindsTheSave() {
		Engine.Reset();
		RunKit.Start();
		Assert.NotNull(MissionMaster2.Get("achiev_01_title"));
		Assert.NotNull(MissionPicker2.GetSlot(0).mission);
		Assert.Equal("AnnouncerGummyIdle(Clone)", BasicRingOpponent.inst.name);
		Assert.False(MainChar.instance.launched);

		Assert.True(RunKit.PlayUntilShop());
		Progress prog = SaveObject.Get<Progress>();
		long gold = prog.golds;
		float best = prog.bestDistance;
		Assert.True(gold > 0 && best > 0);

		// The second start goes through the persistent data path, so the gold, best distance and
		// opponent checked below must come from the first run's save.
		Engine.Reset(Application.persistentDataPath);
		RunKit.Start();
		prog = SaveObject.Get<Progress>();
		Assert.Equal(gold, (long)prog.golds);
		Assert.Equal(best, prog.bestDistance);
		Assert.False(prog.firstLaunch);
		Assert.Equal(CharacterStats.opponents[prog.curOpponent] + "(Clone)", BasicRingOpponent.inst.name);
		Assert.DoesNotContain(Engine.logs, l => l.StartsWith("Error"));
	}
}
