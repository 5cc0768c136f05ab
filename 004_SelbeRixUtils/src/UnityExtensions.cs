using UnityEngine;

namespace SelbeRix.Utils
{
    public static class UnityExtensions
    {
        /// <summary>
        /// Stretches the rect over its whole parent.
        /// </summary>
        public static void ToFull(this RectTransform rectTransform)
        {
            rectTransform.anchorMin = Vector2.zero;
            rectTransform.anchorMax = Vector2.one;
            rectTransform.offsetMin = Vector2.zero;
            rectTransform.offsetMax = Vector2.zero;
        }

        /// <summary>
        /// The object's component of type T, added first when it has none.
        /// </summary>
        public static T GetAddComponent<T>(this GameObject gameObject) where T : Component
        {
            T component = gameObject.GetComponent<T>();
            if (component == null)
            {
                component = gameObject.AddComponent<T>();
            }
            return component;
        }
    }
}
