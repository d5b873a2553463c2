/*
 * Drives the mission system through real runs and direct calls. Each test seeds the save (chest
 * level, characters, lineup), starts or launches a run and provokes a game event. It then reads a
 * mission's progress, state or activity through MissionMaster2.Get, while Lineup reads the three
 * picker slots.
 */
using UnityEngine;
using Xunit;

// FPM's catalogue as the start builds it, fed by the game's own events.
public class MissionPlayTests {
	/// <summary>
	/// An empty slot gives null through ?. instead of throwing.
	/// </summary>
	static string[] Lineup() {
		string[] ids = new string[3];
		for (int i = 0; i < 3; i++) ids[i] = MissionPicker2.GetSlot(i).mission?.id;
		return ids;
	}

	[Fact]
	public void TheRunsDistanceKillsAndDoorsReachTheMissionsProgressOpensAndDoorStepFiveOpensTheTutorials() {
		Engine.Reset();
		Progress prog = SaveObject.Get<Progress>();
		// This is set before RunKit.Start, so the catalogue and lineup are built at chest level 2.
		prog.chestLevel = 2;
		RunKit.Start();
		Assert.NotNull(MissionMaster2.Get("achiev_19_title"));
		Assert.NotNull(MissionMaster2.Get("specialGummies4"));
		Assert.Equal(new[] { "basicGummies0", "crashDoorSpecial0", "distanceUnhurt0" }, Lineup());

		// A rocket slam onto a gummy counts for the rocket-slam mission.
		RunKit.Launch();
		MainChar hero = MainChar.instance;
		// A tap while falling from more than 300 above the floor starts the stomp that the next
		// assert requires.
		Assert.True(RunKit.StepUntil(() => hero.vY < 0 && hero.y > hero.floorY + 300));
		hero.OnTap();
		Assert.True(hero.stomping);
		Assert.True(RunKit.LandOn().GetComponent<BasicEnemy>().isDead);
		Assert.Equal(1f, MissionMaster2.Get("basicGummies0").progress);

		// Through the first door to the run's end: the distance in metres, the cake eaten, the step.
		Assert.True(RunKit.StepUntil(() => { RunKit.player.Look(); return hero.finished2; }, 20000));
		// Distance is kept in hundredths of a metre: 15000 gives 150 m. The comparison is to zero
		// decimals.
		Assert.Equal(GameHelper.instance.distance * 0.01f, MissionMaster2.Get("distanceUnhurt0").progress, 0);
		Assert.InRange(MissionMaster2.Get("achiev_14_title").progress, 0.1f, 0.9f);
		Assert.Equal(GameHelper.instance.currentStep, prog.lastStep);

		// Door step 5 reached: the tutorials come first as slots free.
		prog.lastStep = 5;
		Mission2 slam = MissionMaster2.Get("basicGummies0");
		// The mission is marked achieved before it is collected, which frees its slot.
		slam.Achieved();
		MissionPicker2.CollectMission(slam);
		MissionPicker2.FillMissionLineup();
		Assert.Equal("initialMission1", Lineup()[0]);
		Assert.Equal(1f, MissionMaster2.Get("achiev_15_title").progress);
		Assert.DoesNotContain(Engine.logs, l => l.StartsWith("Error"));
	}

