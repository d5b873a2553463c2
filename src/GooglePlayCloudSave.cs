/*
 * Synchronises a game save with Google Play Games saved games through a lazily created singleton.
 * A load or save first opens the named snapshot, then SavedGameOpened compares the local played
 * time (FPI.RealProgress, read as TimeSpan ticks) with the snapshot's TotalTimePlayed to decide
 * whether to read, write or fail. Reads end in SavedGameLoaded and ProcessCloudData, which hand
 * the decoded string to LoadCallback. Writes end in SavedGameWritten. The static busy flag allows
 * one request at a time: it is set just before the snapshot is opened and cleared when a request
 * ends or FailCallback is invoked.
 */
using System;
using System.Text;

using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;

public class GooglePlayCloudSave
{
    public static double localSaveTimeStamp;
    private static GooglePlayCloudSave _instance;
    /// <summary>
    /// Receives the UTF-8 text of a cloud save once ProcessCloudData accepts it; it must be
    /// assigned before a load can succeed.
    /// </summary>
    public static Action<string> LoadCallback;
    private Action ConfirmAction;
    private Action CancelAction;
    public bool stuck;
    private static Action _FailCallback;
    private static bool busy;

    public GooglePlayCloudSave()
    {
    }

    public static GooglePlayCloudSave Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new GooglePlayCloudSave();
            }
            return _instance;
        }
    }

    /// <summary>
    /// The setter wraps the assigned action so every failure report also clears busy, letting the
    /// next request start.
    /// </summary>
    public static Action FailCallback
    {
        get
        {
            return _FailCallback;
        }
        set
        {
            _FailCallback = () =>
            {
                busy = false;
                value();
            };
        }
    }

    /// <summary>
    /// Verifies that the user is logged in.
    /// </summary>
    private bool Authenticated
    {
        get
        {
            return Social.Active.localUser.authenticated;
        }
    }

    /// <summary>
    /// Processes the cloud data after it's been fetched.
    /// If cloudData is null, nothing happens.
    /// </summary>
    /// <param name="cloudData">Cloud data.</param>
    private void ProcessCloudData(byte[] cloudData)
    {
        try
        {
            if (cloudData == null)
                return;

            string str = FromBytes(cloudData);

            // Short payloads count as failures: a 150-character string goes to FailCallback, a
            // 250-character one to LoadCallback.
            if(str.Length > 200)
                LoadCallback(str);
            else
                FailCallback();
        }
        catch (Exception ex)
        {
            Debug.Log(ex);
        }
    }

    /// <summary>
    /// Loads from cloud.
    /// </summary>
    /// <param name="name">Name.</param>
    public void LoadFromCloud(string name)
    {
        try
        {
            // A second request while one is in flight is dropped without any callback.
            if (busy)
                return;
            // Unlike SaveToCloud, an unauthenticated load is reported through FailCallback rather
            // than only logged.
            if (!Authenticated)
            {
                busy = false;
                FailCallback();
                return;
            }

            // Captured before opening so the comparison in SavedGameOpened uses the played time at
            // the moment of the request.
            long progress = FPI.RealProgress();
            busy = true;
            ((PlayGamesPlatform)Social.Active).SavedGame.OpenWithAutomaticConflictResolution(name,
                DataSource.ReadCacheOrNetwork,
                ConflictResolutionStrategy.UseUnmerged,
                (status, game) => SavedGameOpened(status, game, null, null, false, false, progress));
        }
        catch (Exception ex)
        {
            Debug.Log(ex);
        }
    }

    /// <summary>
    /// Saves to cloud.
    /// </summary>
    /// <param name="name">Name.</param>
    public void SaveToCloud(string name, bool force = false)
    {
        try
        {
            // Without sign-in the save is only logged; no callback fires and busy is left
            // unchanged.
            if (Authenticated)
            {
                if (busy)
                    return;

                // The save string is taken now, so later changes to the game state are not written
                // by this request.
                string saveString = SaveObject.GetSaveString();

                long progress = FPI.RealProgress();

                GameObject toSave = SaveObject.Get<Progress>().gameObject;
                busy = true;

                ((PlayGamesPlatform)Social.Active).SavedGame.OpenWithAutomaticConflictResolution(
                    name,
                    DataSource.ReadCacheOrNetwork,
                    ConflictResolutionStrategy.UseUnmerged,
                    (status, game) => SavedGameOpened(status, game, toSave, saveString, force, true, progress));
            }
            else
            {
                Debug.Log("Not authenticated!");
            }
        }
        catch (Exception ex)
        {
            Debug.Log(ex);
        }
    }

    /// <summary>
    /// Invoked when Open() finishes. 
    /// </summary>
    /// <param name="status">Status.</param>
    /// <param name="game">Game.</param>
    void SavedGameOpened(SavedGameRequestStatus status, ISavedGameMetadata game, GameObject toSave, string saveString, bool force, bool saving, long gamePlayed)
    {
        try
        {
            if (saveString == null)
                saveString = SaveObject.GetSaveString();

            if (status == SavedGameRequestStatus.Success)
            {
                if (saving)
                {
                    // A cloud snapshot with more played time wins unless forced: local 3 hours
                    // against cloud 5 hours reads the cloud save instead of overwriting it, and
                    // the result arrives through LoadCallback.
                    if (new TimeSpan(gamePlayed) < game.TotalTimePlayed && !force)
                    {

                    ((PlayGamesPlatform)Social.Active).SavedGame.ReadBinaryData(game, SavedGameLoaded);
                    }
                    else
                    {
                        byte[] data = ToBytes(saveString);

                        Debug.Log(saveString);

                        SavedGameMetadataUpdate.Builder builder = new SavedGameMetadataUpdate.Builder();
                        // Writing the local played time into the snapshot keeps later comparisons
                        // against TotalTimePlayed consistent with this save.
                        builder.WithUpdatedPlayedTime(new TimeSpan(gamePlayed));

                        SavedGameMetadataUpdate updatedMetadata = builder.Build();
                        ((PlayGamesPlatform)Social.Active).SavedGame.CommitUpdate(game, updatedMetadata, data, SavedGameWritten);
                    }

                }
                else
                {
                        // The cloud copy is read only when its played time is at least the local
                        // one. With local 5 hours against cloud 3 hours the load fails, which
                        // keeps the more advanced local progress.
                        if(new TimeSpan(gamePlayed) > game.TotalTimePlayed)
                            FailCallback();
                        else{ 
                            ((PlayGamesPlatform)Social.Active).SavedGame.ReadBinaryData(game, SavedGameLoaded);
                        }

                }
            }
            else
            {
                // Clearing busy here is redundant with the FailCallback wrapper, but it still
                // frees the flag if the callback was never assigned and invoking it throws.
                busy = false;
                Debug.LogWarning("Error opening game: " + status);
                FailCallback();
            }
        }
        catch (Exception ex)
        {
            Debug.Log(ex);
        }
    }

    /// <summary>
    /// Invoked when ReadBinaryData finishes.
    /// </summary>
    /// <param name="status">Status.</param>
    /// <param name="data">Data.</param>
    void SavedGameLoaded(SavedGameRequestStatus status, byte[] data)
    {
        try
        {
            // Cleared before the status check so a failed read still frees the next request; a read
            // error is logged and reported as a failure.
            busy = false;
            if (status == SavedGameRequestStatus.Success)
            {
                // handle reading of saved game.
                ProcessCloudData(data);
            }
            else
            {
                /* handle error */
                Debug.LogWarning("Error reading game: " + status);
                FailCallback();
            }
        }
        catch (Exception ex)
        {
            Debug.Log(ex);
        }
    }

    /// <summary>
    /// Invoked when CommitUpdate finishes.
    /// </summary>
    /// <param name="status">Status.</param>
    /// <param name="game">Game.</param>
    void SavedGameWritten(SavedGameRequestStatus status, ISavedGameMetadata game)
    {
        try
        {
            // A failed commit is only logged. FailCallback is not called, so callers learn nothing
            // beyond busy being cleared.
            busy = false;

            if (status == SavedGameRequestStatus.Success)
            {
            }
            else
            {
                /* handle error */
                Debug.LogWarning("Error saving game: " + status);
            }
        }
        catch (Exception ex)
        {
            Debug.Log(ex);
        }
    }

    /// <summary>
    /// Pairs with FromBytes; both use UTF-8, so text saved here decodes unchanged in
    /// ProcessCloudData.
    /// </summary>
    byte[] ToBytes(string source)
    {
        return System.Text.Encoding.UTF8.GetBytes(source);
    }

    string FromBytes(byte[] bytes)
    {
        return System.Text.Encoding.UTF8.GetString(bytes);
    }
}
