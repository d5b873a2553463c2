/*
 * Ensures the AudioController resource is created only once per run. The first loader creates it
 * and removes itself, later loaders just remove themselves, and stubbing skips loading altogether.
 */
using System;
using UnityEngine;

public class LoadAudioController: MonoBehaviour
{
    public static bool loaded;

    private static ResourceRequest req;

    public static bool stubbing;

    private bool isDestroyed;

    private void Awake()
    {
        if (LoadAudioController.stubbing)
        {
            isDestroyed = true;
            Destroy(base.gameObject);
            return;
        }
        UnityEngine.Object.DontDestroyOnLoad(base.gameObject);
        if (!LoadAudioController.loaded)
        {
            // The flag is set before instantiating, so any loader that wakes later takes the
            // destroy path.
            LoadAudioController.loaded = true;
            UnityEngine.Object.Instantiate(Resources.Load("AudioController"));
            Destroy(base.gameObject);
            return;
        }
        isDestroyed = true;
        Destroy(base.gameObject);
    }
}
