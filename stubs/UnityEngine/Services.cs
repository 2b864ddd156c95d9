// Engine stand-in (not Unity): time, screen, input, application, logging, preferences, resources,
// sound, animation, rendering settings, and the plain device stand-ins (Handheld, Android, Network).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1;
        public static float time { get; private set; }
        /// <summary>Frames are a fixed 1/60 s, times timeScale.</summary>
        public static float deltaTime => timeScale / 60f;
        internal static void Advance() => time += deltaTime;
        internal static void Reset() { time = 0; timeScale = 1; }
    }

    public static class Screen
    {
        public static int width { get; set; } = 1280;
        public static int height { get; set; } = 720;
    }

    public enum KeyCode { None, Escape }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    /// <summary>Input as the host sets it: keys down for one frame, axes, tilt, one touch.</summary>
    public static class Input
    {
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static Touch? touch;
        public static Vector3 acceleration { get; set; }
        public static Touch[] touches => touch == null ? new Touch[0] : new[] { touch.Value };

        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out var v) ? v : 0;

        public static void PressKey(KeyCode key) => keysDown.Add(key);
        public static void SetAxis(string axisName, float value) => axes[axisName] = value;

        /// <summary>A touch held at a point given from the top-left corner, as the GUI measures.</summary>
        public static void TouchAt(float x, float y) => touch = new Touch { position = new Vector2(x, Screen.height - y), phase = TouchPhase.Began };

        public static void ReleaseTouch()
        {
            if (touch is Touch t) touch = new Touch { position = t.position, phase = TouchPhase.Ended };
        }

        internal static void EndFrame()
        {
            keysDown.Clear();
            GUI.click = null;
            if (touch is Touch t) touch = t.phase == TouchPhase.Ended ? null : new Touch { position = t.position, phase = TouchPhase.Stationary };
        }

        internal static void Reset()
        {
            keysDown.Clear();
            axes.Clear();
            touch = null;
            acceleration = Vector3.zero;
        }
    }

    public static class Application
    {
        /// <summary>The level loads at the end of the frame.</summary>
        public static void LoadLevel(int index) => Engine.pendingLevel = index;
        /// <summary>
        /// Unity opens the address in a browser. This stub only outputs it as a "url" line.
        /// </summary>
        public static void OpenURL(string url) => Engine.Output("url " + url);

        /// <summary>
        /// Unity closes the player. This stub only sets a flag and outputs "quit".
        /// </summary>
        public static void Quit()
        {
            Engine.quitRequested = true;
            Engine.Output("quit");
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Engine.Output("log " + message);
    }

    /// <summary>A text file, one key=value a line, at $PLAYERPREFS (default PlayerPrefs.txt).</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;

        static Dictionary<string, string> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, string>();
                if (File.Exists(Path()))
                    foreach (var line in File.ReadAllLines(Path()))
                    {
                        int eq = line.IndexOf('=');
                        if (eq > 0) values[line.Substring(0, eq)] = line.Substring(eq + 1);
                    }
                return values;
            }
        }

        static string Path() => Environment.GetEnvironmentVariable("PLAYERPREFS") is { Length: > 0 } p ? p : "PlayerPrefs.txt";
        internal static void Reload() => values = null;

        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out var v) && int.TryParse(v, out var i) ? i : defaultValue;
        public static string GetString(string key) => Values.TryGetValue(key, out var v) ? v : "";
        public static void SetInt(string key, int value) => Values[key] = value.ToString();
        /// <summary>
        /// Unity stores newlines as given. This stub turns each one into a space, so every entry
        /// stays on one line of the file.
        /// </summary>
        public static void SetString(string key, string value) => Values[key] = value.Replace('\n', ' ');
        /// <summary>
        /// Only this call writes the file here. Unity also writes preferences when the application
        /// quits.
        /// </summary>
        public static void Save() => File.WriteAllLines(Path(), Values.Select(kv => kv.Key + "=" + kv.Value));
    }

    /// <summary>Assets from the Resources folder beside the program: PNG files as textures, others as materials.</summary>
    public static class Resources
    {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        public static Object Load(string path)
        {
            if (loaded.TryGetValue(path, out var asset)) return asset;
            var dir = System.IO.Path.Combine(AppContext.BaseDirectory, "Resources");
            var file = Directory.Exists(dir) ? Directory.GetFiles(dir, path + ".*").FirstOrDefault() : null;
            if (file != null) asset = file.EndsWith(".png") ? new Texture2D { name = path } : new Material(path);
            return loaded[path] = asset;
        }
    }

    public class AudioClip : Object { }

    public static class AudioListener
    {
        public static float volume = 1;
        public static bool pause;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float pitch = 1;
        /// <summary>
        /// Nothing is heard: playing only outputs the clip's name, where Unity plays the sound.
        /// </summary>
        public void Play() => Engine.Output("sound " + clip);
        public void PlayOneShot(AudioClip oneShot) => Engine.Output("sound " + oneShot);
    }

    public class AnimationClip : Object { }

    public class AnimationState
    {
        public string name;
        public float speed = 1;
        public bool enabled;
    }

    /// <summary>Clips by name, the default clip playing on its own, and the states to enumerate.</summary>
    public class Animation : Behaviour, IEnumerable
    {
        List<AnimationState> states = new List<AnimationState>();
        public AnimationClip clip;

        /// <summary>
        /// The clip argument is ignored and only a named state is made. In Unity, that name would
        /// play the given clip.
        /// </summary>
        public void AddClip(AnimationClip added, string newName) => states.Add(new AnimationState { name = newName });
        public AnimationState this[string stateName] => states.FirstOrDefault(s => s.name == stateName);

        public bool Play(string animationName)
        {
            foreach (var s in states) s.enabled = s.name == animationName;
            return this[animationName] != null;
        }

        public IEnumerator GetEnumerator() => states.GetEnumerator();

        internal override void Awaken()
        {
            if (clip != null && !states.Any(s => s.enabled)) Play(clip.name);
        }

        internal override Component Clone()
        {
            var copy = (Animation)base.Clone();
            copy.states = states.Select(s => new AnimationState { name = s.name, speed = s.speed, enabled = s.enabled }).ToList();
            return copy;
        }
    }

    /// <summary>Named float and texture-offset properties, kept as they are set.</summary>
    public class Material : Object
    {
        internal readonly SortedDictionary<string, string> values = new SortedDictionary<string, string>();
        public Material(string name) { this.name = name; }
        public void SetFloat(string property, float value) => values[property] = value.ToString("0.###");
        public void SetTextureOffset(string property, Vector2 offset) => values[property + ".offset"] = $"{offset.x:0.###},{offset.y:0.###}";
        public override string ToString() => string.Join(" ", new[] { name }.Concat(values.Select(kv => kv.Key + "=" + kv.Value)));

        internal Material Copy()
        {
            var m = new Material(name);
            foreach (var kv in values) m.values[kv.Key] = kv.Value;
            return m;
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material[] materials = { new Material("Default") };
        /// <summary>
        /// Unity's material getter hands back a copy owned by this renderer. This stub returns the
        /// shared first entry itself.
        /// </summary>
        public Material material { get => materials[0]; set => materials[0] = value; }

        internal override Component Clone()
        {
            var copy = (Renderer)base.Clone();
            copy.materials = materials.Select(m => m.Copy()).ToArray();
            return copy;
        }
    }

    public static class RenderSettings
    {
        public static Material skybox;
        public static Color fogColor;
        public static float fogDensity;
        internal static void Reset() { skybox = null; fogColor = default; fogDensity = 0; }
    }

    public enum AndroidActivityIndicatorStyle { DontShow = -1, Large = 0, InversedLarge = 1, Small = 2, InversedSmall = 3 }

    /// <summary>Device stand-in: there is no activity indicator to show.</summary>
    public static class Handheld
    {
        public static void SetActivityIndicatorStyle(AndroidActivityIndicatorStyle style) { }
        public static void StartActivityIndicator() { }
    }

    /// <summary>Android stand-in: records what is set on a Java object; a started activity prints its intent.</summary>
    public class AndroidJavaObject
    {
        readonly string className;
        readonly List<string> settings = new List<string>();
        /// <summary>
        /// The constructor arguments are ignored here. Unity passes them to the Java constructor.
        /// </summary>
        public AndroidJavaObject(string className, params object[] args) { this.className = className; }

        /// <summary>
        /// Nothing runs in Java: the call is only recorded. The object itself comes back when it
        /// fits T, otherwise default.
        /// </summary>
        public T Call<T>(string methodName, params object[] args)
        {
            settings.Add(methodName == "putExtra" ? args[0] + "=" + args[1] : methodName.Replace("set", "").ToLower() + "=" + args[0]);
            return this is T self ? self : default;
        }

        public void Call(string methodName, params object[] args)
        {
            if (methodName == "startActivity" && args[0] is AndroidJavaObject intent)
                Engine.Output("android " + string.Join(" ", new[] { intent.className }.Concat(intent.settings)));
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        static readonly Dictionary<string, string> constants = new Dictionary<string, string>
        {
            ["ACTION_SEND"] = "android.intent.action.SEND",
            ["EXTRA_TEXT"] = "android.intent.extra.TEXT",
        };
        readonly string name;
        public AndroidJavaClass(string className) : base(className) { name = className; }

        /// <summary>
        /// Unity reads the real static field. This stub knows two string constants, gives
        /// "class.field" for other string fields, and returns a new recording object for any other
        /// type.
        /// </summary>
        public T GetStatic<T>(string fieldName) => (T)(typeof(T) == typeof(string)
            ? constants.GetValueOrDefault(fieldName, name + "." + fieldName)
            : (object)new AndroidJavaObject(name + "." + fieldName));
    }

    public struct NetworkPlayer
    {
        /// <summary>This machine's first non-loopback IPv4 address, else 0.0.0.0.</summary>
        public string ipAddress => NetworkInterface.GetAllNetworkInterfaces()
            .Where(n => n.OperationalStatus == OperationalStatus.Up && n.NetworkInterfaceType != NetworkInterfaceType.Loopback)
            .SelectMany(n => n.GetIPProperties().UnicastAddresses).Select(a => a.Address)
            .FirstOrDefault(a => a.AddressFamily == AddressFamily.InterNetwork)?.ToString() ?? "0.0.0.0";
    }

    public static class Network
    {
        public static NetworkPlayer player => new NetworkPlayer();
    }
}
