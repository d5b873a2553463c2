/*
 * Follows a double-money prize from the save, through a session start that turns it into a running
 * timer, to a debrief that doubles the run's cash.
 */
using UnityEngine;
using Xunit;

public class DoubleMoneyTests {
	[Fact]
	public void AWonDoubleMoneyBecomesTimeAtTheNextSessionAndTheDebriefDoublesTheRunsCash() {
		Engine.Reset();
		// The pinata's double-money prize waits in the save for the next session.
		Progress prog = SaveObject.Get<Progress>();
		prog.willDoubleMoney = 1;
		RunKit.Start();
		Times times = SaveObject.Get<Times>();
		// Start clears the flag and turns it into seconds left. The 60 frames below take exactly
		// one second off.
		Assert.Equal(0, prog.willDoubleMoney);
		Assert.Equal(60f * CharacterStats.cashDoublerTime, times.doubleMoneyTimeLeft, 0);
		Assert.True(GameMaster.playerStats.doubleMoney);
		// It runs down in real time.
		float left = times.doubleMoneyTimeLeft;
		Engine.Step(60);
		Assert.Equal(left - 1f, times.doubleMoneyTimeLeft, 1);

		RunKit.Launch();
		Assert.True(RunKit.StepUntil(() => MainChar.instance.finished2, 20000));
		// The player is made to look each frame until the pickpocket card appears.
		Assert.True(RunKit.StepUntil(() => { RunKit.player.Look(); return UI.Get<UIDebriefCard>("pickpocketCard").shown; }, 1000));
		Assert.True(RunKit.StepUntil(() => UI.GetPage("allButtons").isShown, 300));
		long total = GameMaster.playerStats.killMoney * 2;
		Assert.True(UI.Get<UIDebriefCard>("timedDoubleCard").shown);
		Assert.Equal("2", UI.Get<tk2dTextMesh>("fieldTotalMultiplier").text);
		Assert.Equal(UI.spacify(total), UI.Get<tk2dTextMesh>("fieldTotalCashThisRun").text);
		// The save's gold equals only this run's doubled cash.
		Assert.Equal(total, (long)prog.golds);
	}
}
