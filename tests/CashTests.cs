using System;
using UnityEngine;
using Xunit;

public class CashTests {
	[Fact]
	public void CoinsPopOutFlyToTheHeroWhoIsCreditedAndTheDebriefCountsTheOnesStillFlying() {
		Engine.Reset();
		MainChar hero = RunKit.Launched(metTheLevelItems: true);
		Transform gummy = new GameObject("gummy").transform;
		gummy.position = hero.transform.position + new Vector3(300, 0, 0);
		long cash = GameMaster.playerStats.killMoney;
		hero.receiveGolds(40, gummy);
		Currency[] coins = UnityEngine.Object.FindObjectsOfType<Currency>();
		Assert.Equal(4, coins.Length);

		// They pop away from the hero, slow down, then home in on him and are credited on arrival.
		Func<float> distance = () => (coins[0].transform.position - hero.transform.position).magnitude;
		float popped = distance();
		Engine.Step(10);
		Assert.True(distance() > popped);
		Assert.Equal(cash, GameMaster.playerStats.killMoney);
		Assert.True(RunKit.StepUntil(() => Array.TrueForAll(coins, c => !c.gameObject.activeSelf), 100));
		Assert.Equal(cash + 40, GameMaster.playerStats.killMoney);

		// The run over, coins still flying when the debrief counts the run's cash are counted once.
		Assert.True(RunKit.StepUntil(() => hero.finished2));
		Assert.True(RunKit.StepUntil(() => UI.Get("missionContinue1") != null && UI.Get("missionContinue1").gameObject.activeSelf, 300));
		Progress prog = SaveObject.Get<Progress>();
		long gold = prog.golds;
		hero.receiveGolds(40, gummy);
		long run = GameMaster.playerStats.killMoney + 40;
		UI.GetButton("missionContinue1").Select();
		Assert.Equal(UI.spacify(run), UI.Get<tk2dTextMesh>("fieldCashThisRun").text);
		Assert.True(RunKit.StepUntil(() => UI.GetPage("allButtons").isShown, 300));
		Assert.Equal(run, GameMaster.playerStats.killMoney);
		Assert.Equal(gold + run, (long)prog.golds);
		Assert.DoesNotContain(Engine.logs, l => l.StartsWith("Error"));
	}
}
