/*
 * Places each level-event prefab in turn at x 300, then 150, then -600. At 300 it must do nothing.
 * At 150 it must make its caller call once and record its special event once. Its id must then
 * appear once among the caught specials, and at -600 it must go back to its pool.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelEventTests {

	[Fact]
	public void UnlockItemsFireOncePast200AndGoBackToTheirPoolPastMinus500() {
		Engine.Reset();
		Host.LoadAssets();
		// prefab, the call it makes on GameMaster.caller (null: none), the special event it records
		var items = new (string path, string call, SpecialEvent? recorded)[] {
			("UnlockCakeCarver", "UnlockCakeCarver", SpecialEvent.UnlockCopControl),
			("UnlockCopControl", "UnlockCopControl", SpecialEvent.UnlockPepper),
			("UnlockLuchadorSwap", "UnlockLuchadorSwap", SpecialEvent.NewRift),
			("UnlockLuck", "UnlockLuck", SpecialEvent.ThirdDoorPassed),
			("UnlockLuckyGummy", "UnlockLuckyGummy", SpecialEvent.UnlockLuchadorSwap),
			("UnlockPinata", "UnlockPinata", SpecialEvent.UnlockLuck),
			("UnlockStrength", "UnlockStrength", SpecialEvent.NewChest),
			("ThirdDoorPassed", "ThirdDoorPassed", SpecialEvent.UnlockLuckyGummy),
			("RatingFlowBeginning", "RatingFlowBeginning", SpecialEvent.RatingFlowBeginning),
			("RewardPinata", "RewardPinata", SpecialEvent.FinishedGame),
			("GiveChest", null, SpecialEvent.CakeCarver),
			("UnlockCorruptedCop", null, null),
		};
		var stats = GameMaster.playerStats;
		var caught = SaveObject.Get<Progress>().listOfCaughtSpecials;
		// Ids start at 1 and are distinct for each item, so the caught list can be checked for
		// exactly one entry of each.
		for (int id = 1; id <= items.Length; id++) {
			var (path, call, recorded) = items[id - 1];
			int calls = 0;
			if (call != null) GameMaster.caller.Listen(call, () => calls++);
			int eventsBefore = stats.specialEvents.Count;
			var item = Puppet.instantiate("levelEvents/" + path, new Vector3(300, 0, 0));
			item.GetComponent<LevelEventItem>().id = id;

			Engine.Step();
			Assert.Equal(eventsBefore, stats.specialEvents.Count);
			Assert.DoesNotContain(id, caught);

			// At 150 the item is inside the 200 line. The call counter and the event count must
			// each rise by exactly one, or stay put where the table has null.
			item.transform.position = new Vector3(150, 0, 0);
			Engine.Step(3);
			Assert.Equal(call != null ? 1 : 0, calls);
			Assert.Equal(recorded.HasValue ? eventsBefore + 1 : eventsBefore, stats.specialEvents.Count);
			if (recorded.HasValue) Assert.Equal(recorded.Value, stats.specialEvents.Last());
			Assert.Equal(1, caught.Count(c => c == id));

			item.transform.position = new Vector3(-600, 0, 0);
			Engine.Step();
			Assert.False(item.activeSelf);
			// The next instantiate of the same path hands back the pooled object, which also takes
			// it out of the pool again. So it is switched off before the next item.
			Assert.Same(item, Puppet.instantiate("levelEvents/" + path));
			item.SetActive(false);
		}
		Assert.Empty(Engine.exceptions);
	}
}