	[Fact]
	public void PolloCountsTheGroundGummiesHeKillsInAFlightAndLosesThemWhenHeTouchesTheGround() {
		Engine.Reset();
		Progress prog = SaveObject.Get<Progress>();
		prog.chestLevel = 3;
		prog.characters.Add("pollo");
		// Character index 1, with pollo added to the owned characters, makes the hero Pollo, as
		// isPollo checks.
		SaveObject.Get<ConfigureStats>().currentChar = 1;
		SaveObject.Get<MissionSave>().lineup.AddRange(new[] { "elPollo1", "airMaster1" });
		RunKit.Start();
		MainChar hero = MainChar.instance;
		Assert.True(hero.isPollo);
		Mission2 pollo = MissionMaster2.Get("elPollo1");
		Assert.False(pollo.active);
		Mission2 air = MissionMaster2.Get("airMaster1");
		Assert.False(air.active);

		// The launch starts the air clock; his tap flies: the flight's kill counts when it ends.
		RunKit.Launch();
		Assert.True(air.active && air.progress > 0);
		Assert.True(RunKit.StepUntil(() => hero.vY < 0 && hero.y > hero.floorY + 300));
		hero.OnTap();
		Assert.False(hero.stomping);
		Assert.True(hero.vY > 0);
		Assert.True(pollo.active);
		Assert.True(RunKit.LandOn().GetComponent<BasicEnemy>().isDead);
		// The kill is not counted while the flight lasts. It lands as 1 within 90 steps, when the
		// mission goes inactive.
		Assert.Equal(0f, pollo.progress);
		Assert.True(RunKit.StepUntil(() => !pollo.active, 90));
		Assert.Equal(1f, pollo.progress);

		// A flight that touches the ground loses its kills.
		hero.receiveStompBoost(1);
		Assert.True(RunKit.StepUntil(() => hero.vY < 0 && hero.y > hero.floorY + 300));
		hero.OnTap();
		Assert.True(RunKit.LandOn().GetComponent<BasicEnemy>().isDead);
		hero.vY = -60;
		Engine.Step(90);
		Assert.Equal(1f, pollo.progress);
	}

	[Fact]
	public void FPMsOwnRulesRunEndsAfterTheThirdTheRiftsGoalLowSpeedImpactsAndPricklyPairSuccess() {
		Engine.Reset();
		SaveObject.Get<Progress>().chestLevel = 3;
		SaveObject.Get<MissionSave>().lineup.AddRange(new[] { "playWithNose1", "distanceUnhurt4", "sweetImpact4" });
		RunKit.Launched();

		// Play with nose counts run ends from the fourth on.
		Mission2 nose = MissionMaster2.Get("playWithNose1");
		// The first three calls count nothing. The fourth alone accomplishes the mission.
		for (int i = 0; i < 3; i++) MissionMaster2.Call("endRun");
		Assert.Equal(0f, nose.progress);
		MissionMaster2.Call("endRun");
		Assert.Equal(Mission2State.accomplished, nose.state);

		// Entering a rift sets the distance goal to the metres run past 120 m.
		GameHelper.instance.distance = 15000;
		GameHelper.instance.GotoRift(1);
		Assert.Equal(30f, MissionMaster2.Get("distanceUnhurt4").goal);

		// A cotton candy impact counts only under speed 50.5.
		Mission2 sweet = MissionMaster2.Get("sweetImpact4");
		// Speed 60 is above the 50.5 limit and the impact is ignored. Speed 40 is below it, and
		// the mission is accomplished at once.
		GameHelper.instance.generalSpeed = 60;
		MissionMaster2.Call("inCotonCandy");
		Assert.Equal(0f, sweet.progress);
		GameHelper.instance.generalSpeed = 40;
		MissionMaster2.Call("inCotonCandy");
		Assert.Equal(Mission2State.accomplished, sweet.state);
	}

	[Fact]
	public void ASpecialStartsTheSpecialMissionsAndThreeCopsPassedInACactusRideCountOnlyWhenTheRideSucceeds() {
		Engine.Reset();
		SaveObject.Get<Progress>().chestLevel = 3;
		SaveObject.Get<MissionSave>().lineup.AddRange(new[] { "pricklyPair4_1", "crashDoorSpecial0" });
		MainChar hero = RunKit.Launched();
		Mission2 prickly = MissionMaster2.Get("pricklyPair4_1");
		// Putting the hero in the cactus stomp state activates the special missions at once.
		// Prickly turns active later, within 600 steps.
		hero.SetState(new MainCharStateInfiniteStomp());
		Assert.True(MissionMaster2.Get("crashDoorSpecial0").active);
		Assert.True(RunKit.StepUntil(() => prickly.active, 600));
		for (int i = 0; i < 3; i++) {
			// Each cop starts 100 ahead of and 3000 above the hero, rides the level and is flagged
			// as police and flying. The loop waits until it is behind him.
			BasicEnemy cop = Puppet.instantiate("enemies/01_base/police", hero.transform.position + new Vector3(100, 3000, 0)).GetComponent<BasicEnemy>();
			cop.transform.parent = GameHelper.instance.levelContainer;
			cop.isPolice = true;
			cop.isFlying = true;
			Assert.True(RunKit.StepUntil(() => cop.x < hero.x, 100));
		}
		Engine.Step();
		Assert.Equal(3f, prickly.progress);
		// Three cops bring progress to 3, but the mission stays available until the ride succeeds.
		Assert.Equal(Mission2State.available, prickly.state);
		hero.currentState.Success();
		Assert.Equal(Mission2State.accomplished, prickly.state);
	}

