// Stand-in for DOTween (DG.Tweening): the tweens the game starts, which really interpolate over
// the engine's frames. The engine stand-in steps them each frame.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    /// <summary>
    /// Only three eases exist here; DOTween has many more, and its default, OutQuad, is this enum's
    /// first value.
    /// </summary>
    public enum Ease { OutQuad, Linear, OutBounce }

    public class Tween
    {
        internal float duration, delay, elapsed;
        internal Ease ease;
        internal Func<Action<float>> begin;
        internal Action<float> apply;
        internal Action onComplete;

        internal float Eased(float t)
        {
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.OutBounce:
                    if (t < 1 / 2.75f) return 7.5625f * t * t;
                    if (t < 2 / 2.75f) return 7.5625f * (t -= 1.5f / 2.75f) * t + 0.75f;
                    if (t < 2.5f / 2.75f) return 7.5625f * (t -= 2.25f / 2.75f) * t + 0.9375f;
                    return 7.5625f * (t -= 2.625f / 2.75f) * t + 0.984375f;
                default: return 1 - (1 - t) * (1 - t);
            }
        }
    }

    public class Tweener : Tween { }

    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();

        /// <summary>
        /// Internal and built around a start callback, unlike DOTween's public To, which takes a
        /// getter, a setter, an end value and a duration.
        /// </summary>
        internal static Tweener To(float duration, Func<Action<float>> begin)
        {
            var t = new Tweener { duration = duration, begin = begin };
            tweens.Add(t);
            return t;
        }

        /// <summary>Advances every tween; a tween takes its start value when its delay has passed.</summary>
        internal static void Step(float deltaTime)
        {
            foreach (Tween t in tweens.ToList())
            {
                t.elapsed += deltaTime;
                if (t.elapsed < t.delay) continue;
                if (t.apply == null) t.apply = t.begin();
                float p = t.duration > 0 ? Math.Min(1, (t.elapsed - t.delay) / t.duration) : 1;
                t.apply(t.Eased(p));
                if (p < 1) continue;
                tweens.Remove(t);
                t.onComplete?.Invoke();
            }
        }

        public static void KillAll() { tweens.Clear(); }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T OnComplete<T>(this T t, Action action) where T : Tween { t.onComplete = action; return t; }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOColor(this Material target, Color to, float duration)
        {
            return DOTween.To(duration, () => { Color from = target.color; return p => target.color = Color.Lerp(from, to, p); });
        }
        public static Tweener DOColor(this Graphic target, Color to, float duration)
        {
            return DOTween.To(duration, () => { Color from = target.color; return p => target.color = Color.Lerp(from, to, p); });
        }
        public static Tweener DOScale(this Transform target, float to, float duration)
        {
            return DOTween.To(duration, () => { Vector3 from = target.localScale; return p => target.localScale = Vector3.Lerp(from, Vector3.one * to, p); });
        }
        public static Tweener DOMove(this Transform target, Vector3 to, float duration)
        {
            return DOTween.To(duration, () => { Vector3 from = target.position; return p => target.position = Vector3.Lerp(from, to, p); });
        }
    }
}
