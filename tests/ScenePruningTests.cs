using UnityEngine;
using Xunit;

public class ScenePruningTests {

	[Fact]
	public void DeleteIfAndDeleteIf2RemoveTheirObjectAtAwakeOnlyWhenTheirFlagIsTicked() {
		Engine.Reset();
		var mobileOnly = FrontKit.Place<DeleteIf>("mobileOnly", d => d.mobile = true);
		var everywhere = FrontKit.Place<DeleteIf>("everywhere", d => d.mobile = false);
		var notOnAndroid = FrontKit.Place<DeleteIf2>("notOnAndroid", d => d.android = true);
		var otherPlatforms = FrontKit.Place<DeleteIf2>("otherPlatforms", d => { d.ios = true; d.webgl = true; });

		Engine.Step();

		Assert.True(mobileOnly == null);
		Assert.True(notOnAndroid == null);
		Assert.Same(everywhere, GameObject.Find("everywhere"));
		Assert.Same(otherPlatforms, GameObject.Find("otherPlatforms"));
	}

	[Fact]
	public void HolidayBuildAndQualityRemoveOrDisableTheirObjects() {
		Engine.Reset();
		Master.isHolidayEvent2016 = true;
		Master.isContentUpdate = false;
		GameMaster.settings.quality = 2;
		var holiday = new GameObject("holidayOnly");
		holiday.AddComponent<DeleteIfHolidayChristmas>();
		var update = new GameObject("contentUpdateOnly");
		update.AddComponent<DeleteIfNotContentUpdate>();
		var wholeObject = Gated(3, false);
		var someBehaviours = Gated(3, true);
		var highEnough = Gated(2, false);

		Engine.Step();

		Assert.True(holiday == null);
		Assert.True(update == null);
		Assert.False(wholeObject.activeSelf);
		Assert.True(someBehaviours.activeSelf);
		Assert.False(someBehaviours.GetComponent<DeleteIfNotContentUpdate>().enabled);
		Assert.True(highEnough.activeSelf);
	}

	[Fact]
	public void OutsideTheHolidayAndInTheContentUpdateObjectsStay() {
		Engine.Reset();
		Master.isContentUpdate = true;
		var holiday = new GameObject("holidayOnly");
		holiday.AddComponent<DeleteIfHolidayChristmas>();
		var update = new GameObject("contentUpdateOnly");
		update.AddComponent<DeleteIfNotContentUpdate>();

		Engine.Step(2);

		Assert.False(holiday == null);
		Assert.False(update == null);
	}

	[Fact]
	public void HiddenChildShowsOnlyWhileItsProgressFlagIsTrue() {
		Engine.Reset();
		var badge = new GameObject("badge");
		var button = FrontKit.Place<HideIfNotYetUnlocked>("luckButton", h => {
			badge.transform.parent = h.transform;
			h.availableVariable = "isLuckUnlocked";
		});
		Assert.False(badge.activeSelf);

		SaveObject.Get<Progress>().isLuckUnlocked = true;
		button.SetActive(false);
		button.SetActive(true);
		Assert.True(badge.activeSelf);
	}

	static GameObject Gated(int disableIf, bool listBehaviour) {
		return FrontKit.Place<DisableIfQualityIsLowerThan>("gated", gate => {
			gate.disableIf = disableIf;
			if (listBehaviour) gate.behaviours = new Behaviour[] { gate.gameObject.AddComponent<DeleteIfNotContentUpdate>() };
		});
	}
}
