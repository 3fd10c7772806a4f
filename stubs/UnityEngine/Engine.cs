// Stand-in for the rest of the Unity engine that the scripts call (Time, Screen, Application,
// Debug, Input, PlayerPrefs, the inspector attributes, Animator, audio, particles, sprites, canvas,
// colliders, Rigidbody, Physics and WWW); not Unity itself. There is no physics engine: the host's
// part delivers trigger and collision messages with SendMessage.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime;
        public static float time;
        public static float timeScale = 1;
    }

    public static class Screen
    {
        /// <summary>
        /// A plain field that the host's part may set, put back to 1080 by EngineHost.Reset;
        /// Unity's Screen.width is read-only and reports the real screen.
        /// </summary>
        public static int width = 1080;
    }

    public enum RuntimePlatform { LinuxPlayer, IPhonePlayer, OSXPlayer }

    public static class Application
    {
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
        public static int targetFrameRate;
        public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            // Besides the console, each message is kept in EngineHost.log, formatted with the
            // invariant culture, so the host's part can check what was logged; Unity keeps no such
            // list.
            EngineHost.log.Add(Convert.ToString(message, CultureInfo.InvariantCulture));
            Console.WriteLine(message);
        }
    }

    public enum KeyCode { A, B, D, F, G, H, J, N, S, V, Escape }

    // The host's part feeds keys and mouse buttons; a press counts as "down" in the next frame only.
    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), pressed = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
        static readonly HashSet<int> mouseHeld = new HashSet<int>(), mousePressed = new HashSet<int>(), mouseDown = new HashSet<int>();

        public static void SetKey(KeyCode key, bool isHeld)
        {
            if (isHeld && held.Add(key)) pressed.Add(key);
            if (!isHeld) held.Remove(key);
        }

        public static void SetMouseButton(int button, bool isHeld)
        {
            if (isHeld && mouseHeld.Add(button)) mousePressed.Add(button);
            if (!isHeld) mouseHeld.Remove(button);
        }

        public static bool GetKey(KeyCode key) { return held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        public static bool GetMouseButtonDown(int button) { return mouseDown.Contains(button); }

        internal static void BeginFrame()
        {
            down.Clear(); down.UnionWith(pressed); pressed.Clear();
            mouseDown.Clear(); mouseDown.UnionWith(mousePressed); mousePressed.Clear();
        }

        internal static void Clear()
        {
            held.Clear(); pressed.Clear(); down.Clear();
            mouseHeld.Clear(); mousePressed.Clear(); mouseDown.Clear();
        }
    }

    // A key-value store written to a file by Save and read back at the next start. The file is
    // PLAYERPREFS_FILE, or playerprefs.json in the working folder.
    public static class PlayerPrefs
    {
        static Dictionary<string, object> store;

        static string FilePath { get { return Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "playerprefs.json"; } }

        static Dictionary<string, object> Store
        {
            get
            {
                if (store == null)
                {
                    store = new Dictionary<string, object>();
                    if (File.Exists(FilePath))
                        foreach (var entry in JsonSerializer.Deserialize<Dictionary<string, string[]>>(File.ReadAllText(FilePath)))
                            store[entry.Key] = entry.Value[0] == "int" ? int.Parse(entry.Value[1], CultureInfo.InvariantCulture)
                                : entry.Value[0] == "float" ? (object)float.Parse(entry.Value[1], CultureInfo.InvariantCulture) : entry.Value[1];
                }
                return store;
            }
        }

        public static void SetInt(string key, int value) { Store[key] = value; }
        public static void SetFloat(string key, float value) { Store[key] = value; }
        public static void SetString(string key, string value) { Store[key] = value; }

        static T Get<T>(string key, T defaultValue)
        {
            object value;
            return Store.TryGetValue(key, out value) && value is T ? (T)value : defaultValue;
        }

        public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
        public static float GetFloat(string key, float defaultValue = 0) { return Get(key, defaultValue); }
        public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
        public static bool HasKey(string key) { return Store.ContainsKey(key); }
        public static void DeleteKey(string key) { Store.Remove(key); }
        public static void DeleteAll() { store = new Dictionary<string, object>(); }

        public static void Save()
        {
            var saved = Store.ToDictionary(p => p.Key, p => new[] {
                p.Value is int ? "int" : p.Value is float ? "float" : "string",
                Convert.ToString(p.Value, CultureInfo.InvariantCulture) });
            // Only Save writes the file; Unity also writes the preferences to disk when the
            // application quits, which nothing here does.
            File.WriteAllText(FilePath, JsonSerializer.Serialize(saved));
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }

    [AttributeUsage(AttributeTargets.Field)]
    public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    // Keeps its parameters and a current state that the host's part sets with Play.
    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        string state = "";

        public void SetFloat(string name, float value) { parameters[name] = value; }
        public void SetBool(string name, bool value) { parameters[name] = value; }
        /// <summary>
        /// A trigger is stored as true and stays set, as nothing here consumes it; Unity's Animator
        /// resets a trigger when a transition uses it.
        /// </summary>
        public void SetTrigger(string name) { parameters[name] = true; }
        public bool GetBool(string name) { object v; return parameters.TryGetValue(name, out v) && (bool)v; }
        public void Play(string stateName) { state = stateName; }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(state); }
    }

    public struct AnimatorStateInfo
    {
        readonly string state;
        public AnimatorStateInfo(string state) { this.state = state; }
        public bool IsName(string name) { return state == name; }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// isPlaying stays true until Stop, as no clip is actually played; in Unity it turns false
        /// when a non-looping clip ends.
        /// </summary>
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public class Sprite : Object { }

    public class Canvas : Behaviour { }

    public class Collider : Behaviour { }

    public class Collision
    {
        public Collision(Collider collider) { this.collider = collider; }
        public Collider collider { get; private set; }
        public GameObject gameObject { get { return collider.gameObject; } }
    }

    // Moves its transform by velocity each fixed step; rotation is set at once.
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        /// <summary>
        /// useGravity has no effect: only the velocity moves the body, and nothing here changes the
        /// velocity, unlike Unity, where gravity accelerates the body.
        /// </summary>
        public bool useGravity = true;
        public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }
    }

    public struct RaycastHit { }

    public static class Physics
    {
        // No physics engine: there is nothing for this to act on.
        public static void IgnoreCollision(Collider collider1, Collider collider2) { }
    }

    // A real download (http, https or file). WWW_ORIGIN replaces scheme and host of every address,
    // e.g. file:///path/to/stubs/server or http://127.0.0.1:8000.
    public class WWW
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(20) };
        readonly Task<string> download;
        string failure;

        public WWW(string url)
        {
            string origin = Environment.GetEnvironmentVariable("WWW_ORIGIN");
            if (!string.IsNullOrEmpty(origin)) url = origin.TrimEnd('/') + new Uri(url).PathAndQuery;
            this.url = url;
            // A file is read at once; a web address downloads while frames run.
            download = url.StartsWith("file:") ? Task.FromResult(Fetch(url)) : Task.Run(() => Fetch(url));
        }

        public string url { get; private set; }
        public bool isDone { get { return download.IsCompleted; } }
        public string text { get { return download.Result ?? ""; } }
        public string error { get { download.Wait(); return failure; } }

        string Fetch(string address)
        {
            try
            {
                var uri = new Uri(address);
                if (uri.IsFile) return File.ReadAllText(uri.LocalPath);
                HttpResponseMessage response = client.GetAsync(uri).Result;
                if (!response.IsSuccessStatusCode) failure = (int)response.StatusCode + " " + response.ReasonPhrase;
                return response.Content.ReadAsStringAsync().Result;
            }
            catch (Exception e)
            {
                failure = (e.InnerException ?? e).Message;
                return null;
            }
        }
    }
}
