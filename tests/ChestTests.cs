/*
 * Checks the door's chest pickup and the chest's coins. The pickup's two touch messages give one
 * special event and remove the object. The coins stay hidden at first, then scatter around their
 * target, and are destroyed after GoToPoint.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ChestTests {

	[Fact]
	public void ChestPieceInADoorCountsOnceAndRemovesItself() {
		Engine.Reset();
		var piece = new GameObject("DoorChestPiece");
		piece.AddComponent<ChestInDoor>();

		// The door carving touches the pickup, by the messages CakePartManager sends.
		piece.SendMessage("TouchedByChar");
		piece.SendMessage("Touched");
		Engine.Step();

		// Both messages arrived, yet the event is recorded only once.
		Assert.Equal(1, GameMaster.playerStats.specialEvents.Count(e => e == SpecialEvent.WonChestPieceFromDoors));
		// Unity's overloaded == reports a destroyed object as null.
		Assert.True(piece == null);
	}

	[Fact]
	public void ChestCoinsScatterAfterTheirDelayThenGatherOnGoToPoint() {
		Engine.Reset();
		var chest = new GameObject("chest").transform;
		chest.position = new Vector3(500, 300, 0);
		var coins = new CurrencyForChest[6];
		for (int i = 0; i < coins.Length; i++) {
			var coin = new GameObject("coin");
			coin.AddComponent<tk2dSprite>();
			coins[i] = coin.AddComponent<CurrencyForChest>();
			coins[i].target = chest;
			coins[i].init2(10);
		}

		Engine.Step(5);
		// init2(10) holds them back, so none is shown after 5 frames.
		Assert.All(coins, c => Assert.False(c.rend.enabled));

		// Shown after 10 ticks, then a 1 s tween to a random point up to 174 around the chest.
		Engine.Step(70);
		Assert.All(coins, c => {
			Assert.True(c.rend.enabled);
			Assert.InRange((c.transform.position - chest.position).magnitude, 0, 174.01f);
		});
		// More than one distinct position shows the coins do not all share the same point.
		Assert.True(coins.Select(c => c.transform.position).Distinct().Count() > 1);

		Master.caller.Call("GoToPoint");
		Engine.Step(12);
		Assert.All(coins, c => Assert.True(c == null));
		Master.caller.Call("GoToPoint");
		// The second GoToPoint comes after every coin is gone and must raise no exception.
		Assert.Empty(Engine.exceptions);
	}
}
