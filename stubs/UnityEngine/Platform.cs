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
        public const float Step = 1f / 30f;
        internal static double s_time;
        internal static int s_frame;
        public static float deltaTime { get { return Step; } }
        public static float time { get { return (float)s_time; } }
        public static float realtimeSinceStartup { get { return (float)s_time; } }
        public static int frameCount { get { return s_frame; } }
        public static float timeScale = 1f;
    }

    public struct Resolution
    {
        public int width, height, refreshRate;
    }

    public static class Screen
    {
        internal static int s_width = 640, s_height = 960;
        public static int width { get { return s_width; } }
        public static int height { get { return s_height; } }
        public static Resolution currentResolution { get { return new Resolution { width = s_width, height = s_height, refreshRate = 60 }; } }
    }

    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

    public static class Application
    {
        internal static string s_dataPath;
        /// <summary>Ends the console player's run after this frame.</summary>
        public static void Quit() { ConsolePlayer.s_quit = true; }
        public static string persistentDataPath { get { Directory.CreateDirectory(s_dataPath); return s_dataPath; } }
        public static string temporaryCachePath { get { return Path.Combine(persistentDataPath, "cache"); } }
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        public static bool isEditor { get { return false; } }
        public static int targetFrameRate = 30;
        /// <summary>Shown as a native view: "Opened: url".</summary>
        public static void OpenURL(string url) { ConsolePlayer.ShowNative(url); }
    }

    /// <summary>Logs go to standard error, apart from the player's screen output.</summary>
    public static class Debug
    {
        public static void Log(object message) { Console.Error.WriteLine(message); }
        public static void LogWarning(object message) { Console.Error.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
        public static void LogException(Exception e) { Console.Error.WriteLine(e); }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position, deltaPosition;
        public float deltaTime;
        public int tapCount;
        public TouchPhase phase;
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Pause = 19, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127, UpArrow = 273, DownArrow, RightArrow, LeftArrow, Home = 278, End = 279,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12, Menu = 319, Mouse0 = 323, Mouse1, Mouse2
    }

    /// <summary>
    /// One tap from the player: frame 1 a Began touch and mouse button down, frame 2 Ended and
    /// mouse button up. Keys are down for the one frame after the command.
    /// </summary>
    public static class Input
    {
        internal static Touch[] s_touches = new Touch[0];
        internal static KeyCode s_keyDown = KeyCode.None;
        internal static bool s_mouseDown, s_mouseUp, s_mouse;
        internal static Vector3 s_mousePosition;

        public static int touchCount { get { return s_touches.Length; } }
        public static Touch[] touches { get { return (Touch[])s_touches.Clone(); } }
        public static Touch GetTouch(int index) { return s_touches[index]; }
        public static bool multiTouchEnabled = true;
        public static Vector3 mousePosition { get { return s_mousePosition; } }
        public static bool GetMouseButtonDown(int button) { return button == 0 && s_mouseDown; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && s_mouseUp; }
        public static bool GetMouseButton(int button) { return button == 0 && s_mouse; }
        public static bool GetKeyDown(KeyCode key) { return key != KeyCode.None && key == s_keyDown; }
        public static bool GetKey(KeyCode key) { return GetKeyDown(key); }
        public static bool GetKeyUp(KeyCode key) { return false; }
        public static bool anyKeyDown { get { return s_keyDown != KeyCode.None || s_mouseDown; } }
    }

    public enum TouchScreenKeyboardType { Default, ASCIICapable, NumbersAndPunctuation, URL, NumberPad, PhonePad, NamePhonePad, EmailAddress }

    /// <summary>Shown on the screen as Keyboard "text" while open; the player's "keyboard TEXT" sets the text and done.</summary>
    public class TouchScreenKeyboard
    {
        internal static List<TouchScreenKeyboard> s_open = new List<TouchScreenKeyboard>();
        private bool m_active = true;

        public string text;
        public bool done { get; internal set; }
        public bool wasCanceled { get; internal set; }
        public TouchScreenKeyboardType type { get; private set; }
        public static bool hideInput;

        public bool active
        {
            get { return m_active; }
            set { m_active = value; if (!value) s_open.Remove(this); else if (!s_open.Contains(this)) s_open.Add(this); }
        }

        public static bool visible { get { return s_open.Count > 0; } }

        public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType = TouchScreenKeyboardType.Default,
            bool autocorrection = true, bool multiline = false, bool secure = false, bool alert = false, string textPlaceholder = "")
        {
            TouchScreenKeyboard k = new TouchScreenKeyboard { text = text ?? "", type = keyboardType };
            s_open.Add(k);
            return k;
        }
    }
}
