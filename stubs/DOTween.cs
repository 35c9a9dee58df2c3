// Stand-in for DOTween (DG.Tweening): tweens that the frame loop advances by Time.deltaTime, with the
// eases, settings and shortcuts that src/ calls. Every value is carried as a Vector3 internally.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public enum Ease { OutQuad, InQuad, OutCubic, OutBack }

    public class Tween
    {
        internal object target;
        internal Func<Vector3> get;
        internal Action<Vector3> set;
        internal Vector3 from, to;
        internal float duration, elapsed;
        internal bool begun, relative, finished;
        internal Ease ease = Ease.OutQuad;
        internal Action onComplete;

        // The first step reads the start value; the last sets the exact end value before OnComplete.
        internal void Step(float dt)
        {
            if (!begun)
            {
                begun = true;
                from = get();
                if (relative) to = from + to;
            }
            elapsed += dt;
            if (elapsed >= duration)
            {
                set(to);
                finished = true;
                onComplete?.Invoke();
                return;
            }
            set(from + (to - from) * Eval(elapsed / duration));
        }

        float Eval(float t)
        {
            switch (ease)
            {
                case Ease.InQuad: return t * t;
                case Ease.OutCubic: return 1f - (1f - t) * (1f - t) * (1f - t);
                case Ease.OutBack:
                    const float s = 1.70158f;
                    float u = t - 1f;
                    return u * u * ((s + 1f) * u + s) + 1f;
                default: return 1f - (1f - t) * (1f - t);
            }
        }
    }

    public class Tweener : Tween { }

    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();

        public static TweenerCore<float, float, FloatOptions> To(Func<float> getter, Action<float> setter, float endValue, float duration) =>
            Make(new TweenerCore<float, float, FloatOptions>(), null, () => new Vector3(getter(), 0, 0), v => setter(v.x), new Vector3(endValue, 0, 0), duration);

        public static void KillAll() => tweens.ForEach(t => t.finished = true);

        internal static T Make<T>(T tween, object target, Func<Vector3> get, Action<Vector3> set, Vector3 to, float duration) where T : Tween
        {
            tween.target = target;
            tween.get = get;
            tween.set = set;
            tween.to = to;
            tween.duration = duration;
            tweens.Add(tween);
            return tween;
        }

        // Advances every live tween, in the order they were made.
        internal static void Step(float dt)
        {
            foreach (Tween t in tweens.ToArray())
                if (!t.finished) t.Step(dt);
            tweens.RemoveAll(t => t.finished);
        }

        internal static void Kill(object target) => tweens.ForEach(t => t.finished |= ReferenceEquals(t.target, target));
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T OnComplete<T>(this T t, Action action) where T : Tween { t.onComplete = action; return t; }
        public static T SetRelative<T>(this T t, bool isRelative) where T : Tween { t.relative = isRelative; return t; }
    }

    public static class TweenExtensions
    {
        public static YieldInstruction WaitForCompletion(this Tween t) => new TweenWait(t);
        public static bool IsActive(this Tween t) => !t.finished;
        public static void Kill(this Tween t) => t.finished = true;

        sealed class TweenWait : YieldInstruction
        {
            readonly Tween tween;
            public TweenWait(Tween tween) { this.tween = tween; }
            internal override bool Done(float dt) => tween.finished;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform target, float endValue, float duration) => target.DOScale(Vector3.one * endValue, duration);
        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration) =>
            DOTween.Make(new Tweener(), target, () => target.localScale, v => target.localScale = v, endValue, duration);
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration) =>
            DOTween.Make(new Tweener(), target, () => target.position, v => target.position = v, endValue, duration);
        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration) =>
            DOTween.Make(new Tweener(), target, () => target.anchoredPosition, v => target.anchoredPosition = v, endValue, duration);
        public static void DOKill(this Transform target) => DOTween.Kill(target);

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration) =>
            DOTween.Make(new Tweener(), target, () => new Vector3(target.alpha, 0, 0), v => target.alpha = v.x, new Vector3(endValue, 0, 0), duration);
        public static Tweener DOFade(this Graphic target, float endValue, float duration) =>
            DOTween.Make(new Tweener(), target, () => new Vector3(target.color.a, 0, 0),
                v => target.color = new Color(target.color.r, target.color.g, target.color.b, v.x), new Vector3(endValue, 0, 0), duration);
    }
}

namespace DG.Tweening.Core
{
    public class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct { }
}

namespace DG.Tweening.Plugins.Options
{
    public struct FloatOptions { }
}
