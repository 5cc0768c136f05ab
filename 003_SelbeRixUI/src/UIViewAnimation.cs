using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using SelbeRix.Utils;

namespace SelbeRix.UI
{
    /// <summary>
    /// The view effects, each set up under a tag, that ViewManager plays on enter and exit.
    /// </summary>
    public class UIViewAnimation : MonoBehaviour
    {
        [Serializable]
        public class Effect
        {
            public string tag;
            public EffectType type;
            public EffectEase ease;
            public float duration;
            /// <summary>
            /// Used when ease is CustomCurve.
            /// </summary>
            public AnimationCurve curve;
        }

        public List<Effect> effects = new List<Effect>();

        /// <summary>
        /// Plays the effect set up under tag (a leading "@" is ignored). done is called once, when
        /// every part of the effect ends, and never inside this call; with no effect, on the next
        /// frame.
        /// </summary>
        public void Play(string tag, Action done)
        {
            string name = tag.StartsWith("@") ? tag.Substring(1) : tag;
            Effect effect = effects.Find(e => e.tag == name);
            List<Tweener> parts = effect == null ? new List<Tweener>() : StartParts(effect);
            if (parts.Count == 0)
            {
                this.StartCoroutine(DoneNextFrame(done));
                return;
            }
            int running = parts.Count;
            foreach (Tweener part in parts)
            {
                if (effect.ease == EffectEase.CustomCurve)
                    part.SetEase(effect.curve);
                else
                    part.SetEase((Ease)Enum.Parse(typeof(Ease), effect.ease.ToString()));
                part.OnComplete(() =>
                {
                    if (--running == 0 && done != null)
                        done();
                });
            }
        }

        private static IEnumerator DoneNextFrame(Action done)
        {
            yield return null;
            done?.Invoke();
        }

        /// <summary>
        /// From and In effects enter: they start at their start value (alpha 0, scale 0, one screen
        /// off to their side) and end at rest. To and Out effects leave from where the view is to
        /// that end value. Combined names play their parts at once.
        /// </summary>
        private List<Tweener> StartParts(Effect effect)
        {
            var parts = new List<Tweener>();
            string type = effect.type.ToString();
            bool enter = type.StartsWith("From") || type.EndsWith("In");
            if (type.Contains("Fade"))
            {
                CanvasGroup group = gameObject.GetAddComponent<CanvasGroup>();
                if (enter)
                    group.alpha = 0f;
                parts.Add(group.DOFade(enter ? 1f : 0f, effect.duration));
            }
            if (type.Contains("Zoom"))
            {
                if (enter)
                    transform.localScale = Vector3.zero;
                parts.Add(transform.DOScale(enter ? Vector3.one : Vector3.zero, effect.duration));
            }
            Vector2 offset = Offset(type);
            if (offset.x != 0f || offset.y != 0f)
            {
                RectTransform rect = transform as RectTransform;
                if (enter)
                    rect.anchoredPosition = offset;
                parts.Add(rect.DOAnchorPos(enter ? Vector2.zero : offset, effect.duration));
            }
            return parts;
        }

        /// <summary>
        /// One screen width or height towards the side that the effect names.
        /// </summary>
        private static Vector2 Offset(string type)
        {
            if (type.Contains("Right"))
                return new Vector2(Screen.width, 0f);
            if (type.Contains("Left"))
                return new Vector2(-Screen.width, 0f);
            if (type.Contains("Top"))
                return new Vector2(0f, Screen.height);
            if (type.Contains("Bottom"))
                return new Vector2(0f, -Screen.height);
            return Vector2.zero;
        }
    }
}
