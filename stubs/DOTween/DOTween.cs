// Stand-in for DG.Tweening (DOTween): real tweens on transforms, advanced once a frame by the frame loop.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// Only three of DOTween's many eases exist here.
    /// </summary>
    public enum Ease { Linear, OutQuad, OutBack }
    public delegate void TweenCallback();

    /// <summary>
    /// Tweens here have no delay, loops, pausing or restarting, which DOTween's tweens do have, so
    /// IsPlaying below gives the same answer as IsActive.
    /// </summary>
    public abstract class Tween
    {
        internal UnityEngine.Object target;
        internal float duration, elapsed;
        internal Ease ease = Ease.OutQuad;
        internal bool started, active = true;
        internal TweenCallback onComplete;
        internal Action startup;
        internal Action<float> apply;

        internal void Advance(float dt)
        {
            if (!started)
            {
                started = true;
                startup();
            }
            elapsed += dt;
            if (elapsed >= duration)
                Finish();
            else
                apply(DOTween.Evaluate(ease, elapsed / duration));
        }

        // Sets the end value, then OnComplete, as DOTween's auto-kill does.
        internal void Finish()
        {
            if (!started)
            {
                started = true;
                startup();
            }
            apply(DOTween.Evaluate(ease, 1f));
            active = false;
            DOTween.tweens.Remove(this);
            if (onComplete != null)
                onComplete();
        }
    }

    public class Tweener : Tween { }

    public static class DOTween
    {
        internal static readonly List<Tween> tweens = new List<Tween>();

        static DOTween()
        {
            Simulation.OnFrame += Update;
        }

        /// <summary>
        /// Tweens advance from Simulation.OnFrame by Time.deltaTime, not from DOTween's own update
        /// component, and there is no option to run them independently of the timescale.
        /// </summary>
        static void Update()
        {
            foreach (var t in tweens.ToArray())
            {
                if (!t.active)
                    continue;
                // Like DOTween's safe mode: a tween whose target was destroyed dies quietly.
                if (t.target == null)
                {
                    t.active = false;
                    tweens.Remove(t);
                    continue;
                }
                try
                {
                    t.Advance(Time.deltaTime);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }

        internal static Tweener Add(UnityEngine.Object target, float duration, Action startup, Action<float> apply)
        {
            var t = new Tweener { target = target, duration = duration, startup = startup, apply = apply };
            tweens.Add(t);
            return t;
        }

        internal static float Evaluate(Ease ease, float t)
        {
            const float s = 1.70158f;
            switch (ease)
            {
                case Ease.Linear:
                    return t;
                case Ease.OutBack:
                    t -= 1f;
                    return t * t * ((s + 1f) * t + s) + 1f;
                default:
                    return -t * (t - 2f); // OutQuad, DOTween's default
            }
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }
    }

    public static class TweenExtensions
    {
        public static bool IsActive(this Tween t)
        {
            return t != null && t.active;
        }

        public static bool IsPlaying(this Tween t)
        {
            return t != null && t.active;
        }
        // Jumps to the end value and kills the tween.
        public static void Complete(this Tween t)
        {
            if (t != null && t.active)
                t.Finish();
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(Vector3.one * endValue, duration);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            var start = Vector3.zero;
            return DOTween.Add(target, duration, () => start = target.localScale, p => target.localScale = Vector3.LerpUnclamped(start, endValue, p));
        }

        // Swings towards punch and back (the back swing scaled by elasticity), fading out to the start scale.
        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
        {
            var start = Vector3.zero;
            int swings = Math.Max(2, (int)(vibrato * duration));
            return DOTween.Add(target, duration, () => start = target.localScale, p =>
            {
                float osc = Mathf.Sin(Mathf.PI * swings * p) * (1f - p);
                target.localScale = start + punch * (osc < 0 ? osc * Mathf.Clamp01(elasticity) : osc);
            });
        }

        // Moves the anchored position through random points around the start (each turned about 180 degrees
        // from the last, give or take randomness), shrinking when fadeOut, and ends back at the start.
        public static Tweener DOShakeAnchorPos(this RectTransform target, float duration, float strength = 100f, int vibrato = 10,
            float randomness = 90f, bool snapping = false, bool fadeOut = true)
        {
            int n = Math.Max(2, (int)(vibrato * duration));
            var points = new Vector2[n + 1];
            float angle = UnityEngine.Random.Range(0f, 360f);
            for (int i = 1; i < n; i++)
            {
                float len = fadeOut ? strength * (n - i) / n : strength;
                points[i] = new Vector2(Mathf.Cos(angle * Mathf.Deg2Rad), Mathf.Sin(angle * Mathf.Deg2Rad)) * len;
                angle += 180f + UnityEngine.Random.Range(-randomness, randomness);
            }
            var start = Vector2.zero;
            var t = DOTween.Add(target, duration, () => start = target.anchoredPosition, p =>
            {
                float f = Mathf.Clamp01(p) * n;
                int k = Math.Min((int)f, n - 1);
                var v = start + Vector2.Lerp(points[k], points[k + 1], f - k);
                if (snapping)
                    v = new Vector2(Mathf.Round(v.x), Mathf.Round(v.y));
                target.anchoredPosition = v;
            });
            t.ease = Ease.Linear;
            return t;
        }
    }
}
