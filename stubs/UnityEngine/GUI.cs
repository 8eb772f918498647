// Stands in for the engine's immediate-mode GUI (GUI, GUILayout, GUISkin, GUIStyle). Each control
// drawn in a frame gets the next number; the console player prints them and feeds the clicks,
// typed text and grid selections that its commands ask for to the matching control.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    public class RectOffset
    {
        public RectOffset(int left, int right, int top, int bottom) { }
    }

    public class GUIStyleState
    {
        public Color textColor = Color.black;
    }

    public class GUIStyle
    {
        public int fontSize;
        public TextAnchor alignment;
        public bool wordWrap, stretchHeight, stretchWidth;
        public RectOffset padding;
        public GUIStyleState normal = new GUIStyleState();
    }

    public class GUISkin
    {
        public GUIStyle box = new GUIStyle(), label = new GUIStyle(), button = new GUIStyle(), textArea = new GUIStyle();
    }

    public static class GUI
    {
        internal static GUISkin s_skin = new GUISkin();
        internal static List<string[]> s_controls = new List<string[]>();
        /// <summary>The player's pending command: kind ("click", "type", "select"), control number, value.</summary>
        internal static string s_actKind;
        internal static int s_actNo;
        internal static string s_actValue;

        public static GUISkin skin { get { return s_skin; } }

        internal static string Escape(string s)
        {
            return (s ?? "").Replace("\\", "\\\\").Replace("\"", "\\\"").Replace("\n", "\\n").Replace("\t", "\\t");
        }

        internal static string Quote(string s) { return "\"" + Escape(s) + "\""; }

        /// <summary>Numbers a control (kind, shown text, item count); returns the pending action's value when meant for it.</summary>
        internal static string Control(string kind, string shown, string acts, int items = 0)
        {
            s_controls.Add(new string[] { kind, shown, items.ToString() });
            if (s_actKind == acts && s_actNo == s_controls.Count) { s_actKind = null; return s_actValue; }
            return null;
        }

        internal static bool Button(string text) { return Control("Button", Quote(text), "click") != null; }

        internal static string Text(string kind, string text)
        {
            string typed = Control(kind, Quote(text), "type");
            return typed ?? text;
        }

        internal static int Grid(int selected, string[] texts)
        {
            string shown = "";
            for (int i = 0; i < texts.Length; i++) shown += (i > 0 ? " " : "") + i + ":" + Quote(texts[i]) + (i == selected ? "*" : "");
            string picked = Control("Grid", shown, "select", texts.Length);
            return picked != null ? int.Parse(picked) : selected;
        }

        public static string TextArea(Rect position, string text) { return Text("TextArea", text); }

        /// <summary>Printed as Texture "name" WxH.</summary>
        public static void DrawTexture(Rect position, Texture texture)
        {
            if (texture != null) Control("Texture", Quote(texture.name) + " " + texture.width + "x" + texture.height, null);
        }
    }

    public sealed class GUILayoutOption
    {
        internal GUILayoutOption() { }
    }

    /// <summary>No real layout: groups and scroll views only pass through; controls are listed in draw order.</summary>
    public static class GUILayout
    {
        public static GUILayoutOption Width(float w) { return new GUILayoutOption(); }
        public static GUILayoutOption Height(float h) { return new GUILayoutOption(); }
        public static GUILayoutOption MinWidth(float w) { return new GUILayoutOption(); }
        public static GUILayoutOption MaxWidth(float w) { return new GUILayoutOption(); }
        public static GUILayoutOption MinHeight(float h) { return new GUILayoutOption(); }

        public static void Space(float pixels) { }
        public static void BeginHorizontal(params GUILayoutOption[] options) { }
        public static void EndHorizontal() { }
        public static void BeginVertical(params GUILayoutOption[] options) { }
        public static void BeginVertical(string style, params GUILayoutOption[] options) { }
        public static void EndVertical() { }
        public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) { return scrollPosition; }
        public static void EndScrollView() { }

        public static bool Button(string text, params GUILayoutOption[] options) { return GUI.Button(text); }
        public static void Label(string text, params GUILayoutOption[] options) { GUI.Control("Label", GUI.Quote(text), null); }
        public static void Box(string text, params GUILayoutOption[] options) { GUI.Control("Box", GUI.Quote(text), null); }
        public static string TextField(string text, params GUILayoutOption[] options) { return GUI.Text("TextField", text); }
        public static int SelectionGrid(int selected, string[] texts, int xCount, params GUILayoutOption[] options) { return GUI.Grid(selected, texts); }
    }

    public static class GUILayoutUtility
    {
        /// <summary>A rect of the asked size at the origin (there is no real layout).</summary>
        public static Rect GetRect(float width, float height, params GUILayoutOption[] options) { return new Rect(0, 0, width, height); }
    }
}
