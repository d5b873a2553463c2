using System;
using UnityEngine;
using GAF.Core;

/// <summary>
/// The game's handle on a GAF clip (the clip on its object or a child): play, stop, go to a
/// sequence, and listen to the clip's timeline events by name.
/// </summary>
public class MovieClip : MonoBehaviour
{
    GAFMovieClip _clip;

    public GAFMovieClip clip
    {
        get
        {
            if (_clip == null)
            {
                _clip = GetComponentInChildren<GAFMovieClip>(true);
                if (_clip == null)
                {
                    _clip = gameObject.AddComponent<GAFMovieClip>();
                }
            }
            return _clip;
        }
    }

    public void Listen(string eventName, Action action)
    {
        clip.addEventListener(eventName, delegate { action(); });
    }

    public void Play()
    {
        clip.play();
    }

    public void Stop()
    {
        clip.stop();
    }

    public void gotoAndPlay(string label)
    {
        clip.gotoAndPlay(label);
    }
}
