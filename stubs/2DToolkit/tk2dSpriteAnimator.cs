// Stand-in for 2D Toolkit's sprite animation (tk2dSpriteAnimator, tk2dSpriteAnimationClip). With no art a
// clip is empty: played, it completes on the next frame (a clip given frames lasts frames / fps).
using System;
using UnityEngine;

[Serializable]
public class tk2dSpriteAnimationClip
{
    public string name = "";
    public float fps = 30;
    public tk2dSpriteAnimationFrame[] frames = new tk2dSpriteAnimationFrame[0];
}

[Serializable]
public class tk2dSpriteAnimationFrame
{
    public string spriteName = "";
}

public class tk2dSpriteAnimator : MonoBehaviour
{
    public tk2dSpriteAnimationClip DefaultClip = new tk2dSpriteAnimationClip();
    public Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip> AnimationCompleted;
    tk2dSpriteAnimationClip playing;
    int playedAt;
    float playedTime;

    public bool Playing { get { return playing != null; } }

    public void Play() { Play(DefaultClip); }

    public void Play(tk2dSpriteAnimationClip clip)
    {
        playing = clip;
        playedAt = Time.frameCount;
        playedTime = Time.time;
    }

    public void Stop() { playing = null; }

    void Update()
    {
        if (playing == null || Time.frameCount <= playedAt || Time.time < playedTime + playing.frames.Length / playing.fps) return;
        var clip = playing;
        playing = null;
        if (AnimationCompleted != null) AnimationCompleted(this, clip);
    }
}
