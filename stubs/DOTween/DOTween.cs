// Stand-in for the DOTween tweening library (DG.Tweening): tweens advanced by the frame loop after LateUpdate, with the
// eases, delays, yoyo loops, unscaled updates, callbacks and kills the game uses. A tween whose target is destroyed
// stops; an exception in a setter or callback ends that tween (logged), as DOTween's safe mode does.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public delegate T DOGetter<out T>();

    public delegate void DOSetter<in T>(T value);

    public enum Ease
    {
        OutQuad,
        InExpo,
        InCirc,
        InOutCubic,
        InOutBounce
    }

    public enum LoopType
    {
        Restart,
        Yoyo
    }

    public abstract class Tween
    {
        public TweenCallback onComplete;
        internal TweenCallback onStart;
        internal object target;
        internal float duration;
        internal float delay;
        internal Ease ease = Ease.OutQuad;
        internal int loops = 1;
        internal LoopType loopType;
        internal bool unscaled;
        internal float elapsed;
        internal bool started;
        internal Action begin;
        internal Action<float> apply;
    }

    /// <summary>Every tween the game makes: a start read when it starts playing, then a value put at each eased position.</summary>
    public sealed class Tweener : Tween
    {
        internal Tweener(object target, float duration, Action begin, Action<float> apply)
        {
            this.target = target;
            this.duration = duration;
            this.begin = begin;
            this.apply = apply;
            DOTween.tweens.Add(this);
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> tweens = new List<Tween>();

        [ModuleInitializer]
        internal static void Register()
        {
            // Tweens advance in the late step here. DOTween advances tweens of its default update
            // type during Update.
            Host.LateStep += Step;
            Host.Cleared += tweens.Clear;
        }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            float from = 0f;
            return new Tweener(null, duration, () => from = getter(), t => setter(from + (endValue - from) * t));
        }

        public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
        {
            int from = 0;
            return new Tweener(null, duration, () => from = getter(), t => setter((int)Math.Round(from + (endValue - from) * t)));
        }

        public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        {
            Vector3 from = Vector3.zero;
            return new Tweener(null, duration, () => from = getter(), t => setter(from + (endValue - from) * t));
        }

        private static void Step()
        {
            foreach (Tween tween in tweens.ToArray())
            {
                if (!tweens.Contains(tween)) continue;
                if (tween.target is UnityEngine.Object o && o == null)
                {
                    tweens.Remove(tween);
                    continue;
                }
                try
                {
                    Advance(tween, tween.unscaled ? Time.unscaledDeltaTime : Time.deltaTime);
                }
                catch (Exception e)
                {
                    tweens.Remove(tween);
                    Debug.LogWarning("DOTween: a tween stopped on " + e);
                }
            }
        }

        private static void Advance(Tween tween, float dt)
        {
            if (tween.delay > 0f)
            {
                tween.delay -= dt;
                if (tween.delay > 0f) return;
                dt = -tween.delay;
            }
            if (!tween.started)
            {
                tween.started = true;
                tween.begin();
                tween.onStart?.Invoke();
            }
            tween.elapsed += dt;
            float total = tween.duration * tween.loops;
            bool done = tween.loops >= 0 && tween.elapsed >= total;
            float time = done ? total : tween.elapsed;
            int loop = tween.duration > 0f ? Math.Min((int)(time / tween.duration), Math.Max(tween.loops - 1, 0)) : 0;
            float t = tween.duration > 0f ? Mathf.Clamp01((time - loop * tween.duration) / tween.duration) : 1f;
            if (tween.loopType == LoopType.Yoyo && loop % 2 == 1) t = 1f - t;
            tween.apply(Eased(tween.ease, t));
            if (!done) return;
            tweens.Remove(tween);
            tween.onComplete?.Invoke();
        }

        /// <summary>Kills the tweens on the target, completing them first if asked; returns how many.</summary>
        internal static int Kill(object target, bool complete)
        {
            List<Tween> found = tweens.FindAll(t => t.target == target);
            foreach (Tween tween in found)
            {
                tweens.Remove(tween);
                if (!complete) continue;
                if (!tween.started) tween.begin();
                tween.apply(tween.loopType == LoopType.Yoyo && tween.loops % 2 == 0 ? 0f : 1f);
                tween.onComplete?.Invoke();
            }
            return found.Count;
        }

        private static float Eased(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.InExpo:
                    return t <= 0f ? 0f : (float)Math.Pow(2, 10 * (t - 1));
                case Ease.InCirc:
                    return 1f - (float)Math.Sqrt(1 - t * t);
                case Ease.InOutCubic:
                    return t < 0.5f ? 4f * t * t * t : 1f - (float)Math.Pow(2 - 2 * t, 3) / 2f;
                case Ease.InOutBounce:
                    return t < 0.5f ? (1f - Bounce(1f - 2f * t)) / 2f : (1f + Bounce(2f * t - 1f)) / 2f;
                default:
                    return t * (2f - t);
            }
        }

        /// <summary>Out-bounce: falls to 1 and bounces three times, each lower.</summary>
        private static float Bounce(float t)
        {
            const float n = 7.5625f;
            const float d = 2.75f;
            if (t < 1f / d) return n * t * t;
            if (t < 2f / d) return n * (t -= 1.5f / d) * t + 0.75f;
            if (t < 2.5f / d) return n * (t -= 2.25f / d) * t + 0.9375f;
            return n * (t -= 2.625f / d) * t + 0.984375f;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.delay = delay;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.loops = loops;
            t.loopType = loopType;
            return t;
        }

        /// <summary>True: on unscaled time, so it runs while the game is paused.</summary>
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
        {
            t.unscaled = isIndependentUpdate;
            return t;
        }

        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onStart = action;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            Vector3 from = Vector3.zero;
            return new Tweener(target, duration, () => from = target.position, t => target.position = Snap(from + (endValue - from) * t, snapping));
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            Vector3 from = Vector3.zero;
            return new Tweener(target, duration, () => from = target.localPosition, t => target.localPosition = Snap(from + (endValue - from) * t, snapping));
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 from = Vector3.zero;
            return new Tweener(target, duration, () => from = target.localScale, t => target.localScale = from + (endValue - from) * t);
        }

        /// <summary>Random offsets around the start position in the xy plane, fading out if asked; back at the start when done.</summary>
        public static Tweener DOShakePosition(this Transform target, float duration, float strength = 1f, int vibrato = 10, float randomness = 90f, bool snapping = false, bool fadeOut = true)
        {
            Vector3 from = Vector3.zero;
            // Vibrato and randomness are ignored in this stub: each frame takes a new random
            // direction. DOTween uses vibrato for the number of shakes and randomness to vary
            // their direction.
            return new Tweener(target, duration, () => from = target.localPosition, t => target.localPosition = Snap(from + Shake(t, strength, fadeOut), snapping));
        }

        public static Tweener DOShakeScale(this Transform target, float duration, float strength = 1f, int vibrato = 10, float randomness = 90f, bool fadeOut = true)
        {
            Vector3 from = Vector3.zero;
            // Here too vibrato and randomness are ignored, unlike DOTween.
            return new Tweener(target, duration, () => from = target.localScale, t => target.localScale = from + Shake(t, strength, fadeOut));
        }

        public static int DOKill(this Component target, bool complete = false)
        {
            return DOTween.Kill(target, complete);
        }

        private static Vector3 Shake(float t, float strength, bool fadeOut)
        {
            if (t >= 1f) return Vector3.zero;
            float angle = UnityEngine.Random.Range(0f, 2f * Mathf.PI);
            float size = strength * (fadeOut ? 1f - t : 1f);
            return new Vector3(Mathf.Cos(angle) * size, Mathf.Sin(angle) * size, 0f);
        }

        private static Vector3 Snap(Vector3 v, bool snapping)
        {
            return snapping ? new Vector3((float)Math.Round(v.x), (float)Math.Round(v.y), (float)Math.Round(v.z)) : v;
        }
    }
}
