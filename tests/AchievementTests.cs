using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Xunit;

// FPM reports achievements to the platform (the engine's Social stand-in) through its throttled queue.
public class AchievementTests {
	[Fact]
	public void SignedInTheProgressIsReportedOneAchievementEvery70FramesInTheOrderItCame() {
		Engine.Reset();
		Local platform = (Local)Social.Active;
		platform.signedIn = true;
		RunKit.Start();
		// The start pushes every achievement's progress: 19 reports, 70 frames apart.
		List<int> frames = new List<int>();
		for (int i = 0; i < 19 * 70 + 10; i++) {
			Engine.Step();
			if (platform.reports.Count > frames.Count) frames.Add(Time.frameCount);
		}
		Assert.Equal(19, platform.reports.Count);
		Assert.Equal("progress PLAY_GAMES_ACHIEVEMENT_ID_01 0", platform.reports[0]);
		Assert.Equal("progress PLAY_GAMES_ACHIEVEMENT_ID_19 0", platform.reports[18]);
		for (int i = 1; i < frames.Count; i++) Assert.Equal(70, frames[i] - frames[i - 1]);

		// A cake eaten to 45% then to 90%, then a pinata: two reports, the cake's at its latest value.
		platform.reports.Clear();
		MissionMaster2.Set("cakeEaten", 0.45f);
		Engine.Step(30);
		MissionMaster2.Set("cakeEaten", 0.9f);
		MissionMaster2.Increment("pinataOpened");
		Engine.Step(69);
		Assert.Equal(new[] { "progress PLAY_GAMES_ACHIEVEMENT_ID_14 100" }, platform.reports);
		Engine.Step(70);
		Assert.Equal("progress PLAY_GAMES_ACHIEVEMENT_ID_01 100", platform.reports[1]);
		Assert.Equal(Mission2State.accomplished, MissionMaster2.Get("achiev_14_title").state);
	}

	[Fact]
	public void SignedOutNothingIsSentAndTheGameGoesOn() {
		Engine.Reset();
		Local platform = (Local)Social.Active;
		RunKit.Start();
		MissionMaster2.Set("cakeEaten", 0.5f);
		MissionMaster2.Increment("pinataOpened");
		Engine.Step(300);
		Assert.Empty(platform.reports);
		Assert.Equal(Mission2State.accomplished, MissionMaster2.Get("achiev_01_title").state);
		// Signing in later: the next change is sent.
		platform.signedIn = true;
		MissionMaster2.Set("cakeEaten", 0.6f);
		Engine.Step(70);
		Assert.Single(platform.reports);
		Assert.DoesNotContain(Engine.logs, l => l.StartsWith("Error"));
	}
}
