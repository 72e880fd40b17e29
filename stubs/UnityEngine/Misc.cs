// Stand-in for the Unity engine: input, application, player preferences kept in a file, logging,
// cursor, screen size and IMGUI labels.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;

namespace UnityEngine
{
    public enum KeyCode
    {
        None,
        Space,
        Escape,
        V
    }

    public enum SystemLanguage
    {
        English,
        Russian
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaLocalAreaNetwork
    }

    public enum CursorLockMode
    {
        None,
        Locked
    }

    public enum TextAnchor
    {
        MiddleCenter
    }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) { return Host.Keys.Contains(key); }

        public static bool GetKeyDown(string name)
        {
            return Enum.TryParse(name, true, out KeyCode key) && GetKeyDown(key);
        }

        public static bool GetMouseButtonDown(int button) { return Host.MouseButtons.Contains(button); }
        public static float GetAxis(string axisName) { return Host.Axes.TryGetValue(axisName, out var v) ? v : 0f; }
    }

    public static class Application
    {
        /// <summary>
        /// Always false in this stub, unlike Unity, which gives true when run inside the editor.
        /// </summary>
        public static bool isEditor { get { return false; } }
        public static SystemLanguage systemLanguage { get { return Host.Language; } }

        public static NetworkReachability internetReachability
        {
            get
            {
                bool online = Host.Online ?? NetworkInterface.GetIsNetworkAvailable();
                return online ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
            }
        }

        /// <summary>
        /// Only logs and sets the host's quit flag, where Unity's player closes the application.
        /// </summary>
        public static void Quit()
        {
            Host.Print("Application: quit");
            Host.QuitRequested = true;
        }

        public static void OpenURL(string url) { Host.Print("Application: open " + url); }
    }

    public static class Debug
    {
        public static void Log(object message) { Host.Print(message?.ToString()); }
    }

    public static class PlayerPrefs
    {
        private static Dictionary<string, object> _values;

        public static string FilePath = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE")
            ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "street-hero-game", "playerprefs.txt");

        private static Dictionary<string, object> Values
        {
            get
            {
                if (_values != null) return _values;
                _values = new Dictionary<string, object>();
                if (!File.Exists(FilePath)) return _values;
                foreach (var parts in File.ReadAllLines(FilePath).Select(l => l.Split('\t')).Where(p => p.Length == 3))
                    _values[parts[0]] = parts[1] == "f" ? float.Parse(parts[2], CultureInfo.InvariantCulture) : (object)int.Parse(parts[2]);
                return _values;
            }
        }

        public static void Reload() { _values = null; }

        public static int GetInt(string key, int defaultValue = 0) { return Values.TryGetValue(key, out var v) && v is int i ? i : defaultValue; }
        public static void SetInt(string key, int value) { Values[key] = value; }
        public static float GetFloat(string key, float defaultValue = 0f) { return Values.TryGetValue(key, out var v) && v is float f ? f : defaultValue; }
        public static void SetFloat(string key, float value) { Values[key] = value; }
        public static void DeleteAll() { Values.Clear(); }

        public static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(FilePath)));
            File.WriteAllLines(FilePath, Values.Select(p => p.Key + "\t" + (p.Value is float f
                ? "f\t" + f.ToString("R", CultureInfo.InvariantCulture) : "i\t" + p.Value)));
        }
    }

    public static class Cursor
    {
        /// <summary>
        /// Plain fields here that lock or hide no cursor, unlike Unity.
        /// </summary>
        public static CursorLockMode lockState;
        public static bool visible = true;
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed, writable sizes, where Unity's read-only values follow the real window.
        /// </summary>
        public static int width = 1280, height = 720;
    }

    public class GUIStyleState
    {
        public Color textColor = Color.black;
    }

    public class GUIStyle
    {
        public TextAnchor alignment;
        public int fontSize;
        public bool wordWrap;
        public GUIStyleState normal = new GUIStyleState();
    }

    public static class GUI
    {
        /// <summary>
        /// Draws nothing: a non-empty text with a visible color is only added to the host's labels,
        /// where Unity draws it.
        /// </summary>
        public static void Label(Rect position, string text, GUIStyle style)
        {
            if (style.normal.textColor.a > 0f && text.Length > 0)
                Host.GuiLabels.Add("label: " + text + " (alpha " + Math.Min(1f, style.normal.textColor.a).ToString("0.00") + ")");
        }
    }
}
