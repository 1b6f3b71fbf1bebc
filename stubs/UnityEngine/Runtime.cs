// Stand-in for the Unity engine's runtime services: Time, Input, Screen, Debug, Application,
// PlayerPrefs (kept in memory, written to a file under Application.persistentDataPath on Save),
// Resources (text files under <dataPath>/Resources, registered prefabs, and blank placeholder
// sprites and silent placeholder clips for any art or music), WWW for local files, attributes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime;
        public static float time;
        public static float timeScale = 1;
    }

    public static class Input
    {
        internal static bool down, up, held;
        public static Vector3 mousePosition;
        internal static void Clear() { down = up = held = false; mousePosition = Vector3.zero; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && up; }
    }

    /// <summary>The display the scripts lay out for (750 x 1334 design units).</summary>
    public static class Screen
    {
        public static int width = 750;
        public static int height = 1334;
    }

    public static class Debug
    {
        public static void Log(object message) { Engine.Log(message == null ? "Null" : message.ToString()); }
        public static void LogException(Exception e) { Log("Exception: " + e); }
        /// <summary>
        /// Draws nothing here; in Unity the line shows in the editor's Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
    }

    public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer, LinuxEditor }

    public static class Application
    {
        public static string dataPath = ".";
        public static string persistentDataPath = ".";
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
        /// <summary>
        /// Only logs the address; Unity opens it in the system browser.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("(Application) OpenURL " + url); }
    }

    public static class ScreenCapture
    {
        /// <summary>
        /// Only logs the name; Unity writes a PNG file.
        /// </summary>
        public static void CaptureScreenshot(string filename) { Debug.Log("(ScreenCapture) screenshot asked for: " + filename); }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, string> values = new Dictionary<string, string>();
        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

        /// <summary>Reads the save file, one "key\tvalue" a line (tabs and newlines in values escaped).</summary>
        internal static void Load()
        {
            values = new Dictionary<string, string>();
            if (!File.Exists(FilePath)) return;
            foreach (string line in File.ReadAllLines(FilePath))
            {
                int i = line.IndexOf('\t');
                if (i > 0) values[line.Substring(0, i)] = Unescape(line.Substring(i + 1));
            }
        }
        public static void Save()
        {
            File.WriteAllLines(FilePath, values.Select(p => p.Key + "\t" + Escape(p.Value)));
        }
        static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\n", "\\n").Replace("\t", "\\t"); }
        static string Unescape(string s)
        {
            var sb = new System.Text.StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] == '\\' && i + 1 < s.Length) { char c = s[++i]; sb.Append(c == 'n' ? '\n' : c == 't' ? '\t' : c); }
                else sb.Append(s[i]);
            }
            return sb.ToString();
        }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int def) { return values.TryGetValue(key, out string v) && int.TryParse(v, out int i) ? i : def; }
        public static void SetInt(string key, int v) { values[key] = v.ToString(CultureInfo.InvariantCulture); }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string def) { return values.TryGetValue(key, out string v) ? v : def; }
        public static void SetString(string key, string v) { values[key] = v; }
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    /// <summary>Art is not shipped: every sprite is a blank placeholder named after the requested path.</summary>
    public class Sprite : Object { }

    /// <summary>Music is not shipped: every clip is silent, of one fixed length.</summary>
    public class AudioClip : Object
    {
        public static float PlaceholderLength = 30f;
        public float length = PlaceholderLength;
        /// <summary>Stand-in only: the Resources path the clip was loaded from, for the start's `screen`.</summary>
        public string resourcePath;
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> placeholders = new Dictionary<string, Object>();

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
        public static Object Load(string path, Type type)
        {
            if (Engine.resources.TryGetValue(path, out Object o))
            {
                if (type.IsInstanceOfType(o)) return o;
                if (o is GameObject g && typeof(Component).IsAssignableFrom(type)) return g.GetComponent(type);
            }
            string dir = Path.Combine(Application.dataPath, "Resources", Path.GetDirectoryName(path) ?? "");
            if (Directory.Exists(dir) && (type == typeof(TextAsset) || type == typeof(Object)))
                foreach (string f in Directory.GetFiles(dir, Path.GetFileName(path) + ".*"))
                    if (Path.GetFileNameWithoutExtension(f) == Path.GetFileName(path))
                        return new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(f) };
            string key = type.Name + ":" + path;
            if (!placeholders.TryGetValue(key, out o))
            {
                if (type == typeof(Sprite)) o = new Sprite { name = Path.GetFileName(path) };
                else if (type == typeof(AudioClip)) o = new AudioClip { name = Path.GetFileName(path), resourcePath = path };
                else return null;
                placeholders[key] = o;
            }
            return o;
        }
    }

    /// <summary>Reads local files only ("file://" or a plain path); there is no network.</summary>
    public class WWW : IDisposable
    {
        public string text { get; private set; }
        public string error { get; private set; }
        /// <summary>
        /// Always true because the constructor has already read the file; Unity's WWW finishes its
        /// download later.
        /// </summary>
        public bool isDone { get { return true; } }
        public WWW(string url)
        {
            string path = url.StartsWith("file://") ? url.Substring(7) : url;
            try { text = File.ReadAllText(path); }
            catch (Exception e) { error = e.Message; text = ""; }
        }
        public void Dispose() { }
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Class)] public sealed class RequireComponent : Attribute { public RequireComponent(Type t) { } }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// Only logs; Unity replaces the current scene with the named one.
        /// </summary>
        public static void LoadScene(string name) { Debug.Log("(SceneManager) LoadScene " + name); }
    }
}

namespace UnityEngine.Serialization
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class FormerlySerializedAsAttribute : Attribute { public FormerlySerializedAsAttribute(string oldName) { } }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser { bool authenticated { get; } }
}
