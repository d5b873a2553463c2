/*
 * Drives the ring opponent through launches. Progress fields set before RunKit.Start or
 * RunKit.Launched choose the opponent and its health. The assertions read the health bar's two
 * clipped fills, the KO screen, Star objects, kill money and achiev_07_title. StarShown looks for
 * any live Star with the given id.
 */
using UnityEngine;
using Xunit;

public class OpponentTests {
	/// <summary>
	/// Widths follow health: 150 reads 0.15 and 50 reads 0.05. After a hit, fill drops at once,
	/// while fill2 reaches the new width only after stepping 70 frames.
	/// </summary>
	static float Bar(string fill) {
		return UI.Get("opponentHealth", true).transform.Find("meter/" + fill).GetComponent<tk2dClippedSprite>().ClipRect.width;
	}

	static bool StarShown(string id) {
		return System.Array.Exists(Object.FindObjectsOfType<Star>(), s => s.starId == id);
	}

	[Fact]
	public void LaunchesHitTheOpponentTheBarsFollowAndAKnockOutPaysAndBringsTheNextFromTheQueue() {
		Engine.Reset();
		Progress prog = SaveObject.Get<Progress>();
		prog.firstLaunch = false;
		prog.curOpponentHealth = 150;
		prog.opponent2 = 1;
		RunKit.Start();
		Assert.Equal(0.15f, Bar("fill2"), 3);
		RunKit.Launch();
		Assert.Equal(50, prog.curOpponentHealth, 3);
		Assert.Equal(0.05f, Bar("fill"), 3);
		Assert.Equal(0.15f, Bar("fill2"), 3);
		Engine.Step(70);
		Assert.Equal(0.05f, Bar("fill2"), 3);
		Assert.False(koScreen.inst.shown);

		// The next launch knocks him out: the KO screen, his star, his money and the mission.
		Assert.True(RunKit.PlayUntilShop());
		RunKit.Launch();
		Assert.Equal(0, prog.curOpponentHealth);
		Assert.True(koScreen.inst.shown && BasicRingOpponent.inst.isKO);
		Assert.Equal(0f, Bar("fill"));
		Engine.Step(60);
		Assert.True(StarShown("OpponentDefeated"));
		Assert.True(GameMaster.playerStats.killMoney >= CharacterStats.opponentMoney);
		Assert.Equal(1, MissionMaster2.Get("achiev_07_title").progress);

		// The debrief opens the opponents; the next ring holds the other unlocked one, not him again.
		Assert.True(RunKit.PlayUntilShop());
		Assert.True(prog.opponentsAvailable);
		Engine.Step(2);
		Assert.Equal("Bernerd(Clone)", BasicRingOpponent.inst.name);
		Assert.Equal(1, prog.curOpponent);
		Assert.Equal(new[] { 0 }, prog.opponentQueue);
		Assert.Equal(1000, prog.curOpponentHealth);
		Assert.DoesNotContain(Engine.logs, l => l.StartsWith("Error"));
	}

	[Fact]
	public void ATierGivesItsStarsAndMissionOnceAfterThatAKnockOutOnlyPays() {
		// Runs twice, with isBodyBuildingUnlocked false and then true. When it is true, the
		// knock-out gives no stars, no achiev_07_title progress and no Opponent2Defeated event,
		// but the kill money is still paid.
		foreach (bool passed in new[] { false, true }) {
			Engine.Reset();
			Progress prog = SaveObject.Get<Progress>();
			prog.firstLaunch = false;
			prog.opponentsAvailable = true;
			prog.isBodyBuildingUnlocked = passed;
			prog.opponent2 = 1;
			prog.curOpponent = 1;
			prog.curOpponentHealth = 50;
			RunKit.Launched();
			Engine.Step(20);
			Assert.True(BasicRingOpponent.inst.isKO);
			Assert.Equal(!passed, StarShown("FirstRealOpponentDefeated"));
			Engine.Step(60);
			Assert.Equal(!passed, StarShown("Opponent2Defeated"));
			Assert.True(GameMaster.playerStats.killMoney >= CharacterStats.opponentMoney);
			Assert.Equal(passed ? 0 : 2, MissionMaster2.Get("achiev_07_title").progress);
			Assert.Equal(!passed, GameMaster.playerStats.specialEvents.Contains(SpecialEvent.Opponent2Defeated));
			Assert.False(StarShown("OpponentDefeated"));
		}
	}
}