	[Fact]
	public void BuyingTheLastLevelOfTheShopBuffsOut() {
		Engine.Reset();
		Progress prog = RunKit.AtTheShopsTop();
		// With all opponents at 5 and bounciness at 9, this bounciness purchase is the shop's last
		// level.
		prog.opponent2 = prog.opponent3 = prog.opponent4 = prog.opponent5 = 5;
		prog.bounciness = 9;
		ShopTests.InShop();
		prog.golds = 50000;
		ShopTests.Tap("bounciness");
		ShopTests.Tap("buyButton");
		Assert.Equal(Mission2State.accomplished, MissionMaster2.Get("achiev_12_title").state);
		Assert.True(prog.buffedOut && prog.previouslyBuffedOut);
		Assert.Equal(0, prog.overclockLevel);
	}

	[Fact]
	public void ASlamsBlastKillsCountForTheFreeFallSlamMission() {
		Engine.Reset();
		SaveObject.Get<Progress>().chestLevel = 3;
		SaveObject.Get<MissionSave>().lineup.Add("burritoBison1");
		MainChar hero = RunKit.Launched();
		Assert.True(RunKit.StepUntil(() => hero.vY < 0 && hero.y > hero.floorY + 300));
		hero.OnTap();
		// A gummy below the one he lands on: out of his reach, in the slam's blast.
		BasicEnemy blasted = Puppet.instantiate("enemies/01_base/basic1", hero.transform.position - new Vector3(0, 110, 0)).GetComponent<BasicEnemy>();
		Assert.True(RunKit.LandOn().GetComponent<BasicEnemy>().isDead);
		Assert.True(blasted.isDead);
		Assert.Equal(2f, MissionMaster2.Get("burritoBison1").progress);
	}

	[Fact]
	public void ThePineapplesHookOnABombCarrierTouchesASpecialAndKillsTheCarrier() {
		Engine.Reset();
		Progress prog = SaveObject.Get<Progress>();
		prog.chestLevel = 3;
		prog.characters.Add("pineapple");
		SaveObject.Get<ConfigureStats>().currentChar = 1;
		SaveObject.Get<MissionSave>().lineup.Add("PineAppleSpank1");
		MainChar hero = RunKit.Launched();
		Assert.True(hero.isPineapple);
		// Above him: the hook pulls him up to it, and he lands on it within the hook.
		BasicEnemy bomb = Puppet.instantiate("enemies/01_base/explosiveWalker", hero.transform.position + new Vector3(600, 300, 0)).GetComponent<BasicEnemy>();
		bomb.transform.parent = GameHelper.instance.levelContainer;
		hero.OnTap();
		Assert.True(RunKit.StepUntil(() => bomb.isDead, 300));
		Assert.Equal(1f, MissionMaster2.Get("PineAppleSpank1").progress);
		Assert.Equal(1f, MissionMaster2.Get("achiev_04_title").progress);
		Assert.True(hero.inNormalState);
	}

	/// <summary>A cotton explosion at the hero; with its (blank) animation gone it lasts until it drifts behind.</summary>
	static void CottonExplosion(MainChar hero) {
		Explosion cotton = Puppet.instantiate("MainCharEffects/ExplosionBig", hero.transform.position).GetComponent<Explosion>();
		Object.DestroyImmediate(cotton.anim);
		cotton.isCottonExplosion = true;
		cotton.isStompExplosion = false;
		// init2 runs after the flags are set, so it starts the blast as a cotton one and not as a
		// stomp.
		cotton.init2();
	}

