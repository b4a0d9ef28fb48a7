// Small working replacement of the DOTween library (DG.Tweening), called members only: move, scale,
// fade and colour tweens with SetEase and OnComplete. Tweens advance on the engine stand-in's frames,
// end exactly on their target value, follow the Ease given, run OnComplete once, and stop when their
// target is destroyed.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease { OutQuad, InBack, OutBack }

    public class Tween
    {
        static readonly List<Tween> running = new List<Tween>();
        static bool hooked;

        internal UnityEngine.Object target;
        internal float duration;
        internal float elapsed;
        internal Ease ease = Ease.OutQuad;
        internal Action<float> apply;
        internal TweenCallback onComplete;

        internal static T Start<T>(T tween) where T : Tween
        {
            if (!hooked)
            {
                hooked = true;
                Engine.AfterUpdate += UpdateAll;
            }
            running.Add(tween);
            return tween;
        }

        static void UpdateAll()
        {
            foreach (Tween t in running.ToArray())
            {
                if (t.target == null) { running.Remove(t); continue; }
                t.elapsed += Time.deltaTime;
                bool done = t.elapsed >= t.duration - 1e-5f;
                t.apply(done ? 1f : Evaluate(t.ease, t.elapsed / t.duration));
                if (!done) continue;
                running.Remove(t);
                t.onComplete?.Invoke();
            }
        }

        internal static float Evaluate(Ease ease, float t)
        {
            const float s = 1.70158f;
            switch (ease)
            {
                case Ease.InBack: return t * t * ((s + 1) * t - s);
                case Ease.OutBack: t -= 1; return t * t * ((s + 1) * t + s) + 1;
                default: return -t * (t - 2);
            }
        }
    }

    public class Tweener : Tween { }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
    }

    public static class ShortcutExtensions
    {
        static TweenerCore<T, T, TOptions> To<T, TOptions>(UnityEngine.Object target, float duration, Action<float> apply) where TOptions : struct
        {
            return Tween.Start(new TweenerCore<T, T, TOptions> { target = target, duration = duration, apply = apply });
        }

        static Vector3 Lerp(Vector3 a, Vector3 b, float t) { return a + (b - a) * t; }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMove(this Transform target, Vector3 endValue, float duration)
        {
            // DOTween reads a tween's start value when the tween first starts playing, normally on
            // its next update. Each shortcut here captures it at the moment of the call instead,
            // so a change made later in the same frame is overwritten.
            Vector3 from = target.position;
            return To<Vector3, VectorOptions>(target, duration, k => target.position = Lerp(from, endValue, k));
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 from = target.localPosition;
            return To<Vector3, VectorOptions>(target, duration, k => target.localPosition = Lerp(from, endValue, k));
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMoveX(this Transform target, float endValue, float duration)
        {
            float from = target.localPosition.x;
            return To<Vector3, VectorOptions>(target, duration, k => { Vector3 p = target.localPosition; p.x = from + (endValue - from) * k; target.localPosition = p; });
        }

        /// <summary>
        /// The snapping argument is ignored here. DOTween with snapping set to true rounds the
        /// tweened value to whole numbers.
        /// </summary>
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            float from = target.localPosition.y;
            return To<Vector3, VectorOptions>(target, duration, k => { Vector3 p = target.localPosition; p.y = from + (endValue - from) * k; target.localPosition = p; });
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 from = target.localScale;
            return To<Vector3, VectorOptions>(target, duration, k => target.localScale = Lerp(from, endValue, k));
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, float endValue, float duration)
        {
            return DOScale(target, new Vector3(endValue, endValue, endValue), duration);
        }

        public static TweenerCore<float, float, FloatOptions> DOFade(this CanvasGroup target, float endValue, float duration)
        {
            float from = target.alpha;
            return To<float, FloatOptions>(target, duration, k => target.alpha = from + (endValue - from) * k);
        }

        public static TweenerCore<float, float, FloatOptions> DOFade(this Graphic target, float endValue, float duration)
        {
            float from = target.color.a;
            return To<float, FloatOptions>(target, duration, k => { Color c = target.color; c.a = from + (endValue - from) * k; target.color = c; });
        }

        public static TweenerCore<Color, Color, ColorOptions> DOColor(this Graphic target, Color endValue, float duration)
        {
            Color from = target.color;
            return To<Color, ColorOptions>(target, duration, k => target.color = new Color(
                from.r + (endValue.r - from.r) * k, from.g + (endValue.g - from.g) * k,
                from.b + (endValue.b - from.b) * k, from.a + (endValue.a - from.a) * k));
        }
    }
}

namespace DG.Tweening.Core
{
    public class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct { }
}

namespace DG.Tweening.Plugins.Options
{
    public struct VectorOptions { }
    public struct FloatOptions { }
    public struct ColorOptions { }
}
