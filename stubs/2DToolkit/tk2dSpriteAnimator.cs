// Stand-in for 2D Toolkit's sprite animation (tk2dSpriteAnimator, tk2dSpriteAnimationClip). With no art a
// clip is empty: played, it completes on the next frame.
using System;
using UnityEngine;

[Serializable]
public class tk2dSpriteAnimationClip
{
    public string name = "";
    public tk2dSpriteAnimationFrame[] frames = new tk2dSpriteAnimationFrame[0];
}

[Serializable]
public class tk2dSpriteAnimationFrame { }

public class tk2dSpriteAnimator : MonoBehaviour
{
    public Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip> AnimationCompleted;
    tk2dSpriteAnimationClip playing;
    int playedAt;

    public void Play() { Play(new tk2dSpriteAnimationClip()); }

    public void Play(tk2dSpriteAnimationClip clip)
    {
        playing = clip;
        playedAt = Time.frameCount;
    }

    void Update()
    {
        if (playing == null || Time.frameCount <= playedAt) return;
        var clip = playing;
        playing = null;
        if (AnimationCompleted != null) AnimationCompleted(this, clip);
    }
}
