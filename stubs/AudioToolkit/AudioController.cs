// Stand-in for Audio Toolkit (AudioController, AudioObject): nothing sounds; every play is recorded. With no
// art a sound's clip is empty, so a sound that is not paused ends on the next frame.
using System.Collections.Generic;
using UnityEngine;

public class AudioController : MonoBehaviour
{
    /// <summary>Host side: the audio ids played (Play and PlayMusic), in order.</summary>
    public static readonly List<string> played = new List<string>();
    static AudioObject music;

    /// <summary>The controller stays across scenes: LoadAudioController loads it once a session.</summary>
    void Awake() { DontDestroyOnLoad(gameObject); }

    public static AudioObject Play(string audioID) { return Play(audioID, 1f, 0f, 0f); }

    public static AudioObject Play(string audioID, float volume, float delay = 0f, float startTime = 0f)
    {
        played.Add(audioID);
        var go = new GameObject("AudioObject " + audioID);
        go.hideFlags = HideFlags.HideAndDontSave;
        DontDestroyOnLoad(go);
        var audio = go.AddComponent<AudioObject>();
        audio.audioID = audioID;
        audio.volume = volume;
        return audio;
    }

    /// <summary>Plays the track as the music, in place of the one playing.</summary>
    public static AudioObject PlayMusic(string audioID)
    {
        if (music != null) music.Stop();
        return music = Play(audioID);
    }

    public static void PauseMusic(float fadeOut = 0f)
    {
        if (music != null) music.Pause();
    }

    public static void SetCategoryVolume(string name, float volume) { }
}

public class AudioObject : MonoBehaviour
{
    public string audioID;
    public float volume = 1f;
    public float pitch = 1f;
    bool paused;

    public bool IsPaused() { return paused; }
    public void Pause() { paused = true; }
    public void Unpause() { paused = false; }
    public void Stop() { Destroy(gameObject); }
    public void FadeIn(float fadeInTime) { }
    public void FadeOut(float fadeOutTime) { Stop(); }

    void Update() { if (!paused) Destroy(gameObject); }
}
