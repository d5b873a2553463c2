// Stand-in for DOTween (DG.Tweening): the static entry class, its enums and the callback delegate.
// Tweens run on the engine's frames through a hidden runner object (DOTweenComponent).
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease { Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InQuart, OutQuart, OutExpo, OutElastic, InBack, OutBack }

    public enum RotateMode { Fast, FastBeyond360, LocalAxisAdd }

    public static class DOTween
    {
        static readonly List<Tween> active = new List<Tween>();
        static DOTweenComponent runner;

        public static TweenerCore<float, float, FloatOptions> To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return Add(new TweenerCore<float, float, FloatOptions>(getter, setter, endValue, duration, (a, b, t) => a + (b - a) * t));
        }

        public static TweenerCore<double, double, NoOptions> To(DOGetter<double> getter, DOSetter<double> setter, double endValue, float duration)
        {
            return Add(new TweenerCore<double, double, NoOptions>(getter, setter, endValue, duration, (a, b, t) => a + (b - a) * t));
        }

        public static TweenerCore<int, int, NoOptions> To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
        {
            return Add(new TweenerCore<int, int, NoOptions>(getter, setter, endValue, duration, (a, b, t) => (int)Math.Round(a + (b - a) * (double)t)));
        }

        public static TweenerCore<Vector2, Vector2, VectorOptions> To(DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 endValue, float duration)
        {
            return Add(new TweenerCore<Vector2, Vector2, VectorOptions>(getter, setter, endValue, duration, (a, b, t) => a + (b - a) * t));
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        {
            return Add(new TweenerCore<Vector3, Vector3, VectorOptions>(getter, setter, endValue, duration, (a, b, t) => a + (b - a) * t));
        }

        public static TweenerCore<Color, Color, ColorOptions> To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
        {
            return Add(new TweenerCore<Color, Color, ColorOptions>(getter, setter, endValue, duration,
                (a, b, t) => new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t)));
        }

        /// <summary>
        /// Shakes a value around where it starts: vibrato*duration random waypoints (at least 2) within the
        /// strength, shrinking towards the end when fadeOut, the last one back at the start. Randomness (0-180)
        /// is how far in degrees each swing may turn from the opposite of the previous one.
        /// </summary>
        public static Tweener Shake(DOGetter<Vector3> getter, DOSetter<Vector3> setter, float duration, Vector3 strength,
            int vibrato = 10, float randomness = 90, bool ignoreZAxis = true, bool fadeOut = true)
        {
            var t = new TweenerCore<Vector3, Vector3[], NoOptions>(getter, setter, null, duration, Waypoints.Offset);
            t.onStartup = () => t.endValue = Waypoints.Shake(duration, strength, vibrato, randomness, ignoreZAxis, fadeOut);
            t.easeType = Ease.Linear;
            return Add(t);
        }

        /// <summary>Moves the value by punch and springs it back and forth around the start, each swing smaller.</summary>
        public static Tweener Punch(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1)
        {
            var t = new TweenerCore<Vector3, Vector3[], NoOptions>(getter, setter, null, duration, Waypoints.Offset);
            t.onStartup = () => t.endValue = Waypoints.Punch(punch, duration, vibrato, elasticity);
            t.easeType = Ease.Linear;
            return Add(t);
        }

        public static Sequence Sequence() { return Add(new Sequence()); }

        internal static T Add<T>(T t) where T : Tween
        {
            active.Add(t);
            if (runner == null)
            {
                var go = new GameObject("[DOTween]");
                go.hideFlags = HideFlags.HideAndDontSave;
                UnityEngine.Object.DontDestroyOnLoad(go);
                runner = go.AddComponent<DOTweenComponent>();
            }
            return t;
        }

        internal static void Remove(Tween t) { active.Remove(t); }

        /// <summary>Advances every playing tween by one frame (called by the runner).</summary>
        internal static void Update()
        {
            foreach (var t in active.ToArray())
            {
                if (!t.active || !t.isPlaying) continue;
                try { t.Advance(Time.deltaTime); }
                catch (Exception e) { Engine.Report(e); }
            }
        }
    }
}
