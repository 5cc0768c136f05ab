// Stand-in for DOTween (namespace DG.Tweening): only the tween calls that the UI code makes.
// Tweens run for real over the Unity stand-in's frames, starting on the next frame, with the
// easing curves of easings.net written from their formulas.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease
    {
        Linear,
        InSine, OutSine, InOutSine,
        InQuad, OutQuad, InOutQuad,
        InCubic, OutCubic, InOutCubic,
        InQuart, OutQuart, InOutQuart,
        InQuint, OutQuint, InOutQuint,
        InExpo, OutExpo, InOutExpo,
        InCirc, OutCirc, InOutCirc,
        InElastic, OutElastic, InOutElastic,
        InBack, OutBack, InOutBack,
        InBounce, OutBounce, InOutBounce,
    }

    public class Tween
    {
        internal float duration;
        internal float elapsed;
        internal Ease ease = Ease.OutQuad;
        internal AnimationCurve customEase;
        internal Action<float> apply;
        internal TweenCallback onComplete;

        /// <summary>
        /// Moves the tween on; true once it has ended.
        /// </summary>
        internal bool Advance(float deltaTime)
        {
            elapsed += deltaTime;
            float t = duration > 0 ? Math.Min(elapsed / duration, 1f) : 1f;
            apply(customEase != null ? customEase.Evaluate(t) : EaseManager.Evaluate(ease, t));
            if (t < 1f)
                return false;
            onComplete?.Invoke();
            return true;
        }
    }

    public class Tweener : Tween
    {
    }

    /// <summary>
    /// Runs the tweens each frame, as DOTween's own hidden component does.
    /// </summary>
    public class DOTweenComponent : MonoBehaviour
    {
        private static DOTweenComponent instance;
        private readonly List<Tween> tweens = new List<Tween>();

        internal static Tweener Start(Action<float> apply, float duration)
        {
            if (instance == null)
                instance = new GameObject("[DOTween]").AddComponent<DOTweenComponent>();
            var tween = new Tweener { apply = apply, duration = duration };
            instance.tweens.Add(tween);
            return tween;
        }

        private void Update()
        {
            foreach (Tween tween in tweens.ToArray())
            {
                if (tween.Advance(Time.deltaTime))
                    tweens.Remove(tween);
            }
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            float start = target.alpha;
            return DOTweenComponent.Start(v => target.alpha = start + (endValue - start) * v, duration);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 start = target.localScale;
            return DOTweenComponent.Start(v => target.localScale = start + (endValue - start) * v, duration);
        }

        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration)
        {
            Vector2 start = target.anchoredPosition;
            return DOTweenComponent.Start(v => target.anchoredPosition = start + (endValue - start) * v, duration);
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T tween, Ease ease) where T : Tween
        {
            tween.ease = ease;
            tween.customEase = null;
            return tween;
        }

        public static T SetEase<T>(this T tween, AnimationCurve animCurve) where T : Tween
        {
            tween.customEase = animCurve;
            return tween;
        }

        public static T OnComplete<T>(this T tween, TweenCallback action) where T : Tween
        {
            tween.onComplete = action;
            return tween;
        }
    }

    internal static class EaseManager
    {
        private const float C1 = 1.70158f;

        /// <summary>
        /// Out eases mirror the In ease, 1 - In(1 - t); InOut eases run In over the first half and
        /// its mirror over the second. InOutBack (a larger overshoot) and InOutElastic (a longer
        /// period) have their own constants on easings.net.
        /// </summary>
        internal static float Evaluate(Ease ease, float t)
        {
            string name = ease.ToString();
            if (ease == Ease.Linear)
                return t;
            if (ease == Ease.InOutElastic)
            {
                const float c5 = 2f * MathF.PI / 4.5f;
                if (t == 0f || t == 1f)
                    return t;
                return t < 0.5f
                    ? -(MathF.Pow(2f, 20f * t - 10f) * MathF.Sin((20f * t - 11.125f) * c5)) / 2f
                    : MathF.Pow(2f, -20f * t + 10f) * MathF.Sin((20f * t - 11.125f) * c5) / 2f + 1f;
            }
            if (name.StartsWith("InOut"))
            {
                float back = ease == Ease.InOutBack ? C1 * 1.525f : C1;
                string family = name.Substring(5);
                return t < 0.5f ? In(family, 2f * t, back) / 2f : 1f - In(family, 2f - 2f * t, back) / 2f;
            }
            if (name.StartsWith("Out"))
                return 1f - In(name.Substring(3), 1f - t, C1);
            return In(name.Substring(2), t, C1);
        }

        private static float In(string family, float t, float back)
        {
            switch (family)
            {
                case "Sine": return 1f - MathF.Cos(t * MathF.PI / 2f);
                case "Quad": return t * t;
                case "Cubic": return t * t * t;
                case "Quart": return t * t * t * t;
                case "Quint": return t * t * t * t * t;
                case "Expo": return t == 0f ? 0f : MathF.Pow(2f, 10f * t - 10f);
                case "Circ": return 1f - MathF.Sqrt(1f - t * t);
                case "Back": return (back + 1f) * t * t * t - back * t * t;
                case "Elastic":
                    if (t == 0f || t == 1f)
                        return t;
                    return -MathF.Pow(2f, 10f * t - 10f) * MathF.Sin((10f * t - 10.75f) * (2f * MathF.PI / 3f));
                default: return 1f - OutBounce(1f - t);
            }
        }

        private static float OutBounce(float t)
        {
            const float n1 = 7.5625f;
            const float d1 = 2.75f;
            if (t < 1f / d1)
                return n1 * t * t;
            if (t < 2f / d1)
                return n1 * (t -= 1.5f / d1) * t + 0.75f;
            if (t < 2.5f / d1)
                return n1 * (t -= 2.25f / d1) * t + 0.9375f;
            return n1 * (t -= 2.625f / d1) * t + 0.984375f;
        }
    }
}
