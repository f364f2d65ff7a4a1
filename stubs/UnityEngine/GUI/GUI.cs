// Stand-in for the Unity engine: the immediate-mode GUI (GUI, GUILayout, GUIStyle, GUIContent, GUISkin).
// Nothing is drawn. Each OnGUI pass records the controls it meets (EngineLoop.GUIControls, last pass),
// and controls answer what the host queued: EngineLoop.ClickGUI(label) makes the next Button/Toggle with
// that label report a click; EngineLoop.TypeGUI(n, text) puts text into the n-th TextField of a pass
// (counted from 0 in drawing order, GUI and GUILayout together).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class GUIContent
    {
        public string text { get; set; }
        public GUIContent() { text = ""; }
        public GUIContent(string text) { this.text = text ?? ""; }
    }

    public class GUIStyleState
    {
        public Color textColor { get; set; } = Color.black;
    }

    public class GUIStyle
    {
        public GUIStyleState normal { get; set; } = new GUIStyleState();
        public TextAnchor alignment { get; set; }
        public int fontSize { get; set; }
        public bool richText { get; set; }
    }

    public sealed class GUISkin : Object
    {
        public GUIStyle label { get; set; } = new GUIStyle();
    }

    public sealed class GUILayoutOption
    {
        internal readonly string m_Kind;
        internal readonly float m_Value;
        internal GUILayoutOption(string kind, float value) { m_Kind = kind; m_Value = value; }
    }

    public static class GUI
    {
        internal static readonly List<string> s_PendingClicks = new List<string>();
        internal static readonly Dictionary<int, string> s_PendingText = new Dictionary<int, string>();
        internal static List<string> s_Controls = new List<string>();
        internal static List<string> s_LastControls = new List<string>();
        static int s_TextIndex;

        public static GUISkin skin { get; set; } = new GUISkin();

        internal static void BeginFrame()
        {
            s_Controls = new List<string>();
            s_TextIndex = 0;
        }

        internal static void EndFrame()
        {
            s_LastControls = s_Controls;
            s_PendingText.Clear();
        }

        static bool Clicked(string label)
        {
            int i = s_PendingClicks.IndexOf(label);
            if (i < 0) return false;
            s_PendingClicks.RemoveAt(i);
            return true;
        }

        internal static bool DoButton(string label)
        {
            s_Controls.Add("Button:" + label);
            return Clicked(label);
        }

        internal static bool DoToggle(bool value, string label)
        {
            if (Clicked(label)) value = !value;
            s_Controls.Add("Toggle:" + label + "=" + value);
            return value;
        }

        internal static string DoTextField(string text)
        {
            int n = s_TextIndex++;
            if (s_PendingText.TryGetValue(n, out string typed)) text = typed;
            s_Controls.Add("TextField#" + n + ":" + text);
            return text;
        }

        internal static void DoLabel(string text) => s_Controls.Add("Label:" + text);

        public static bool Button(Rect position, string text) => DoButton(text);
        public static bool Button(Rect position, GUIContent content) => DoButton(content.text);
        public static bool Button(Rect position, string text, GUIStyle style) => DoButton(text);
        public static bool Toggle(Rect position, bool value, string text) => DoToggle(value, text);
        public static bool Toggle(Rect position, bool value, GUIContent content) => DoToggle(value, content.text);
        public static void Label(Rect position, string text) => DoLabel(text);
        public static void Label(Rect position, string text, GUIStyle style) => DoLabel(text);
        public static void Label(Rect position, GUIContent content) => DoLabel(content.text);
        public static void Box(Rect position, string text) => DoLabel(text);
        public static void Box(Rect position, GUIContent content) => DoLabel(content.text);
        public static string TextField(Rect position, string text) => DoTextField(text);
        public static void BeginGroup(Rect position) { }
        public static void EndGroup() { }
    }

    public static class GUILayout
    {
        public static GUILayoutOption Width(float width) => new GUILayoutOption("Width", width);
        public static GUILayoutOption Height(float height) => new GUILayoutOption("Height", height);
        public static GUILayoutOption MaxWidth(float maxWidth) => new GUILayoutOption("MaxWidth", maxWidth);

        public static bool Button(string text, params GUILayoutOption[] options) => GUI.DoButton(text);
        public static bool Toggle(bool value, string text, params GUILayoutOption[] options) => GUI.DoToggle(value, text);
        public static bool Toggle(bool value, GUIContent content, params GUILayoutOption[] options) => GUI.DoToggle(value, content.text);
        public static void Label(string text, params GUILayoutOption[] options) => GUI.DoLabel(text);
        public static string TextField(string text, params GUILayoutOption[] options) => GUI.DoTextField(text);

        public static float HorizontalScrollbar(float value, float size, float leftValue, float rightValue, params GUILayoutOption[] options) =>
            Mathf.Clamp(value, Math.Min(leftValue, rightValue), Math.Max(leftValue, rightValue));

        public static void BeginHorizontal(params GUILayoutOption[] options) { }
        public static void EndHorizontal() { }
        public static void BeginVertical(params GUILayoutOption[] options) { }
        public static void EndVertical() { }
        /// <summary>
        /// The scroll position comes back exactly as it was given, so a scroll view never scrolls
        /// in this stub; Unity returns the position as changed by the user's scrolling.
        /// </summary>
        public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) => scrollPosition;
        public static void EndScrollView() { }
    }
}
