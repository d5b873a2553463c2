using UnityEngine;
using Xunit;

public class DoorTests {
	// The first door of Level1 is at 15000: it is spawned as far ahead as it is still to run.
	static Door DoorAhead(float ahead) {
		RunKit.Launched();
		GameHelper.instance.distance = 15000 - ahead;
		Engine.Step(2);
		return Object.FindObjectOfType<Door>();
	}

	[Fact]
	public void AStrongHeroBreaksInCarvesTheCakeAndIsPaidForTheDoorAndItsPickupsAreTaken() {
		Engine.Reset();
		Door door = DoorAhead(1500);
		MainChar hero = MainChar.instance;
		Assert.Equal(Level1.doorForce[0], door.forceToHave);
		Transform cash = door.GetComponentInChildren<CashInDoor>().transform;
		hero.y = cash.position.y;
		hero.vY = 0;
		hero.stopVerticalFor(1000);
		GameHelper.instance.generalSpeed = 60;

		// A blast reaching the bomb and the chest piece sets them off.
		Transform bomb = door.GetComponentInChildren<BombForCakesplosion>().transform;
		Transform chest = door.GetComponentInChildren<ChestInDoor>().transform;
		CakePartManager.currentManager.VerifyDistanceSections(bomb.position, 160);
		CakePartManager.currentManager.VerifyDistanceSections(chest.position, 160);
		Assert.False(bomb.gameObject.activeSelf);
		Engine.Step();
		Assert.True(chest == null);
		Assert.Contains(SpecialEvent.WonChestPieceFromDoors, GameMaster.playerStats.specialEvents);

		Assert.True(RunKit.StepUntil(() => hero.inDoorMode, 100));
		Assert.True(RunKit.StepUntil(() => !hero.inDoorMode, 300));
		Assert.Equal("Environment2(Clone)", GameHelper.instance.environment.name);
		Assert.True(cash == null);
		Assert.True(CakePartManager.currentManager.percentEaten > 0);
		Assert.Equal(1, LevelEventMonitor.numDoors);
		Assert.Equal(1, SaveObject.Get<Progress>().numDoors);
		Assert.Equal(1, GameHelper.instance.currentStep);
		Assert.True(hero.stompPoints >= 1);
		// The door's money and the cash bag's coins fly to the hero.
		Engine.Step(60);
		Assert.True(GameMaster.playerStats.killMoney >= Level1.doorMoney[0] + 250);
		Assert.DoesNotContain(Engine.logs, l => l.StartsWith("Error"));
	}

	[Fact]
	public void ADoorBackFromItsPoolHoldsTheCameraForAHeroWhoCannotBreakIt() {
		Engine.Reset();
		Door door = DoorAhead(1500);
		MainChar hero = MainChar.instance;
		GameHelper.instance.generalSpeed = 60;
		Assert.True(RunKit.StepUntil(() => !door.gameObject.activeSelf, 600));

		// The same door comes again, as the later steps' door does, too strong for the hero.
		GameObject again = Puppet.instantiate("Doors/Door1", hero.transform.position + new Vector3(1500, 0, 0));
		again.transform.parent = GameHelper.instance.levelContainer;
		Assert.Same(door.gameObject, again);
		door.forceToHave = 1000;
		GameHelper.instance.generalSpeed = 20;
		Assert.True(RunKit.StepUntil(() => Cameraman.inst.maxX == door.transform.position.x - 200, 100));
	}

	[Fact]
	public void ACakeCellLoadedAgainCostsEachOfItsBlocksOnce() {
		Engine.Reset();
		Door door = DoorAhead(1500);
		MainChar hero = MainChar.instance;
		CakePartManager cake = CakePartManager.currentManager;
		Assert.True(RunKit.StepUntil(() => door.transform.position.x - hero.x < 600, 300));
		GameHelper.instance.generalSpeed = 0;
		// A cell of the cake's top row, in the camera's view: visited by a blast before the hero comes
		// in, it unloads once no longer visited, and loads again at the next visit.
		Vector2 at = cake.transform.position + new Vector3(50, 960, 0);
		cake.VerifyDistanceSections(at, 10);
		PartSection cell = null;
		foreach (PartSection s in cake.allParts) if (s.loaded) cell = s;
		Engine.Step(5);
		Assert.False(cell.loaded);
		cake.VerifyDistanceSections(at, 10);
		Assert.True(cell.loaded);

		// The hero carving it loses speedRemovedPerBlock for each block broken.
		hero.inDoorMode = true;
		hero.generalSpeed = 1000;
		cake.touchChar = true;
		int blocks = Blocks(cake);
		cake.VerifyDistanceSections(at, 100);
		int broken = blocks - Blocks(cake);
		Assert.True(broken > 0);
		Assert.Equal(1000 - broken * Mathf.Max(0.05f, cake.speedRemovedPerBlock), hero.generalSpeed, 2);
	}

	/// <summary>The blocks left in the door: each cell's share of its 56 blocks.</summary>
	static int Blocks(CakePartManager cake) {
		float n = 0;
		foreach (PartSection cell in cake.allParts) n += cell.percent * 56;
		return Mathf.RoundToInt(n);
	}

	[Fact]
	public void AnOverclockedBouncyHeroWhoStopsInsideTheDoorStillEndsTheRun() {
		Engine.Reset();
		SaveObject.Get<Progress>().bounciness = 110;
		DoorAhead(1500);
		MainChar hero = MainChar.instance;
		hero.y = hero.floorY + 200;
		GameHelper.instance.generalSpeed = 60;
		Assert.True(RunKit.StepUntil(() => hero.inDoorMode, 100));
		GameHelper.instance.generalSpeed = 0;
		Assert.True(RunKit.StepUntil(() => hero.finished2, 600));
		Assert.True(hero.y < hero.floorY + 1000);
	}

	[Fact]
	public void AWeakHeroSlamsIntoTheDoorAndIsStuck() {
		Engine.Reset();
		DoorAhead(500);
		MainChar hero = MainChar.instance;
		GameHelper.instance.generalSpeed = 20;
		Assert.True(RunKit.StepUntil(() => hero.stuck, 300));
		Assert.False(hero.inDoorMode);
		Assert.Equal(0, GameHelper.instance.generalSpeed);
		Assert.Equal(0, LevelEventMonitor.numDoors);
		Assert.True(RunKit.StepUntil(() => hero.finished2, 100));
		Assert.DoesNotContain(Engine.logs, l => l.StartsWith("Error"));
	}
}
