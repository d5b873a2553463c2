/*
 * Checks the Puppet scheduler: WaitToDo calls due after a frame count, optionally named and
 * phased; SetUpdate per-frame calls with a name, phase and priority; PuppetMaster's static puppets
 * per GameState; time scale, pause and pooling. Each test starts with Engine.Reset, drives frames
 * with Engine.Step and checks what ran.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class PuppetTests {

	[Fact]
	public void WaitsRunOnTheirFrameInPhaseAndPriorityOrderAndANameReplacesItsWait() {
		Engine.Reset();
		var pup = new GameObject("hero").AddComponent<Puppet>();
		var log = new List<string>();
		pup.WaitToDo(() => log.Add("late"), 1, null, UpdatePhase.LATE);
		pup.WaitToDo(() => log.Add("two"), 2);
		pup.WaitToDo(() => log.Add("replaced"), 1, "named");
		// The same name replaces the delay-1 wait, so "replaced" never runs.
		pup.WaitToDo(() => log.Add("named"), 2, "named");
		pup.SetUpdate(() => log.Add("low"), "low", UpdatePhase.simulation, -5);
		pup.SetUpdate(() => log.Add("high"), "high", UpdatePhase.simulation, 5);
		pup.WaitToDo(() => log.Add("before"), 0, null, UpdatePhase.BEFORE);

		Engine.Step();
		// Frame 1 runs the delay-0 BEFORE wait, then the updates by priority (5 before -5), then
		// the delay-1 LATE wait.
		Assert.Equal(new[] { "before", "high", "low", "late" }, log);
		log.Clear();
		pup.SetUpdate(null, "low");
		Engine.Step();
		// With "low" removed by its null action, frame 2 runs "high", then the delay-2 waits in
		// the order added.
		Assert.Equal(new[] { "high", "two", "named" }, log);
	}

	[Fact]
	public void APendingWaitCanBePostponedOrRunAtOnce() {
		Engine.Reset();
		var pup = new GameObject("hero").AddComponent<Puppet>();
		int quit = 0, step = 0;
		pup.WaitToDo(() => quit++, 3, "quitSpecial");
		Engine.Step();
		// Adding 2 moves the call from frame 3 to frame 5.
		pup.GetWaitToDo("quitSpecial").time += 2;
		Engine.Step(3);
		Assert.Equal(0, quit);
		Engine.Step();
		Assert.Equal(1, quit);
		Assert.Null(pup.GetWaitToDo("quitSpecial"));

		PuppetMaster.WaitToDo(() => step++, 30, "stepDebrief");
		// With no GameState, the static wait sits on the Gameplay puppet.
		PuppetMaster.GetStaticPuppet(GameState.Gameplay).GetWaitToDo("stepDebrief").ExecuteNow();
		Assert.Equal(1, step);
		PuppetMaster.WaitToDo(() => step++, 30, "stepDebrief");
		PuppetMaster.CancelWaitToDo("stepDebrief", GameState.Gameplay);
		Engine.Step(40);
		Assert.Equal(1, step);
	}

	[Fact]
	public void WhilePausedOnlyThePausedAndGameIndependantPuppetsTick() {
		Engine.Reset();
		var log = new List<string>();
		PuppetMaster.WaitToDo(() => log.Add("gameplay"), 1);
		PuppetMaster.WaitToDo(() => log.Add("intro"), 1, null, GameState.intro);
		PuppetMaster.WaitToDo(() => log.Add("paused"), 1, null, GameState.Paused);
		PuppetMaster.WaitToDo(() => log.Add("always"), 1, null, GameState.gameIndependant);
		// The gameplay and intro waits keep their frames while paused and run on the first ingame
		// frame.
		PuppetMaster.gameState = GameState.Paused;
		Engine.Step(3);
		Assert.Equal(new[] { "paused", "always" }, log);
		PuppetMaster.gameState = GameState.ingame;
		Engine.Step();
		Assert.Equal(new[] { "paused", "always", "gameplay", "intro" }, log);
	}

	[Fact]
	public void APausedOrSlowedPuppetCountsItsWaitsLaterExceptRealtimeOnes() {
		Engine.Reset();
		var pup = new GameObject("camera").AddComponent<Puppet>();
		int scaled = 0, realtime = 0;
		pup.time.timeScale = 0.5f;
		pup.WaitToDo(() => scaled = Time.frameCount, 4);
		pup.WaitToDo(() => realtime = Time.frameCount, 4, null, UpdatePhase.Realtime);
		Engine.Step(10);
		Assert.Equal(4, realtime);
		// At scale 0.5 the 4-frame wait fires on frame 8, and the Realtime one fires on frame 4.
		Assert.Equal(8, scaled);

		pup.time.timeScale = 1;
		pup.WaitToDo(() => scaled = Time.frameCount, 2);
		pup.Pause();
		Engine.Step(5);
		pup.Resume();
		Engine.Step(2);
		// Set on frame 10, the 2-frame wait skips the 5 paused frames and fires on frame 17.
		Assert.Equal(17, scaled);
	}

	[Fact]
	public void APooledEntityIsHandedOutAgainAndRestartsItsUpdateOnEachSpawn() {
		Engine.Reset();
		Engine.AddPrefab("MainCharEffects/EnemySplurt", typeof(Puppet), typeof(BasicSimpleEntity));
		var spawned = Puppet.instantiate("MainCharEffects/EnemySplurt", new Vector3(0, 0, 0));
		var entity = spawned.GetComponent<BasicSimpleEntity>();
		entity.vX = 10;
		entity.vY = -2;
		int late = 0;
		entity.pup.WaitToDo(() => late++, 5);
		Engine.Step(3);
		Assert.Equal(new Vector3(30, -6, 0), spawned.transform.position);

		entity.pup.Pool();
		// Pooling twice still leaves the object inactive, and its pending wait never fires.
		entity.pup.Pool();
		Engine.Step(5);
		Assert.False(spawned.activeSelf);
		Assert.Equal(0, late);
		Assert.Same(spawned, Puppet.instantiate("MainCharEffects/EnemySplurt", new Vector3(100, 0, 0)));
		Assert.NotSame(spawned, Puppet.instantiate("MainCharEffects/EnemySplurt"));
		Engine.Step();
		// Reused at (100,0,0) with its velocity (10,-2) kept, one frame gives (110,-2,0).
		Assert.Equal(new Vector3(110, -2, 0), spawned.transform.position);
	}
}
