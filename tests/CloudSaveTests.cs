using System.IO;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Xunit;

public class CloudSaveTests {

	static long StartDevice(string saveFolder, bool signedIn) {
		Engine.Reset(saveFolder);
		((Local)Social.Active).signedIn = signedIn;
		RunKit.Start();
		return SaveObject.Get<Progress>().golds;
	}

	[Fact]
	public void ARunsGoldGoesToTheCloudSignedInAndASecondDeviceStartsWithItUnlessItIsAhead() {
		Engine.Reset();
		string phone = Application.persistentDataPath, tablet = Path.Combine(phone, "tablet");
		StartDevice(phone, true);
		Assert.True(RunKit.PlayUntilShop());
		long gold = SaveObject.Get<Progress>().golds;
		Assert.True(gold > 0);

		// Signed out, the phone plays on: its load fails quietly and nothing is sent.
		StartDevice(phone, false);
		Assert.True(RunKit.PlayUntilShop());
		long more = SaveObject.Get<Progress>().golds;
		Assert.True(more > gold);
		Assert.DoesNotContain(Engine.logs, l => l.StartsWith("Warning") || l.StartsWith("Error"));

		Assert.Equal(gold, StartDevice(tablet, true));
		// The phone, signed in again, is ahead of the cloud and keeps its own.
		Assert.Equal(more, StartDevice(phone, true));
	}
}
