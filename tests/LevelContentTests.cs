using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelContentTests {
	static List<string> Watch() {
		var seen = new List<string>();
		RunKit.player = new Host.Player(seen.Add);
		return seen;
	}

	[Fact]
	public void TheFirstRunsMeetTheLevelItemsOnceAndTheDebriefShowsTheirPopUpsOneAfterAnother() {
		Engine.Reset();
		RunKit.Start();
		var seen = Watch();
		string[] first = { "unlock cop control title", "unlock strength title", "unlock luck title" };
		System.Func<IEnumerable<string>> firstShown = () => seen.Select(s => s.Replace("Unlock pop-up: ", "")).Where(first.Contains);
		Assert.True(RunKit.PlayUntilShop());
		var caught = SaveObject.Get<Progress>().listOfCaughtSpecials;
		Assert.Equal(new[] { 2, 3, 4, 5 }, caught.Take(4));
		// The first items' pop-ups come one after another in the debrief's order, each once (a run
		// that goes further also shows the next items' and a cactus's).
		Assert.Equal(first, firstShown());
		Assert.True(SaveObject.Get<Progress>().isStrengthUnlocked);

		// The next runs show them no more and go on past them to the next items (the first past the first door at 180 m).
		for (int run = 0; run < 1 || run < 4 && !caught.Contains(6); run++) {
			seen.Clear();
			Assert.True(RunKit.PlayUntilShop());
			Assert.Empty(firstShown());
		}
		Assert.Equal(caught.Distinct().Count(), caught.Count);
		Assert.Contains(6, caught);
	}

	[Fact]
	public void TheLevelsSpecialGummiesComeRunAfterRunAndGiveTheCactusStompAndTheNyanFlight() {
		Engine.Reset();
		RunKit.Start();
		var states = new HashSet<string>();
		var specials = new HashSet<SpecialEnemyType>();
		for (int run = 0; run < 20 && states.Count < 2; run++) {
			int shops = RunKit.player.shopsSeen;
			Assert.True(RunKit.StepUntil(() => {
				RunKit.player.Look();
				var state = MainChar.instance != null ? MainChar.instance.currentState : null;
				if (state is MainCharStateInfiniteStomp || state is MainCharStateNyan) states.Add(state.GetType().Name);
				foreach (var e in BasicEnemy.allEnemies) specials.Add(e.specialEffect);
				return RunKit.player.shopsSeen > shops;
			}, 20000));
		}
		Assert.Equal(new[] { "MainCharStateInfiniteStomp", "MainCharStateNyan" }, states.OrderBy(s => s));
		Assert.Superset(new HashSet<SpecialEnemyType> { SpecialEnemyType.cash, SpecialEnemyType.airCash, SpecialEnemyType.explosive, SpecialEnemyType.airExplosive }, specials);
	}

	[Fact]
	public void TheLevelsBonusBarrelsComeInARunAndTheHeroWhoGetsInBreaksOneIntoItsPieces() {
		Engine.Reset();
		MainChar hero = RunKit.Launched(true);
		BarrelBonus barrel = null;
		Assert.True(RunKit.StepUntil(() => (barrel = Object.FindObjectOfType<BarrelBonus>()) != null));
		// The hero gets in: he is shot on, and the barrel breaks into two plain pieces and a golden one.
		float speed = GameHelper.instance.generalSpeed;
		barrel.transform.position = hero.transform.position;
		Engine.Step();
		Assert.False(barrel.gameObject.activeSelf);
		Assert.True(GameHelper.instance.generalSpeed > speed + 30);
		var pieces = Object.FindObjectsOfType<BonusLeftovers>().Select(p => p.name).OrderBy(n => n);
		Assert.Equal(new[] { "BarrelSingleGoldenPart(Clone)", "BarrelSinglePart(Clone)", "BarrelSinglePart(Clone)" }, pieces);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void OnceTheSalesTimeIsUpTheClockPicksASaleAndTheNextDebriefOffersIt() {
		Engine.Reset();
		RunKit.Start();
		var prog = SaveObject.Get<Progress>();
		var times = SaveObject.Get<Times>();
		// The clock waits while the sale is locked.
		times.nextSale = 2;
		Engine.Step(180);
		Assert.Equal(2, times.nextSale);

		// Unlocked, as the debrief's pineapple step leaves it (with 2 s to go).
		prog.flashUnlocked = true;
		Engine.Step(60);
		Assert.Null(prog.currentSale);
		Engine.Step(61);
		Assert.Equal("t12_superpinatas", prog.currentSale);
		Assert.False(prog.wasInSale);

		// The next debrief shows the sale page, which the player closes to go on to the shop.
		AudioController.played.Clear();
		var seen = Watch();
		Assert.True(RunKit.PlayUntilShop());
		Assert.True(prog.wasInSale);
		Assert.Contains(seen, s => s.StartsWith("Flash sale: t12_superpinatas"));
		Assert.Contains("BB3_SFX_Flash_Sale_Alert", AudioController.played);
	}
}