	[Fact]
	public void ACottonExplosionWrapsTheHeroInCottonCandyItsKillsAreSweetAndADoorCrashedMeanwhileCounts() {
		Engine.Reset();
		SaveObject.Get<Progress>().chestLevel = 3;
		SaveObject.Get<MissionSave>().lineup.AddRange(new[] { "sweetImpact0", "sweetImpact2", "crashDoorCotonCandy" });
		MainChar hero = RunKit.Launched();
		// A gummy 50 ahead lies inside the blast.
		BasicEnemy gummy = Puppet.instantiate("enemies/01_base/basic1", hero.transform.position + new Vector3(50, 0, 0)).GetComponent<BasicEnemy>();
		CottonExplosion(hero);
		Assert.True(gummy.isDead && hero.inCottonCandy);
		Assert.Equal(Mission2State.accomplished, MissionMaster2.Get("achiev_06_title").state);
		Assert.Equal(Mission2State.accomplished, MissionMaster2.Get("sweetImpact0").state);
		Assert.Equal(1f, MissionMaster2.Get("sweetImpact2").progress);
		Assert.True(RunKit.StepUntil(() => !hero.inCottonCandy, 300));

		// A door crashed while in cotton candy.
		Door door = null;
		// Steps until a door is closer ahead than one frame's scroll at generalSpeed, so the hero
		// reaches it almost at once.
		Assert.True(RunKit.StepUntil(() => { RunKit.player.Look(); door = Object.FindObjectOfType<Door>(); return door != null && door.transform.position.x - hero.x < GameHelper.instance.generalSpeed; }, 20000));
		Assert.Equal(0f, MissionMaster2.Get("crashDoorCotonCandy").progress);
		// A fresh cotton explosion wraps the hero just before the crash, and the mission counts
		// that crash.
		CottonExplosion(hero);
		Engine.Step();
		Assert.Equal(Mission2State.accomplished, MissionMaster2.Get("crashDoorCotonCandy").state);
	}

	[Fact]
	public void TheCactusRidesCashCountsCaughtAndResetsTheRideStreakMissed() {
		Engine.Reset();
		SaveObject.Get<Progress>().chestLevel = 3;
		SaveObject.Get<MissionSave>().lineup.AddRange(new[] { "pricklyPair0", "pricklyPair4" });
		MainChar hero = RunKit.Launched();
		RunKit.LandOn("enemies/HotPepper");
		Assert.IsType<MainCharStateInfiniteStomp>(hero.currentState);
		Mission2 cash = MissionMaster2.Get("pricklyPair0");
		Mission2 streak = MissionMaster2.Get("pricklyPair4");
		// Cash placed on the hero is caught within two steps, but the cash mission is accomplished
		// only by Success.
		Puppet.instantiate("enemies/PricklyCash", hero.transform.position).transform.parent = GameHelper.instance.levelContainer;
		Engine.Step(2);
		Assert.Equal(Mission2State.available, cash.state);
		hero.currentState.Success();
		Assert.Equal(Mission2State.accomplished, cash.state);
		Assert.Equal(1f, streak.progress);

		// Cash left behind, out of his reach.
		Puppet.instantiate("enemies/PricklyCash", new Vector3(-1990, hero.y + 2000, 0)).transform.parent = GameHelper.instance.levelContainer;
		Engine.Step(2);
		Assert.Equal(0f, streak.progress);
	}

	[Fact]
	public void ABonusBarrelShootsTheHeroOnAndStartsTheBarrelShotMissions() {
		Engine.Reset();
		SaveObject.Get<Progress>().chestLevel = 3;
		SaveObject.Get<MissionSave>().lineup.Add("jelEBoom3");
		MainChar hero = RunKit.Launched();
		Mission2 shot = MissionMaster2.Get("jelEBoom3");
		Assert.False(shot.active);
		float speed = GameHelper.instance.generalSpeed;
		// A bonus barrel on the hero shoots him on for more than 30 extra speed and activates the
		// barrel-shot mission within two steps.
		Puppet.instantiate("enemies/BarrelForBonus", hero.transform.position).transform.parent = GameHelper.instance.levelContainer;
		Engine.Step(2);
		Assert.True(shot.active);
		Assert.True(GameHelper.instance.generalSpeed > speed + 30);
	}
}
