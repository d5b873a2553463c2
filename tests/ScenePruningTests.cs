using UnityEngine;
using Xunit;

public class ScenePruningTests {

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
		var button = PruneTests.Place<HideIfNotYetUnlocked>("luckButton", h => {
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
		return PruneTests.Place<DisableIfQualityIsLowerThan>("gated", gate => {
			gate.disableIf = disableIf;
			if (listBehaviour) gate.behaviours = new Behaviour[] { gate.gameObject.AddComponent<DeleteIfNotContentUpdate>() };
		});
	}
}
