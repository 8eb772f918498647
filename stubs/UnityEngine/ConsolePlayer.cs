// Stands in for the engine's player loop: runs the frames of every game object's behaviours and
// shows the screen as text. Commands come one a line from a TextReader (a terminal or a test).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    public static class ConsolePlayer
    {
        /// <summary>Frames without a screen change (and nothing pending) after which a command is settled.</summary>
        private const int Quiet = 30;
        private const int Cap = 600;

        internal static List<GameObject> s_objects = new List<GameObject>();
        internal static List<Coroutine> s_coroutines = new List<Coroutine>();
        internal static List<WWW> s_downloads = new List<WWW>();
        internal static bool s_quit;

        private class Alert { public string title, message; public Action<bool> onAnswer; }

        private static readonly object s_lock = new object();
        private static List<Action> s_posted = new List<Action>();
        private static List<Alert> s_alerts = new List<Alert>();
        private static List<string> s_natives = new List<string>();
        private static Dictionary<string, MethodInfo> s_methods = new Dictionary<string, MethodInfo>();
        private static bool? s_pause;
        private static int s_tapStage;
        private static Vector2 s_tapPos;
        private static KeyCode s_key;
        private static TextWriter s_out;
        private static string s_screen = "", s_printed;

        static ConsolePlayer() { ReadSettings(); }

        /// <summary>Destroys every object and clears all engine state but the frame count, which never goes back; settings are read again.</summary>
        public static void Reset()
        {
            foreach (GameObject go in s_objects.ToArray()) go.DestroyTree();
            s_objects.Clear(); s_coroutines.Clear(); s_downloads.Clear();
            lock (s_lock) s_posted.Clear();
            s_alerts.Clear(); s_natives.Clear();
            s_quit = false; s_pause = null; s_tapStage = 0; s_key = KeyCode.None; s_screen = "";
            Time.s_time = 0;
            GUI.s_skin = new GUISkin(); GUI.s_controls.Clear(); GUI.s_actKind = null;
            TouchScreenKeyboard.s_open.Clear();
            Input.s_touches = new Touch[0]; Input.s_keyDown = KeyCode.None;
            Input.s_mouseDown = false; Input.s_mousePosition = Vector3.zero;
            ReadSettings();
        }

        private static void ReadSettings()
        {
            int v;
            Screen.s_width = int.TryParse(Environment.GetEnvironmentVariable("PLAYER_WIDTH"), out v) && v > 0 ? v : 640;
            Screen.s_height = int.TryParse(Environment.GetEnvironmentVariable("PLAYER_HEIGHT"), out v) && v > 0 ? v : 960;
            Application.s_dataPath = Environment.GetEnvironmentVariable("PLAYER_DATA") ?? Path.Combine(Path.GetTempPath(), "player-data");
            Resources.s_folder = Environment.GetEnvironmentVariable("PLAYER_RESOURCES") ?? Path.Combine(AppContext.BaseDirectory, "Resources");
        }

        /// <summary>Runs the action on the main thread at the start of the next frame (any thread may call it).</summary>
        public static void Post(Action action)
        {
            lock (s_lock) s_posted.Add(action);
        }

        /// <summary>A native alert, shown as Alert "title": message until the command "answer yes|no".</summary>
        public static void ShowAlert(string title, string message, Action<bool> onAnswer)
        {
            s_alerts.Add(new Alert { title = title, message = message, onAnswer = onAnswer });
        }

        /// <summary>A native view opened by a platform call, shown as "Opened: text" until the next command.</summary>
        public static void ShowNative(string text) { s_natives.Add(text); }

        /// <summary>Runs frames and commands until the end of input, "quit" or Application.Quit.</summary>
        public static void Run(TextReader input, TextWriter output)
        {
            s_out = output;
            s_quit = false;
            s_printed = null;
            Settle();
            string line;
            while (!s_quit && (line = input.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0) continue;
                output.WriteLine("> " + line);
                s_natives.Clear();
                if (Command(line)) Print();
            }
            output.Flush();
            s_out = null;
        }

        private static void Print()
        {
            s_printed = s_screen;
            s_out.WriteLine("--- screen ---");
            s_out.Write(s_screen);
            s_out.Flush();
        }

        /// <summary>Does one command; true when the screen is to be printed again though unchanged.</summary>
        private static bool Command(string line)
        {
            int space = line.IndexOf(' ');
            string cmd = space < 0 ? line : line.Substring(0, space);
            string arg = space < 0 ? "" : line.Substring(space + 1).Trim();
            string[] two = arg.Split(new char[] { ' ' }, 2);
            string rest = two.Length > 1 ? two[1] : "";
            int n;
            switch (cmd)
            {
                case "click":
                    if (!int.TryParse(arg, out n)) n = FindButton(arg);
                    if (n <= 0) return Say("No button " + GUI.Quote(arg));
                    if (!IsControl(n, "Button")) return Say("No button " + n);
                    Act("click", n, "");
                    break;
                case "type":
                    if (!Number(two[0], out n)) return false;
                    if (!IsControl(n, "TextField") && !IsControl(n, "TextArea")) return Say("No text field " + n);
                    Act("type", n, rest);
                    break;
                case "select":
                    int index;
                    if (!Number(two[0], out n) || !Number(rest, out index)) return false;
                    if (!IsControl(n, "Grid")) return Say("No grid " + n);
                    if (index < 0 || index >= int.Parse(GUI.s_controls[n - 1][2])) return Say("No item " + index + " in grid " + n);
                    Act("select", n, index.ToString());
                    break;
                case "key":
                    KeyCode key;
                    if (!Enum.TryParse(arg, true, out key) || !Enum.IsDefined(typeof(KeyCode), key) || char.IsDigit(arg[0])) return Say("Unknown key: " + arg);
                    s_key = key;
                    Settle();
                    break;
                case "tap":
                    GameObject target = null;
                    foreach (GameObject go in s_objects) if (go.name == arg && Visible(go)) target = go;
                    if (target == null) return Say("No visible object " + GUI.Quote(arg));
                    Vector3 p = target.transform.position;
                    s_tapPos = new Vector2(p.x, p.y);
                    s_tapStage = 1;
                    Settle();
                    break;
                case "keyboard":
                    if (TouchScreenKeyboard.s_open.Count == 0) return Say("No keyboard open");
                    TouchScreenKeyboard k = TouchScreenKeyboard.s_open[TouchScreenKeyboard.s_open.Count - 1];
                    k.text = arg;
                    k.done = true;
                    k.active = false;
                    Settle();
                    break;
                case "answer":
                    if (arg != "yes" && arg != "no") return Say("Answer yes or no");
                    if (s_alerts.Count == 0) return Say("No alert open");
                    Alert alert = s_alerts[s_alerts.Count - 1];
                    s_alerts.Remove(alert);
                    bool yes = arg == "yes";
                    if (alert.onAnswer != null) Post(() => alert.onAnswer(yes));
                    Settle();
                    break;
                case "pause":
                case "resume":
                    s_pause = cmd == "pause";
                    Settle();
                    break;
                case "wait":
                    if (!Number(arg, out n)) return false;
                    for (int i = 0; i < n && !s_quit; i++) Frame();
                    break;
                case "screen":
                    return true;
                case "quit":
                    s_quit = true;
                    break;
                default:
                    return Say("Unknown command: " + line);
            }
            return false;
        }

        private static bool Say(string message)
        {
            s_out.WriteLine(message);
            return false;
        }

        private static bool Number(string text, out int n)
        {
            if (int.TryParse(text, out n) && n >= 0) return true;
            Say("Bad number: " + text);
            return false;
        }

        private static bool IsControl(int n, string kind)
        {
            return n >= 1 && n <= GUI.s_controls.Count && GUI.s_controls[n - 1][0] == kind;
        }

        /// <summary>The first button whose label, less any spaces around it, is the text (newlines may be written \n).</summary>
        private static int FindButton(string label)
        {
            for (int i = 0; i < GUI.s_controls.Count; i++)
            {
                string[] c = GUI.s_controls[i];
                string shown = c[1].Substring(1, c[1].Length - 2).Trim();
                if (c[0] == "Button" && (shown == GUI.Escape(label) || shown == label)) return i + 1;
            }
            return 0;
        }

        private static void Act(string kind, int n, string value)
        {
            GUI.s_actKind = kind; GUI.s_actNo = n; GUI.s_actValue = value;
            Settle();
        }

        /// <summary>
        /// Runs frames until the screen has not changed for a while and nothing is pending: posted
        /// actions, downloads, input or a running coroutine. Capped at Cap frames.
        /// </summary>
        private static void Settle()
        {
            int quiet = 0;
            string prev = s_screen;
            for (int i = 0; i < Cap && !s_quit; i++)
            {
                Frame();
                quiet = s_screen == prev ? quiet + 1 : 0;
                prev = s_screen;
                bool pending;
                lock (s_lock) pending = s_posted.Count > 0;
                pending |= s_coroutines.Count > 0 || s_downloads.Count > 0 || s_tapStage != 0 || s_key != KeyCode.None || s_pause.HasValue || GUI.s_actKind != null;
                if (quiet >= Quiet && !pending) break;
            }
        }

        /// <summary>
        /// One frame: downloads end, posted actions, input, Start, Update, coroutines,
        /// OnApplicationPause (to enabled and disabled behaviours, as the engine does), OnGUI; then
        /// the screen text is built and printed if it changed.
        /// </summary>
        private static void Frame()
        {
            Time.s_frame++;
            // Time advances by the fixed Time.Step on each frame, whatever real time has passed,
            // unlike Unity, where Time.time follows the elapsed real time (scaled).
            Time.s_time += Time.Step;
            // Each pending download gets Finish at the start of the next frame and leaves the
            // list, while a real Unity download can take many frames.
            foreach (WWW www in s_downloads.ToArray()) www.Finish();
            s_downloads.Clear();
            List<Action> posted;
            lock (s_lock) { posted = s_posted; s_posted = new List<Action>(); }
            foreach (Action a in posted) Guard(a);
            FeedInput();

            foreach (MonoBehaviour b in Live()) Wake(b);
            foreach (MonoBehaviour b in Live())
                if (b.enabled && !b.m_started && IsLive(b))
                {
                    b.m_started = true;
                    Send(b, "Start");
                }
            Call("Update");
            foreach (Coroutine co in s_coroutines.ToArray())
            {
                if (!co.m_done && IsLive(co.m_owner) && co.Ready()) Guard(co.Step);
                if (co.m_done || !IsLive(co.m_owner)) { co.m_done = true; s_coroutines.Remove(co); }
            }
            if (s_pause.HasValue)
            {
                bool paused = s_pause.Value;
                s_pause = null;
                foreach (MonoBehaviour b in Live()) if (IsLive(b)) Send(b, "OnApplicationPause", paused);
            }
            GUI.s_controls.Clear();
            Call("OnGUI");
            GUI.s_actKind = null;
            s_screen = BuildScreen();
            if (s_out != null && s_screen != s_printed) Print();
        }

        private static void FeedInput()
        {
            Input.s_keyDown = s_key;
            s_key = KeyCode.None;
            Input.s_mouseDown = s_tapStage == 1;
            if (s_tapStage == 0) { Input.s_touches = new Touch[0]; return; }
            Input.s_mousePosition = new Vector3(s_tapPos.x, s_tapPos.y, 0);
            Touch t = new Touch { position = s_tapPos };
            t.phase = s_tapStage == 1 ? TouchPhase.Began : TouchPhase.Ended;
            Input.s_touches = new Touch[] { t };
            s_tapStage = s_tapStage == 1 ? 2 : 0;
        }

        /// <summary>Sends the message to every started, enabled behaviour of the active objects.</summary>
        private static void Call(string message)
        {
            foreach (MonoBehaviour b in Live()) if (b.m_started && b.enabled && IsLive(b)) Send(b, message);
        }

        private static List<MonoBehaviour> Live()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject go in s_objects.ToArray())
                if (go.activeInHierarchy)
                    foreach (Component c in go.m_components) if (c is MonoBehaviour) list.Add((MonoBehaviour)c);
            return list;
        }

        private static bool IsLive(Behaviour b) { return !b.m_destroyed && b.gameObject.activeInHierarchy; }

        /// <summary>Awake once, when the behaviour's object is active.</summary>
        internal static void Wake(Behaviour b)
        {
            if (b.m_awoken || !IsLive(b)) return;
            b.m_awoken = true;
            Send(b, "Awake");
        }

        /// <summary>Calls the named message method (any access level) if the type has one; exceptions are printed.</summary>
        internal static object Send(Component c, string message, params object[] args)
        {
            Type type = c.GetType();
            string key = type.FullName + ":" + message;
            MethodInfo m;
            if (!s_methods.TryGetValue(key, out m))
            {
                for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                    foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (mi.Name == message && mi.GetParameters().Length == args.Length) { m = mi; break; }
                s_methods[key] = m;
            }
            if (m == null) return null;
            try { return m.Invoke(c, args); }
            catch (TargetInvocationException e) { Report(e.InnerException); }
            return null;
        }

        private static void Guard(Action a)
        {
            try { a(); }
            catch (Exception e) { Report(e is TargetInvocationException ? e.InnerException : e); }
        }

        /// <summary>Like the engine, an exception in a script is logged and the frame goes on.</summary>
        private static void Report(Exception e)
        {
            (s_out ?? Console.Error).WriteLine("Exception: " + e.GetType().Name + ": " + e.Message);
            Console.Error.WriteLine(e);
        }

        private static bool Visible(GameObject go)
        {
            Renderer r = go.GetComponent<Renderer>();
            return go.activeInHierarchy && r != null && r.enabled;
        }

        /// <summary>The text of the object's own TextMesh, or of the first shown one below it.</summary>
        private static string TextOf(GameObject go)
        {
            foreach (TextMesh tm in go.GetComponentsInChildren<TextMesh>())
            {
                Renderer r = tm.GetComponent<Renderer>();
                if (!string.IsNullOrEmpty(tm.text) && (r == null || r.enabled)) return tm.text;
            }
            return null;
        }

        private static string BuildScreen()
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < GUI.s_controls.Count; i++)
                sb.Append('[').Append(i + 1).Append("] ").Append(GUI.s_controls[i][0]).Append(' ').Append(GUI.s_controls[i][1]).Append('\n');
            foreach (GameObject go in s_objects)
            {
                if (!Visible(go)) continue;
                string text = TextOf(go);
                sb.Append("* ").Append(go.name).Append(text != null ? " " + GUI.Quote(text) : "").Append('\n');
            }
            foreach (TouchScreenKeyboard k in TouchScreenKeyboard.s_open) sb.Append("Keyboard ").Append(GUI.Quote(k.text)).Append('\n');
            foreach (Alert a in s_alerts) sb.Append("Alert ").Append(GUI.Quote(a.title)).Append(": ").Append(GUI.Escape(a.message)).Append('\n');
            foreach (string n in s_natives) sb.Append("Opened: ").Append(GUI.Escape(n)).Append('\n');
            return sb.ToString();
        }
    }
}
