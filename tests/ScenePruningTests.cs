using UnityEngine;
using Xunit;

public class ScenePruningTests {

	/// <summary>This build (mobile, Android, neither the holiday event nor the content update, quality 3),
	/// then the holiday content update on a low quality setting.</summary>
	[Fact]
	public void AsTheGameStartsTheObjectsOfOtherPlatformsBuildsAndQualitiesAreRemovedOrTurnedOff() {
		foreach (bool holidayUpdateLowQuality in new[] { false, true }) {
			Engine.Reset();
			Master.isHolidayEvent2016 = Master.isContentUpdate = holidayUpdateLowQuality;
			if (holidayUpdateLowQuality) GameMaster.settings.quality = 2;
			RunKit.Start();
			Transform ring = GameObject.Find("Ring").transform;

			Assert.True(UI.Get("SlidePointer", true).Find("hand/mouse") == null);
			Assert.True(UI.Get("sc_shop").Find("bt_restorePurchases") == null);
			Assert.Equal(holidayUpdateLowQuality, ring.Find("banner") == null);
			Assert.Equal(holidayUpdateLowQuality, ring.Find("contentUpdateSign") != null);
			Assert.Equal(holidayUpdateLowQuality, !Cameraman.inst.transform.Find("speedLines").gameObject.activeSelf);
		}
	}
}
