// Stand-in for DOTween (DG.Tweening): the settings chained on a tween (TweenSettingsExtensions) and the
// controls of a running one (TweenExtensions).
namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.easeType = ease; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T SetLoops<T>(this T t, int loops) where T : Tween { t.loops = loops == 0 ? 1 : loops; return t; }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { t.onUpdate = action; return t; }
        public static T OnKill<T>(this T t, TweenCallback action) where T : Tween { t.onKill = action; return t; }
        /// <summary>Called when the tween comes back to its start (played backwards to it).</summary>
        public static T OnRewind<T>(this T t, TweenCallback action) where T : Tween { t.onRewind = action; return t; }
    }

    public static class TweenExtensions
    {
        public static void Kill(this Tween t, bool complete = false) { t.DoKill(complete); }
        public static void Complete(this Tween t) { t.DoComplete(); }
        public static T Pause<T>(this T t) where T : Tween { if (t.active) t.isPlaying = false; return t; }
        public static T Play<T>(this T t) where T : Tween { if (t.active) t.isPlaying = true; return t; }
        public static void PlayBackwards(this Tween t) { if (t.active) { t.isBackwards = true; t.isPlaying = true; } }

        /// <summary>Jumps to a time of the whole timeline (delay skipped); andPlay false leaves it paused there.</summary>
        public static void Goto(this Tween t, float to, bool andPlay = false)
        {
            if (!t.active || t.sequenceParent != null) return;
            t.elapsedDelay = t.delay;
            t.GotoFull(to);
            t.isPlaying = andPlay;
        }
        public static bool IsComplete(this Tween t) { return t.isComplete; }
    }
}
