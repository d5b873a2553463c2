using System.Text;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Xunit;

public class CloudSaveTests {

	static int fails;

	static Local SignedOutPlayer() {
		Engine.Reset();
		Local user = (Local)Social.Active;
		PlayGamesPlatform.Activate();
		fails = 0;
		GooglePlayCloudSave.LoadCallback = SaveObject.LoadSaveString;
		GooglePlayCloudSave.FailCallback = () => fails++;
		return user;
	}

	[Fact]
	public void TheSaveGoesToTheCloudAndComesBackUnlessTheLocalCopyIsAhead() {
		Local user = SignedOutPlayer();
		user.signedIn = true;
		SaveObject.Get<KongStats>().earn = 5000;
		SaveObject.Get<Progress>().golds = 777;
		GooglePlayCloudSave.Instance.SaveToCloud("save");

		// Behind the cloud (a new phone): the cloud copy is loaded.
		SaveObject.Get<KongStats>().earn = 10;
		SaveObject.Get<Progress>().golds = 1;
		GooglePlayCloudSave.Instance.LoadFromCloud("save");
		Assert.Equal(777L, (long)SaveObject.Get<Progress>().golds);
		Assert.Equal(5000L, SaveObject.Get<KongStats>().earn);

		// Ahead of the cloud: the local copy is kept, and the next save replaces the cloud's.
		SaveObject.Get<KongStats>().earn = 9000;
		SaveObject.Get<Progress>().golds = 2;
		GooglePlayCloudSave.Instance.LoadFromCloud("save");
		Assert.Equal(1, fails);
		Assert.Equal(2L, (long)SaveObject.Get<Progress>().golds);
		GooglePlayCloudSave.Instance.SaveToCloud("save");
		SaveObject.Get<KongStats>().earn = 0;
		GooglePlayCloudSave.Instance.LoadFromCloud("save");
		Assert.Equal(2L, (long)SaveObject.Get<Progress>().golds);
		Assert.Equal(1, fails);
	}

	[Fact]
	public void ALoadFailsWhenSignedOutOrWhenTheCloudCopyIsTooShort() {
		Local user = SignedOutPlayer();
		SaveObject.Get<Progress>().golds = 5;
		GooglePlayCloudSave.Instance.LoadFromCloud("save");
		Assert.Equal(1, fails);

		user.signedIn = true;
		ISavedGameClient cloud = PlayGamesPlatform.Instance.SavedGame;
		cloud.OpenWithAutomaticConflictResolution("save", DataSource.ReadCacheOrNetwork, ConflictResolutionStrategy.UseUnmerged, (s, game) =>
			cloud.CommitUpdate(game, new SavedGameMetadataUpdate.Builder().WithUpdatedPlayedTime(new System.TimeSpan(100)).Build(),
				Encoding.UTF8.GetBytes("{\"Progress\":{}}"), (s2, g2) => { }));
		GooglePlayCloudSave.Instance.LoadFromCloud("save");
		Assert.Equal(2, fails);
		Assert.Equal(5L, (long)SaveObject.Get<Progress>().golds);
	}
}
