// Stand-in for DOTween (DG.Tweening): the Transform shortcuts (ShortcutExtensions) and the 2D Toolkit
// clipped-sprite shortcut. Each tween has its transform or sprite as target and dies with it.
using System;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return On(target, DOTween.To(() => target.position, x => target.position = Snap(x, snapping), endValue, duration));
        }

        /// <summary>
        /// This and the other single-axis moves (DOMoveY, DOLocalMoveX, DOLocalMoveY) tween a float
        /// and return a float tweener. DOTween's versions return a Vector3 tweener held to the one
        /// axis by its axis constraint, so options on that constraint have no counterpart here.
        /// </summary>
        public static TweenerCore<float, float, FloatOptions> DOMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return On(target, DOTween.To(() => target.position.x, x => { var p = target.position; p.x = Snap(x, snapping); target.position = p; }, endValue, duration));
        }

        public static TweenerCore<float, float, FloatOptions> DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return On(target, DOTween.To(() => target.position.y, y => { var p = target.position; p.y = Snap(y, snapping); target.position = p; }, endValue, duration));
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return On(target, DOTween.To(() => target.localPosition, x => target.localPosition = Snap(x, snapping), endValue, duration));
        }

        public static TweenerCore<float, float, FloatOptions> DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return On(target, DOTween.To(() => target.localPosition.x, x => { var p = target.localPosition; p.x = Snap(x, snapping); target.localPosition = p; }, endValue, duration));
        }

        public static TweenerCore<float, float, FloatOptions> DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return On(target, DOTween.To(() => target.localPosition.y, y => { var p = target.localPosition; p.y = Snap(y, snapping); target.localPosition = p; }, endValue, duration));
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return On(target, DOTween.To(() => target.localScale, x => target.localScale = x, endValue, duration));
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static TweenerCore<Quaternion, Vector3, QuaternionOptions> DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Rotate(target, () => target.rotation, q => target.rotation = q, endValue, duration, mode);
        }

        public static TweenerCore<Quaternion, Vector3, QuaternionOptions> DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Rotate(target, () => target.localRotation, q => target.localRotation = q, endValue, duration, mode);
        }

        public static Tweener DOPunchPosition(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1, bool snapping = false)
        {
            return On(target, DOTween.Punch(() => target.localPosition, x => target.localPosition = Snap(x, snapping), punch, duration, vibrato, elasticity));
        }

        public static Tweener DOShakePosition(this Transform target, float duration, Vector3 strength, int vibrato = 10, float randomness = 90, bool snapping = false, bool fadeOut = true)
        {
            return On(target, DOTween.Shake(() => target.localPosition, x => target.localPosition = Snap(x, snapping), duration, strength, vibrato, randomness, false, fadeOut));
        }

        public static Tweener DOShakeRotation(this Transform target, float duration, Vector3 strength, int vibrato = 10, float randomness = 90, bool fadeOut = true)
        {
            return On(target, DOTween.Shake(() => target.localEulerAngles, x => target.localRotation = Quaternion.Euler(x), duration, strength, vibrato, randomness, false, fadeOut));
        }

        /// <summary>
        /// Fast turns each axis the short way to endValue; FastBeyond360 goes from the start angles to endValue as
        /// written (360 is a full turn); LocalAxisAdd turns by endValue around the local axes.
        /// </summary>
        static TweenerCore<Quaternion, Vector3, QuaternionOptions> Rotate(Transform target, DOGetter<Quaternion> getter, DOSetter<Quaternion> setter,
            Vector3 endValue, float duration, RotateMode mode)
        {
            Func<Quaternion, Vector3, float, Quaternion> evaluate;
            switch (mode)
            {
                case RotateMode.LocalAxisAdd: evaluate = (s, e, t) => s * Quaternion.Euler(e * t); break;
                case RotateMode.FastBeyond360: evaluate = (s, e, t) => { var a = s.eulerAngles; return Quaternion.Euler(a + (e - a) * t); }; break;
                default:
                    evaluate = (s, e, t) =>
                    {
                        Vector3 a = s.eulerAngles, d = e - a;
                        d = new Vector3(Shortest(d.x), Shortest(d.y), Shortest(d.z));
                        return Quaternion.Euler(a + d * t);
                    };
                    break;
            }
            return On(target, DOTween.Add(new TweenerCore<Quaternion, Vector3, QuaternionOptions>(getter, setter, endValue, duration, evaluate)));
        }

        static float Shortest(float degrees)
        {
            degrees %= 360f;
            if (degrees > 180f) degrees -= 360f;
            if (degrees < -180f) degrees += 360f;
            return degrees;
        }

        internal static T On<T>(object target, T t) where T : Tween { t.target = target; return t; }
        static float Snap(float v, bool snapping) { return snapping ? (float)Math.Round(v) : v; }
        static Vector3 Snap(Vector3 v, bool snapping) { return snapping ? new Vector3(Snap(v.x, true), Snap(v.y, true), Snap(v.z, true)) : v; }
    }

    public static class ShortcutExtensionsTk2d
    {
        /// <summary>Moves the right edge of the sprite's clip rectangle (0..1 of the sprite).</summary>
        public static TweenerCore<float, float, FloatOptions> DOClipRight(this tk2dClippedSprite target, float endValue, float duration)
        {
            return ShortcutExtensions.On(target, DOTween.To(() => target.clipTopRight.x,
                x => { var v = target.clipTopRight; v.x = x; target.clipTopRight = v; }, endValue, duration));
        }
    }
}
