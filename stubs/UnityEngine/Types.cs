// Stand-in for Unity's value types, assets and small engine services that the game's scripts use.
// Where the real one is a device (audio, screen, Android), it does nothing or logs what it was asked.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static bool operator ==(Vector3 a, Vector3 b) => (a - b).sqrMagnitude < 1e-10f;
        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
        public float sqrMagnitude => x * x + y * y + z * z;
        public override bool Equals(object o) => o is Vector3 v && this == v;
        public override int GetHashCode() => (x, y, z).GetHashCode();
        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
        public static Quaternion identity => new Quaternion(0, 0, 0, 1);

        /// <summary>
        /// Builds the rotation about fixed axes as x first, then y, then z, where Unity applies z,
        /// then x, then y; the two give the same rotation only when at most one angle is non-zero.
        /// </summary>
        public static Quaternion Euler(float x, float y, float z)
        {
            double r = Math.PI / 360, cx = Math.Cos(x * r), sx = Math.Sin(x * r), cy = Math.Cos(y * r), sy = Math.Sin(y * r), cz = Math.Cos(z * r), sz = Math.Sin(z * r);
            return new Quaternion((float)(sx * cy * cz - cx * sy * sz), (float)(cx * sy * cz + sx * cy * sz), (float)(cx * cy * sz - sx * sy * cz), (float)(cx * cy * cz + sx * sy * sz));
        }

        /// <summary>
        /// Reads the angles back in the same x-then-y-then-z order as Euler above, not Unity's
        /// z-x-y order, though both wrap each angle into 0 to 360.
        /// </summary>
        public Vector3 eulerAngles
        {
            get
            {
                double d = 180 / Math.PI;
                float Wrap(double a) => (float)((a * d % 360 + 360) % 360);
                return new Vector3(Wrap(Math.Atan2(2 * (w * x + y * z), 1 - 2 * (x * x + y * y))),
                    Wrap(Math.Asin(Math.Clamp(2 * (w * y - z * x), -1, 1))), Wrap(Math.Atan2(2 * (w * z + x * y), 1 - 2 * (y * y + z * z))));
            }
        }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white => new Color(1, 1, 1, 1);
        public override string ToString() => $"RGBA({r:F3}, {g:F3}, {b:F3}, {a:F3})";
    }

    public struct Color32
    {
        public byte r, g, b, a;
        public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static implicit operator Color(Color32 c) => new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
    }

    public static class Mathf
    {
        public static float Floor(float f) => (float)Math.Floor(f);
        public static int FloorToInt(float f) => (int)Math.Floor(f);
        public static int CeilToInt(float f) => (int)Math.Ceiling(f);
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        /// <summary>Max excluded, as Unity's int Range.</summary>
        public static int Range(int min, int max) => max <= min ? min : random.Next(min, max);
        /// <summary>
        /// Max is excluded here because NextDouble never reaches 1, where Unity's float Range can
        /// return max.
        /// </summary>
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float timeScale { get; set; } = 1;
        public static int frameCount { get; internal set; }
    }

    public enum KeyCode { None, Escape }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) => Engine.keyDown == key;
    }

    public static class SleepTimeout { public const int NeverSleep = -1; }
    public static class Screen { public static int sleepTimeout { get; set; } }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        /// <summary>
        /// A fixed string, where Unity returns the version set in the project's build settings.
        /// </summary>
        public static string version => "1.0";
        /// <summary>
        /// Nothing closes here: the call logs and sets Engine.QuitRequested for the host to read.
        /// </summary>
        public static void Quit()
        {
            Debug.Log("Application.Quit");
            Engine.QuitRequested = true;
        }
        /// <summary>Online when a network interface other than loopback is up.</summary>
        public static NetworkReachability internetReachability =>
            System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces().Any(n => n.OperationalStatus == System.Net.NetworkInformation.OperationalStatus.Up
                && n.NetworkInterfaceType != System.Net.NetworkInformation.NetworkInterfaceType.Loopback)
                ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
        public static event Action<string, string, LogType> logMessageReceived;
        /// <summary>
        /// The stack trace argument is always empty, where Unity passes the trace of the logged
        /// message.
        /// </summary>
        internal static void Logged(string message, LogType type) => logMessageReceived?.Invoke(message, "", type);
    }

    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
            Application.Logged(message?.ToString(), LogType.Log);
        }
        public static void LogException(Exception e)
        {
            Console.WriteLine($"{e.GetType().Name}: {e.Message}\n{e.StackTrace}");
            Application.Logged(e.ToString(), LogType.Exception);
        }
    }

    /// <summary>Kept in memory; the host loads and saves them as a JSON file, as the phone keeps them.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values = new Dictionary<string, object>();
        public static bool HasKey(string key) => values.ContainsKey(key);
        public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static void SetString(string key, string value) => values[key] = value;
        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out var v) && v is long l ? (int)l : defaultValue;
        public static void SetInt(string key, int value) => values[key] = (long)value;
        public static void DeleteAll() => values.Clear();
        public static void Load(string path) =>
            values = File.Exists(path) ? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(path), new JsonSerializerSettings { DateParseHandling = DateParseHandling.None }) : new Dictionary<string, object>();
        public static void Save(string path) => File.WriteAllText(path, JsonConvert.SerializeObject(values, Formatting.Indented));
    }

    public class TextAsset : Object
    {
        public TextAsset() { }
        public TextAsset(string text) { this.text = text; }
        public string text { get; }
    }

    public class Sprite : Object { }
    public class AudioClip : Object { }

    public static class Resources
    {
        /// <summary>A TextAsset reads src/Resources/PATH (any extension) from the output; a component type is a prefab: a blank object carrying it.</summary>
        public static T Load<T>(string path) where T : Object
        {
            if (typeof(T) == typeof(TextAsset))
            {
                var full = Path.Combine(AppContext.BaseDirectory, "Resources", path);
                var dir = Path.GetDirectoryName(full);
                var file = Directory.Exists(dir) ? Directory.GetFiles(dir).FirstOrDefault(f => f == full || Path.ChangeExtension(f, null) == full) : null;
                return file == null ? null : (T)(Object)new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
            }
            // A prefab is an asset, not a scene object: it neither wakes nor is found, until Instantiate copies it.
            var prefab = new GameObject(Path.GetFileName(path)) { isPrefab = true };
            var c = typeof(T) == typeof(GameObject) ? null : prefab.AddComponent(typeof(T));
            if (c is MonoBehaviour m) Engine.FillPlaceholders(m);
            Engine.Forget(prefab);
            return (T)(c ?? (Object)prefab);
        }
    }

    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public class AsyncOperation : YieldInstruction { public bool isDone { get; internal set; } }
    public sealed class Coroutine : YieldInstruction { internal bool done; }

    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }

    /// <summary>
    /// main takes the first active object carrying a Camera, where Unity looks for an enabled
    /// camera tagged MainCamera.
    /// </summary>
    public class Camera : Behaviour
    {
        /// <summary>The scene's camera (each scene the host builds has one).</summary>
        public static Camera main => Engine.Objects.Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.gameObject.activeInHierarchy);
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    /// <summary>Plays nothing.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public bool mute { get; set; }
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Pause() => isPlaying = false;
        public void PlayOneShot(AudioClip clip) { }
    }

    public static class AudioListener { public static float volume { get; set; } = 1; }

    /// <summary>Holds the drawn points; Reset() clears them.</summary>
    public class LineRenderer : Component
    {
        readonly List<Vector3> points = new List<Vector3>();
        public int positionCount
        {
            get => points.Count;
            set { while (points.Count < value) points.Add(Vector3.zero); points.RemoveRange(value, points.Count - value); }
        }
        public void SetPosition(int index, Vector3 position) => points[index] = position;
        public void Reset() => points.Clear();
    }

    /// <summary>The Android bridge: there is no device here, so each call logs what it would send.</summary>
    public class AndroidJavaObject
    {
        protected readonly string className;
        public AndroidJavaObject(string className, params object[] args) { this.className = className; }
        public void Call(string method, params object[] args) => Debug.Log($"Android: {className}.{method}({string.Join(", ", args.Select(a => a?.ToString()))})");
        public T Call<T>(string method, params object[] args) { Call(method, args); return Make<T>($"{className}.{method}()"); }
        public T GetStatic<T>(string field) => Make<T>($"{className}.{field}");
        public T CallStatic<T>(string method, params object[] args) => Make<T>($"{className}.{method}({string.Join(", ", args)})");
        static T Make<T>(string name) => typeof(T) == typeof(string) ? (T)(object)name : (T)(object)new AndroidJavaObject(name);
        public override string ToString() => className;
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
