// Stand-in for DOTween (DG.Tweening): the offsets that shake and punch tweens pass through.
using System;
using UnityEngine;

namespace DG.Tweening
{
    internal static class Waypoints
    {
        static int Count(float duration, int vibrato) { return Math.Max(2, (int)(vibrato * duration)); }

        /// <summary>Random swings, each roughly opposite the previous one, the last back at zero.</summary>
        internal static Vector3[] Shake(float duration, Vector3 strength, int vibrato, float randomness, bool ignoreZAxis, bool fadeOut)
        {
            int n = Count(duration, vibrato);
            var points = new Vector3[n];
            float angle = UnityEngine.Random.Range(0f, 360f);
            for (int i = 0; i < n - 1; i++)
            {
                float size = fadeOut ? (n - i) / (float)n : 1f;
                if (i > 0) angle = angle - 180f + UnityEngine.Random.Range(-randomness, randomness);
                float rad = angle * Mathf.Deg2Rad;
                float z = ignoreZAxis ? 0 : (i % 2 == 0 ? 1 : -1) * strength.z;
                points[i] = new Vector3((float)Math.Cos(rad) * strength.x, (float)Math.Sin(rad) * strength.y, z) * size;
            }
            return points;
        }

        /// <summary>The punch first, then swings back and forth, each smaller and scaled by elasticity, ending at zero.</summary>
        internal static Vector3[] Punch(Vector3 punch, float duration, int vibrato, float elasticity)
        {
            int n = Count(duration, vibrato);
            var points = new Vector3[n];
            for (int i = 0; i < n - 1; i++)
                points[i] = punch * ((i % 2 == 0 ? 1f : -elasticity) * (n - i) / n);
            return points;
        }

        /// <summary>Where a value starting at start is at progress t, going linearly through the offsets.</summary>
        internal static Vector3 Offset(Vector3 start, Vector3[] points, float t)
        {
            int n = points.Length;
            float at = Math.Max(0f, Math.Min(1f, t)) * n;
            int seg = Math.Min((int)at, n - 1);
            Vector3 a = seg == 0 ? Vector3.zero : points[seg - 1];
            return start + a + (points[seg] - a) * (at - seg);
        }
    }
}
