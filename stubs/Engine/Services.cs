// Stand-in for Unity's player services: Application, Screen, Time, Input (fed by the host), Debug,
// PlayerPrefs (a JSON file under PERSISTENT_DATA_PATH), Resources (files under Engine.ResourcesRoot),
// WWW (blocking HTTP, redirected to WEB_BASE_URL when set) and the Android bridge (calls are printed).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.Json;

namespace UnityEngine
{
    public static class Application
    {
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        public static bool isEditor { get { return false; } }
        public static string version { get { return "1.0"; } }
        public static int targetFrameRate { get; set; } = -1;
        public static string dataPath { get { return Path.GetFullPath("."); } }
        public static string persistentDataPath
        {
            get
            {
                string p = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                // Unity picks a per-platform folder; here it is the PERSISTENT_DATA_PATH variable,
                // or a persistent folder under the working directory.
                return Path.GetFullPath(string.IsNullOrEmpty(p) ? "persistent" : p);
            }
        }
        public static void LoadLevel(int index) { Engine.LoadLevel(index); }
        public static void LoadLevel(string name) { Engine.LoadLevel(Engine.SceneByName(name)); }
        public static void Quit() { Console.WriteLine("Application.Quit"); Engine.QuitRequested = true; }
        /// <summary>
        /// Only prints; no browser is opened.
        /// </summary>
        public static void OpenURL(string url) { Console.WriteLine("OpenURL " + url); }
    }

    public struct Resolution { public int width, height; }

    public static class Screen
    {
        public static int width { get; private set; } = 1280;
        public static int height { get; private set; } = 720;
        public static float dpi { get { return 160; } }
        public static Resolution currentResolution { get { return new Resolution { width = width, height = height }; } }
        public static void SetResolution(int w, int h, bool fullscreen) { width = w; height = h; }
    }

    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float timeScale { get; set; } = 1;
        public static float maximumDeltaTime { get; set; } = 1f / 3f;
        internal static void Advance(float step)
        {
            unscaledDeltaTime = step;
            unscaledTime += step;
            deltaTime = Math.Min(step * timeScale, maximumDeltaTime);
            time += deltaTime;
        }
        internal static void Reset() { time = 0; unscaledTime = 0; deltaTime = 0; timeScale = 1; maximumDeltaTime = 1f / 3f; }
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> pending = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        static Vector3? click;
        public static Vector3 mousePosition { get; private set; }
        public static Touch[] touches { get { return new Touch[0]; } }

        internal static void Press(KeyCode k) { pending.Add(k); }
        internal static void Click(Vector3 p) { click = p; pending.Add(KeyCode.Mouse0); }
        internal static void NewFrame()
        {
            up.Clear(); up.UnionWith(down);
            down.Clear(); down.UnionWith(pending);
            up.ExceptWith(down);
            pending.Clear();
            if (click.HasValue) { mousePosition = click.Value; click = null; }
        }
        internal static void Reset() { pending.Clear(); down.Clear(); up.Clear(); click = null; mousePosition = Vector3.zero; }

