// Stands in for the engine's device services: Time, Screen, Application, Debug, Input (touches,
// mouse, keys) and the on-screen keyboard. The console player feeds them.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    /// <summary>Every frame lasts a fixed 1/30 s, so runs repeat exactly.</summary>
    public static class Time
    {
        internal const float Step = 1f / 30f;
        internal static double s_time;
        internal static int s_frame;
        public static int frameCount { get { return s_frame; } }
    }

    public struct Resolution
    {
        public int width, height;
    }

    public static class Screen
    {
        internal static int s_width = 640, s_height = 960;
        public static int width { get { return s_width; } }
        public static int height { get { return s_height; } }
        public static Resolution currentResolution { get { return new Resolution { width = s_width, height = s_height }; } }
    }

    public static class Application
    {
        internal static string s_dataPath;
        /// <summary>Ends the console player's run after this frame.</summary>
        public static void Quit() { ConsolePlayer.s_quit = true; }
        public static string persistentDataPath { get { Directory.CreateDirectory(s_dataPath); return s_dataPath; } }
    }

    /// <summary>Logs go to standard error, apart from the player's screen output.</summary>
    public static class Debug
    {
        public static void Log(object message) { Console.Error.WriteLine(message); }
        public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
    }

    public enum TouchPhase { Began, Moved, Ended }

    public struct Touch
    {
        public Vector2 position, deltaPosition;
        public TouchPhase phase;
    }

    public enum KeyCode { None = 0, Escape = 27 }

    /// <summary>
    /// One tap from the player: frame 1 a Began touch and mouse button down, frame 2 Ended.
    /// Keys are down for the one frame after the command.
    /// </summary>
    public static class Input
    {
        internal static Touch[] s_touches = new Touch[0];
        internal static KeyCode s_keyDown = KeyCode.None;
        internal static bool s_mouseDown;
        internal static Vector3 s_mousePosition;

        public static int touchCount { get { return s_touches.Length; } }
        public static Touch GetTouch(int index) { return s_touches[index]; }
        public static Vector3 mousePosition { get { return s_mousePosition; } }
        public static bool GetMouseButtonDown(int button) { return button == 0 && s_mouseDown; }
        public static bool GetKeyDown(KeyCode key) { return key != KeyCode.None && key == s_keyDown; }
    }

    public enum TouchScreenKeyboardType { EmailAddress }

    /// <summary>Shown on the screen as Keyboard "text" while open; the player's "keyboard TEXT" sets the text and done.</summary>
    public class TouchScreenKeyboard
    {
        internal static List<TouchScreenKeyboard> s_open = new List<TouchScreenKeyboard>();
        private bool m_active = true;

        public string text;
        public bool done { get; internal set; }

        public bool active
        {
            get { return m_active; }
            set { m_active = value; if (!value) s_open.Remove(this); }
        }

        public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType)
        {
            TouchScreenKeyboard k = new TouchScreenKeyboard { text = text ?? "" };
            s_open.Add(k);
            return k;
        }
    }
}
