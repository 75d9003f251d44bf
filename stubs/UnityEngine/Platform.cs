// Stand-in for the Unity engine's platform services: application, saved preferences (one file, as
// on a device), resources (the XML tables beside the build), screen and device, scene loading.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using EngineHost;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor, WindowsEditor, IPhonePlayer, Android, WP8Player, tvOS, LinuxPlayer }

    public enum SystemLanguage { Chinese, English, Japanese, Korean, ChineseSimplified, ChineseTraditional, French, German, Spanish, Unknown }

    public static class Application
    {
        public static RuntimePlatform platform { get; internal set; } = RuntimePlatform.Android;
        public static SystemLanguage systemLanguage { get; internal set; } = SystemLanguage.English;
        public static string bundleIdentifier { get; internal set; } = "com.example.game";
        /// <summary>
        /// Always false in this stub, whereas Unity reports true when running in the editor.
        /// </summary>
        public static bool isEditor { get { return false; } }

        /// <summary>Asks the host to end its run after this frame; the game gets OnApplicationQuit first.</summary>
        public static void Quit() { Loop.Quit(); }

        /// <summary>
        /// Only prints the address as a Say line here, while Unity opens it in the system browser.
        /// </summary>
        public static void OpenURL(string url) { Out.Say("[open url] " + url); }

        public static void LoadLevel(int index) { Loop.RequestScene(index, null); }

        public static AsyncOperation LoadLevelAsync(int index)
        {
            var op = new AsyncOperation();
            Loop.RequestScene(index, op);
            return op;
        }
    }

    /// <summary>A scene load in the background: progress stops at 0.9 until activation is allowed.</summary>
    public class AsyncOperation
    {
        public bool allowSceneActivation { get; set; } = true;
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
    }

    /// <summary>Saved key/value pairs, kept in one file that the host names.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        internal static string FilePath;

        internal static void Open(string path)
        {
            FilePath = path;
            values.Clear();
            if (path == null || !File.Exists(path)) return;
            foreach (var line in File.ReadAllLines(path))
            {
                var parts = line.Split('\t');
                if (parts.Length != 3) continue;
                string key = Unescape(parts[0]), raw = Unescape(parts[2]);
                values[key] = parts[1] == "i" ? (object)int.Parse(raw, CultureInfo.InvariantCulture)
                    : parts[1] == "f" ? (object)float.Parse(raw, CultureInfo.InvariantCulture) : raw;
            }
        }

        public static void Save()
        {
            if (FilePath == null) return;
            var sb = new StringBuilder();
            foreach (var kv in values)
            {
                string type = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
                string raw = kv.Value is float f ? f.ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
                sb.Append(Escape(kv.Key)).Append('\t').Append(type).Append('\t').Append(Escape(raw)).Append('\n');
            }
            File.WriteAllText(FilePath, sb.ToString());
        }

        static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n"); }

        static string Unescape(string s)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] == '\\' && i + 1 < s.Length) { i++; sb.Append(s[i] == 't' ? '\t' : s[i] == 'n' ? '\n' : s[i]); }
                else sb.Append(s[i]);
            }
            return sb.ToString();
        }

        public static bool HasKey(string key) { return values.ContainsKey(key); }
        public static void DeleteKey(string key) { values.Remove(key); }
        public static void DeleteAll() { values.Clear(); }
        public static int GetInt(string key, int defaultValue = 0) { return values.TryGetValue(key, out var v) && v is int i ? i : defaultValue; }
        public static float GetFloat(string key, float defaultValue = 0f) { return values.TryGetValue(key, out var v) && v is float f ? f : defaultValue; }
        public static string GetString(string key, string defaultValue = "") { return values.TryGetValue(key, out var v) && v is string s ? s : defaultValue; }
        public static void SetInt(string key, int value) { values[key] = value; }
        public static void SetFloat(string key, float value) { values[key] = value; }
        public static void SetString(string key, string value) { values[key] = value ?? ""; }
    }

    public class TextAsset : Object
    {
        public string text { get; private set; }
        public TextAsset(string text) { this.text = text; }
    }

    public static class Resources
    {
        /// <summary>Reads &lt;path&gt;.xml from the Resources folder copied beside the build.</summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            // Only a TextAsset is loaded here, and only from an .xml file; any other type or a
            // missing file gives null, while Unity loads assets of any type from Resources.
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".xml");
            if (systemTypeInstance != typeof(TextAsset) || !File.Exists(file)) return null;
            return new TextAsset(File.ReadAllText(file)) { name = path };
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 720 by 1280 here, while Unity reports the actual screen size.
        /// </summary>
        public static int width { get { return 720; } }
        public static int height { get { return 1280; } }
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier { get { return "device-" + Environment.MachineName; } }
    }
}
