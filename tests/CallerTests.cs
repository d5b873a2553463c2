/*
 * Exercises Master.caller's named events. Call reaches every Listen handler with its argument,
 * CancelListen matches handlers by delegate equality, and Echo polls the ListenEcho answerers.
 */
using System;
using Xunit;

public class CallerTests {

	/// <summary>
	/// Counts handler calls: the void event adds 1 and the float event adds its truncated argument.
	/// </summary>
	int heard;
	void Heard() { heard++; }
	bool Yes() { return true; }
	bool No() { return false; }

	[Fact]
	public void HandlersAreCancelledByAFreshDelegateAndEchoAsksEveryone() {
		UnityEngine.Engine.Reset();
		var caller = Master.caller;
		// As PinataCard does: listen and cancel with a new delegate of the same method each time.
		caller.Listen("rewardReceived", new Action(Heard));
		caller.Listen<float>("UpdatePinataTime", t => heard += (int)t);
		caller.Call("rewardReceived");
		caller.Call("UpdatePinataTime", 10f);
		caller.CancelListen("rewardReceived", new Action(Heard));
		caller.Call("rewardReceived");
		// The first call adds 1 and the float call adds 10. The call after cancelling adds
		// nothing, because a new Action over the same method and instance compares equal to the
		// registered one.
		Assert.Equal(11, heard);

		int asked = 0;
		caller.ListenEcho("pinataCard?", () => { asked++; return false; });
		caller.ListenEcho("pinataCard?", new Func<bool>(Yes));
		caller.ListenEcho("pinataCard?", new Func<bool>(No));
		// The result is true because Yes answers true, and asked being 1 shows the first answerer
		// was asked only once.
		Assert.True(caller.Echo("pinataCard?"));
		Assert.Equal(1, asked);
		caller.CancelListenEcho("pinataCard?", new Func<bool>(Yes));
		Assert.False(caller.Echo("pinataCard?"));

		caller.ListenEcho<UnityEngine.Vector2>("checkBoughtAdvancement", () => new UnityEngine.Vector2(1, 5));
		caller.ListenEcho<UnityEngine.Vector2>("checkBoughtAdvancement", () => new UnityEngine.Vector2(2, 5));
		// The generic Echo returns one answer per answerer, and an empty array when nobody
		// listens.
		Assert.Equal(2, caller.Echo<UnityEngine.Vector2>("checkBoughtAdvancement").Length);
		Assert.Empty(caller.Echo<UnityEngine.Vector2>("nobodyListens"));
	}
}
