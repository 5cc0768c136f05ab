// Stand-in for the Unity engine: immediate-mode GUI that draws nothing. GUI.Button answers true
// in the frame in which a click of Host.Click falls inside its rect.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class GUI
    {
        internal static Vector2? click;

        public static int depth { get; set; }

        public static GUISkin skin { get; } = new GUISkin();

        public static void Box(Rect position, string text)
        {
        }

        public static bool Button(Rect position, string text)
        {
            return click.HasValue && position.Contains(click.Value);
        }
    }

    public static class GUILayout
    {
        public static void BeginArea(Rect screenRect)
        {
        }

        public static void EndArea()
        {
        }

        public static void Label(string text, GUIStyle style)
        {
        }

        public static void Space(float pixels)
        {
        }

        public static Vector2 BeginScrollView(Vector2 scrollPosition)
        {
            return scrollPosition;
        }

        public static void EndScrollView()
        {
        }
    }

    public class GUISkin
    {
        private readonly Dictionary<string, GUIStyle> styles = new Dictionary<string, GUIStyle>();

        public GUIStyle GetStyle(string styleName)
        {
            if (!styles.ContainsKey(styleName))
                styles[styleName] = new GUIStyle();
            return styles[styleName];
        }
    }

    public class GUIStyle
    {
        public TextAnchor alignment;

        public GUIStyle()
        {
        }

        public GUIStyle(GUIStyle other)
        {
            alignment = other.alignment;
        }
    }

    public enum TextAnchor
    {
        UpperLeft,
        UpperCenter,
    }
}
