// Stand-in for DOTween (DG.Tweening.Core): the getter/setter delegates, the typed tweener and the hidden
// runner object that advances the tweens on the engine's frames.
using System;
using UnityEngine;

namespace DG.Tweening.Core
{
    public delegate T DOGetter<T>();
    public delegate void DOSetter<T>(T pNewValue);

    /// <summary>Tweens a value read by getter from where it is at startup to endValue, written by setter.</summary>
    public class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct
    {
        public T1 startValue;
        public T2 endValue;
        public DOGetter<T1> getter;
        public DOSetter<T1> setter;
        internal Func<T1, T2, float, T1> evaluate;
        internal Action onStartup;

        internal TweenerCore(DOGetter<T1> getter, DOSetter<T1> setter, T2 endValue, float duration, Func<T1, T2, float, T1> evaluate)
        {
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            this.duration = duration;
            this.evaluate = evaluate;
        }

        internal override void Startup()
        {
            startValue = getter();
            onStartup?.Invoke();
        }

        internal override void ApplyAt(int prevLoop, double prevPosition)
        {
            setter(evaluate(startValue, endValue, EasedProgress()));
        }
    }

    /// <summary>The hidden object whose frames drive every tween.</summary>
    public class DOTweenComponent : MonoBehaviour
    {
        /// <summary>
        /// Tweens advance only in the engine's Update pass here, while DOTween's runner also drives
        /// tweens set to update in LateUpdate or FixedUpdate.
        /// </summary>
        void Update() { DOTween.Update(); }
    }
}

namespace DG.Tweening.Core.Easing
{
    public static class EaseManager
    {
        /// <summary>
        /// Back eases here always overshoot by this fixed amount, while DOTween lets a SetEase call
        /// give its own overshoot, with 1.70158 as the default.
        /// </summary>
        const float Overshoot = 1.70158f;

        /// <summary>Eased 0..1 value at time of duration (Back and Elastic go beyond the ends).</summary>
        public static float Evaluate(Ease ease, float time, float duration)
        {
            double t = Math.Max(0, Math.Min(1, time / duration));
            switch (ease)
            {
                case Ease.InSine: return (float)(1 - Math.Cos(t * Math.PI / 2));
                case Ease.OutSine: return (float)Math.Sin(t * Math.PI / 2);
                case Ease.InOutSine: return (float)(-0.5 * (Math.Cos(Math.PI * t) - 1));
                case Ease.InQuad: return (float)(t * t);
                case Ease.OutQuad: return (float)(-t * (t - 2));
                case Ease.InOutQuad: return (float)(t < 0.5 ? 2 * t * t : -1 + (4 - 2 * t) * t);
                case Ease.InQuart: return (float)(t * t * t * t);
                case Ease.OutQuart: return (float)(1 - Math.Pow(t - 1, 4));
                case Ease.OutExpo: return t >= 1 ? 1 : (float)(1 - Math.Pow(2, -10 * t));
                case Ease.InBack: return (float)(t * t * ((Overshoot + 1) * t - Overshoot));
                case Ease.OutBack: t -= 1; return (float)(t * t * ((Overshoot + 1) * t + Overshoot) + 1);
                case Ease.OutElastic:
                    if (t <= 0 || t >= 1) return (float)t;
                    const double period = 0.3;
                    return (float)(Math.Pow(2, -10 * t) * Math.Sin((t - period / 4) * (2 * Math.PI) / period) + 1);
                default: return (float)t;
            }
        }
    }
}

namespace DG.Tweening.Plugins.Options
{
    public struct NoOptions { }
    public struct FloatOptions { }
    public struct VectorOptions { }
    public struct ColorOptions { }
    public struct QuaternionOptions { }
}
