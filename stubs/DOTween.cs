// A stand-in for DOTween, not the library: only the DOMove tween that src/ calls, played on the
// Unity stand-in's game time.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        internal static readonly List<(Transform target, Vector3 from, Vector3 to, float duration, double start)> Tweens =
            new List<(Transform, Vector3, Vector3, float, double)>();

        /// <summary>Moves the transform to endValue over duration seconds of game time.</summary>
        public static void DOMove(this Transform target, Vector3 endValue, float duration)
        {
            Tweens.Add((target, target.position, endValue, duration, Engine.Now));
        }

        internal static void Update()
        {
            foreach (var tween in Tweens.ToArray())
            {
                float part = tween.duration <= 0 ? 1 : System.Math.Min(1, (float)(Engine.Now - tween.start) / tween.duration);
                tween.target.position = tween.from + (tween.to - tween.from) * part;
                if (part >= 1 || tween.target.gameObject.IsDestroyed) { Tweens.Remove(tween); }
            }
        }
    }
}