        public static bool GetKeyDown(KeyCode k) { return down.Contains(k); }
        /// <summary>
        /// Same as GetKeyDown here: a key is down for just the frame after Press, so GetKey is not
        /// true while held as it is in Unity.
        /// </summary>
        public static bool GetKey(KeyCode k) { return down.Contains(k); }
        public static bool GetKeyUp(KeyCode k) { return up.Contains(k); }
        public static bool GetKeyDown(string name) { return down.Contains(Parse(name)); }
        static KeyCode Parse(string name)
        {
            switch (name) { case "left": return KeyCode.LeftArrow; case "right": return KeyCode.RightArrow; case "up": return KeyCode.UpArrow; case "down": return KeyCode.DownArrow; }
            // An unknown name gives KeyCode.None and so false, while Unity throws an
            // ArgumentException.
            return Enum.TryParse(name, true, out KeyCode k) ? k : KeyCode.None;
        }
    }

    public static class Debug
    {
        public static bool isDebugBuild { get { return false; } }
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message, Object context = null) { Console.WriteLine("Warning: " + message); }
        public static void LogError(object message, Object context = null) { Console.WriteLine("Error: " + message); }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;
        static string File { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        static Dictionary<string, object> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, object>();
                if (System.IO.File.Exists(File))
                    foreach (JsonProperty p in JsonDocument.Parse(System.IO.File.ReadAllText(File)).RootElement.EnumerateObject())
                        values[p.Name] = p.Value.ValueKind == JsonValueKind.String ? p.Value.GetString()
                            : p.Value.GetRawText().IndexOfAny(new[] { '.', 'e', 'E' }) >= 0 ? (object)p.Value.GetSingle() : p.Value.GetInt32();
                return values;
            }
        }

        internal static void Reload() { values = null; }

        static void Set(string key, object value)
        {
            // Each set rewrites the whole file at once, while Unity writes on PlayerPrefs.Save or
            // at quit.
            Values[key] = value;
            Write();
        }

        static void Write()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            using var stream = new MemoryStream();
            using (var w = new Utf8JsonWriter(stream, new JsonWriterOptions { Indented = true }))
            {
                w.WriteStartObject();
                foreach (var p in values)
                {
                    w.WritePropertyName(p.Key);
                    if (p.Value is string s) w.WriteStringValue(s);
                    else if (p.Value is float f) w.WriteRawValue(f.ToString("0.0######", System.Globalization.CultureInfo.InvariantCulture));
                    else w.WriteNumberValue((int)p.Value);
                }
                w.WriteEndObject();
            }
            System.IO.File.WriteAllBytes(File, stream.ToArray());
        }

        static T Get<T>(string key, T defaultValue) { return Values.TryGetValue(key, out object v) && v is T t ? t : defaultValue; }
        public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
        public static float GetFloat(string key, float defaultValue = 0) { return Get(key, defaultValue); }
        public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value ?? ""); }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }
    }

    public static class Resources
    {
        public static Object Load(string path, Type type)
        {
            string file = Path.Combine(Engine.ResourcesRoot, path);
            // Only a TextAsset from .txt and a Sprite from .png load, and the type must match
            // exactly; Unity also loads other types and files such as .json or .bytes text.
            if (type == typeof(TextAsset) && System.IO.File.Exists(file + ".txt"))
                return new TextAsset(System.IO.File.ReadAllText(file + ".txt")) { name = Path.GetFileName(path) };
            if (type == typeof(Sprite) && System.IO.File.Exists(file + ".png"))
            {
                var tex = new Texture2D(2, 2);
                tex.LoadImage(System.IO.File.ReadAllBytes(file + ".png"));
                Sprite s = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
                s.name = Path.GetFileName(path);
                return s;
            }
            return null;
        }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; }
    }

    /// <summary>The request is made in the constructor (blocking); a coroutine that yields it resumes next frame.</summary>
    public class WWW : IDisposable
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        public byte[] bytes { get; } = new byte[0];
        public string error { get; }
        public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }

        public WWW(string url) : this(url, null, null) { }
        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            try
            {
                var uri = new Uri(url);
                if (uri.IsFile) { bytes = System.IO.File.ReadAllBytes(url.Substring("file://".Length)); return; }
                string b = Environment.GetEnvironmentVariable("WEB_BASE_URL");
                // With WEB_BASE_URL set, the scheme, host and port are replaced and the path and
                // query are kept.
                if (!string.IsNullOrEmpty(b)) uri = new Uri(b.TrimEnd('/') + uri.PathAndQuery);
                var request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, uri);
                if (postData != null) request.Content = new ByteArrayContent(postData);
                foreach (var h in headers ?? new Dictionary<string, string>())
                    if (!request.Headers.TryAddWithoutValidation(h.Key, h.Value)) request.Content?.Headers.TryAddWithoutValidation(h.Key, h.Value);
                // Blocks until the response or the 10-second timeout, unlike Unity's WWW, which
                // downloads in the background and sets isDone.
                HttpResponseMessage response = client.Send(request);
                bytes = response.Content.ReadAsByteArrayAsync().Result;
                if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
            }
            catch (Exception e) { error = e.GetBaseException().Message; }
        }

        public Texture2D texture { get { var t = new Texture2D(2, 2); t.LoadImage(bytes); return t; } }
        public void Dispose() { }
    }

    /// <summary>Stands in for the device's Java side: each call is printed.</summary>
    public class AndroidJavaObject
    {
        internal readonly string className;
        internal readonly object[] args;
        public AndroidJavaObject(string className, params object[] args) { this.className = className; this.args = args; }
        public void Call(string method, params object[] args) { Console.WriteLine(method + " " + string.Join(" ", args.Select(Show))); }
        public T CallStatic<T>(string method, params object[] args)
        {
            // Nothing reaches Java here: Unity returns the Java method's result, while this
            // returns a new AndroidJavaObject only when T is that type.
            object o = typeof(T) == typeof(AndroidJavaObject) ? new AndroidJavaObject(className + "." + method, args) : null;
            return (T)o;
        }
        public T GetStatic<T>(string field) { return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(field) : default; }
        static string Show(object o) { return o is AndroidJavaObject j ? string.Join(" ", j.args.Select(Show)) : Convert.ToString(o); }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
