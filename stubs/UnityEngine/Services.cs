// Stand-in for Unity's services and small components (engine not available here): Debug, PlayerPrefs, WWW, Application, Resources, Input, Screen, Handheld, assets, audio, particles, colliders, Android bridge.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
    public static class Debug
    {
        static string Text(object m) { return m == null ? "Null" : m.ToString(); }
        public static void Log(object message) { EngineHost.Log(Text(message), LogType.Log); }
        public static void LogWarning(object message) { EngineHost.Log(Text(message), LogType.Warning); }
        public static void LogError(object message) { EngineHost.Log(Text(message), LogType.Error); }
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        internal static void LoadFile(string file)
        {
            values.Clear();
            if (!File.Exists(file)) return;
            foreach (string line in File.ReadAllLines(file))
            {
                string[] p = line.Split('\t');
                if (p.Length != 3) continue;
                string k = Unescape(p[1]), v = Unescape(p[2]);
                values[k] = p[0] == "i" ? int.Parse(v, CultureInfo.InvariantCulture) : p[0] == "f" ? float.Parse(v, CultureInfo.InvariantCulture) : (object)v;
            }
        }
        static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
        static string Unescape(string s)
        {
            StringBuilder b = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] != '\\' || i + 1 == s.Length) { b.Append(s[i]); continue; }
                char c = s[++i];
                b.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
            }
            return b.ToString();
        }

        public static void Save()
        {
            string file = EngineHost.PrefsFile;
            if (file == null) return;
            StringBuilder b = new StringBuilder();
            foreach (var kv in values)
            {
                string t = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
                string v = kv.Value is float f ? f.ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
                b.Append(t).Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(v)).Append('\n');
            }
            File.WriteAllText(file, b.ToString());
        }
        /// <summary>
        /// Each set writes the whole file at once in this stub, while Unity keeps changes in memory
        /// until Save or application quit.
        /// </summary>
        static void Set(string key, object v) { values[key] = v; Save(); }

        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value ?? ""); }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { return values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue) { return values.TryGetValue(key, out object v) && v is float f ? f : defaultValue; }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { return values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
        public static bool HasKey(string key) { return values.ContainsKey(key); }
        public static void DeleteKey(string key) { if (values.Remove(key)) Save(); }
        public static void DeleteAll() { values.Clear(); Save(); }
    }

    // Does the whole GET in the constructor; isDone is true at once.
    public class WWW
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        public bool isDone { get; private set; }
        public string error { get; private set; }
        public string text { get; private set; } = string.Empty;

        public WWW(string url)
        {
            try
            {
                using (HttpResponseMessage r = client.GetAsync(url).GetAwaiter().GetResult())
                {
                    byte[] body = r.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
                    if ((int)r.StatusCode == 200) text = Encoding.UTF8.GetString(body);
                    else error = (int)r.StatusCode + " " + r.ReasonPhrase;
                }
            }
            catch (Exception e) { error = e.InnerException != null ? e.InnerException.Message : e.Message; }
            isDone = true;
        }
    }

    public static class Application
    {
        /// <summary>
        /// Always reports Android here, whereas Unity reports the platform actually running.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static void LoadLevel(string name) { EngineHost.RequestLevel(name); }
        public static AsyncOperation LoadLevelAsync(string name) { return EngineHost.RequestLevel(name); }
        /// <summary>
        /// Only records and logs the URL; Unity opens it in the browser.
        /// </summary>
        public static void OpenURL(string url) { EngineHost.OpenedUrls.Add(url); Debug.Log("OpenURL " + url); }
        /// <summary>
        /// Records the name without writing an image, while Unity saves a PNG of the screen.
        /// </summary>
        public static void CaptureScreenshot(string filename) { EngineHost.Screenshots.Add(filename); Debug.Log("CaptureScreenshot " + filename); }
        /// <summary>
        /// Only sets a flag, whereas Unity closes the player.
        /// </summary>
        public static void Quit() { EngineHost.QuitRequested = true; }
    }

    public static class Resources
    {
        public static Object Load(string path) { return EngineHost.LoadAsset(path, null); }
        public static Object Load(string path, Type systemTypeInstance) { return EngineHost.LoadAsset(path, systemTypeInstance); }
        public static T Load<T>(string path) where T : Object { return (T)EngineHost.LoadAsset(path, typeof(T)); }
    }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) { return EngineHost.keysDown.Contains(key); }
    }

    public static class Screen
    {
        public static int sleepTimeout { get; set; }
    }

    /// <summary>
    /// Counts the call instead of vibrating the device as Unity does.
    /// </summary>
    public static class Handheld { public static void Vibrate() { EngineHost.VibrateCount++; Debug.Log("Vibrate"); } }

    public class TextAsset : Object
    {
        readonly string content;
        public TextAsset(string text) { content = text ?? ""; }
        public string text { get { return content; } }
        public override string ToString() { return content; }
    }

    // A silent placeholder clip.
    public sealed class AudioClip : Object
    {
        public AudioClip(string name) { objName = name; }
    }

    public sealed class AudioSource : Behaviour
    {
        [SerializeField] AudioClip m_Clip;
        [SerializeField] bool m_Mute, m_Loop;
        public AudioClip clip { get { return m_Clip; } set { m_Clip = value; } }
        public bool mute { get { return m_Mute; } set { m_Mute = value; } }
        public bool loop { get { return m_Loop; } set { m_Loop = value; } }
        public bool isPlaying { get; private set; }
        /// <summary>
        /// isPlaying stays true after Play until Stop, since nothing plays; in Unity it turns false
        /// when a non-looping clip ends.
        /// </summary>
        public void Play() { isPlaying = clip != null; }
        public void Stop() { isPlaying = false; }
    }

    public sealed class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public class Collider : Component
    {
        [SerializeField] bool m_Enabled = true;
        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
    }

    public sealed class BoxCollider : Collider
    {
        [SerializeField] Vector3 m_Size = Vector3.one;
        public Vector3 size { get { return m_Size; } set { m_Size = value; } }
    }

    // Calls go to EngineHost.Device(className, method, args), the device stand-in the player installs.
    public class AndroidJavaObject
    {
        internal readonly string className;
        /// <summary>
        /// The arguments are ignored and no Java object is made, unlike Unity, which instantiates
        /// the Java class.
        /// </summary>
        public AndroidJavaObject(string className, params object[] args) { this.className = className; }
        static T Cast<T>(object r) { return r is T t ? t : default(T); }
        object Device(string method, object[] args) { var d = EngineHost.Device; return d == null ? null : d(className, method, args); }
        public void Call(string methodName, params object[] args) { Device(methodName, args); }
        public T Call<T>(string methodName, params object[] args) { return Cast<T>(Device(methodName, args)); }
        public T CallStatic<T>(string methodName, params object[] args)
        {
            object r = Device(methodName, args);
            if (r == null && typeof(T) == typeof(AndroidJavaObject)) r = new AndroidJavaObject(className);
            return Cast<T>(r);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
