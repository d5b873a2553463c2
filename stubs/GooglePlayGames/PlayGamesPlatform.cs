// Stand-in for Google Play Games (GooglePlayGames): the social platform, over the engine's own (whose user the
// host signs in), with saved games kept on the engine's server and usable only while that user is signed in.
using System;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        static PlayGamesPlatform instance;
        readonly ISocialPlatform platform;
        readonly MemorySavedGameClient savedGames;

        PlayGamesPlatform(ISocialPlatform platform)
        {
            this.platform = platform;
            savedGames = new MemorySavedGameClient(platform);
        }

        /// <summary>Made over the platform active at the time (the engine's Social.Active).</summary>
        public static PlayGamesPlatform Instance
        {
            get
            {
                if (instance == null) instance = new PlayGamesPlatform(Social.Active);
                return instance;
            }
        }

        /// <summary>Makes this the active platform (Social.Active).</summary>
        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        /// <summary>
        /// The user is the engine platform's own, not a Play Games user as in the real plug-in.
        /// </summary>
        public ILocalUser localUser { get { return platform.localUser; } }
        public ISavedGameClient SavedGame { get { return savedGames; } }

        /// <summary>
        /// Achievements and scores go to the engine's platform, not to Google Play Games.
        /// </summary>
        public void ReportProgress(string achievementID, double progress, Action<bool> callback) { platform.ReportProgress(achievementID, progress, callback); }
        public void ReportScore(long score, string board, Action<bool> callback) { platform.ReportScore(score, board, callback); }

        /// <summary>Saved games by file name, kept on the engine's server; each call answers at once.</summary>
        class MemorySavedGameClient : ISavedGameClient
        {
            class Metadata : ISavedGameMetadata
            {
                public TimeSpan TotalTimePlayed { get; set; }
                public byte[] data = new byte[0];
            }

            readonly ISocialPlatform platform;

            public MemorySavedGameClient(ISocialPlatform platform) { this.platform = platform; }

            bool SignedIn { get { return platform.localUser != null && platform.localUser.authenticated; } }

            /// <summary>
            /// The data source and conflict strategy are ignored, unlike the real plug-in; each
            /// file name has one copy in Engine.server, so no conflict arises.
            /// </summary>
            public void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy,
                Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
            {
                if (!SignedIn) { callback(SavedGameRequestStatus.AuthenticationError, null); return; }
                if (!Engine.server.TryGetValue("saved game " + filename, out var game)) Engine.server["saved game " + filename] = game = new Metadata();
                callback(SavedGameRequestStatus.Success, (Metadata)game);
            }

            public void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback)
            {
                if (!SignedIn) { completedCallback(SavedGameRequestStatus.AuthenticationError, null); return; }
                completedCallback(SavedGameRequestStatus.Success, (byte[])((Metadata)metadata).data.Clone());
            }

            public void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData,
                Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
            {
                if (!SignedIn) { callback(SavedGameRequestStatus.AuthenticationError, null); return; }
                var game = (Metadata)metadata;
                game.data = (byte[])updatedBinaryData.Clone();
                if (updateForMetadata.UpdatedPlayedTime.HasValue) game.TotalTimePlayed = updateForMetadata.UpdatedPlayedTime.Value;
                callback(SavedGameRequestStatus.Success, game);
            }
        }
    }
}

namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Only one of the real plug-in's data sources exists here.
    /// </summary>
    public enum DataSource { ReadCacheOrNetwork }
}

namespace GooglePlayGames.BasicApi.SavedGame
{
    /// <summary>
    /// Only one of the real plug-in's strategies exists here.
    /// </summary>
    public enum ConflictResolutionStrategy { UseUnmerged }

    /// <summary>
    /// Only two of the real statuses exist, so no timeout or internal error can be reported.
    /// </summary>
    public enum SavedGameRequestStatus { Success, AuthenticationError }

    public interface ISavedGameMetadata
    {
        TimeSpan TotalTimePlayed { get; }
    }

    public interface ISavedGameClient
    {
        void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy,
            Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
        void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback);
        void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData,
            Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
    }

    public struct SavedGameMetadataUpdate
    {
        public TimeSpan? UpdatedPlayedTime { get; private set; }

        public struct Builder
        {
            TimeSpan? playedTime;

            public Builder WithUpdatedPlayedTime(TimeSpan newPlayedTime)
            {
                playedTime = newPlayedTime;
                return this;
            }

            public SavedGameMetadataUpdate Build() { return new SavedGameMetadataUpdate { UpdatedPlayedTime = playedTime }; }
        }
    }
}
