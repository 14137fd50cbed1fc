// Stand-in for the Unity engine: vectors, colours, maths, time, random, saved preferences, input and settings.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public Vector3(float x, float y) : this(x, y, 0) { }

        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 forward => new Vector3(0, 0, 1);
        public static Vector3 back => new Vector3(0, 0, -1);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator *(float d, Vector3 a) => a * d;

        /// <summary>Critically damped approach to target, one axis at a time, over Time.deltaTime.</summary>
        public static Vector3 SmoothDamp(Vector3 current, Vector3 target, ref Vector3 currentVelocity, float smoothTime)
        {
            float dt = Time.deltaTime;
            return new Vector3(Damp(current.x, target.x, ref currentVelocity.x, smoothTime, dt),
                               Damp(current.y, target.y, ref currentVelocity.y, smoothTime, dt),
                               Damp(current.z, target.z, ref currentVelocity.z, smoothTime, dt));
        }

        static float Damp(float current, float target, ref float velocity, float smoothTime, float dt)
        {
            smoothTime = Math.Max(0.0001f, smoothTime);
            float omega = 2f / smoothTime, x = omega * dt;
            float exp = 1f / (1f + x + 0.48f * x * x + 0.235f * x * x * x);
            float change = current - target;
            float temp = (velocity + omega * change) * dt;
            velocity = (velocity - omega * temp) * exp;
            float output = target + (change + temp) * exp;
            if (target - current > 0f == output > target)
            {
                output = target;
                velocity = dt > 0 ? (output - target) / dt : 0;
            }
            return output;
        }

        public override string ToString() => $"({x:0.00}, {y:0.00}, {z:0.00})";
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
        public static Quaternion identity => new Quaternion(0, 0, 0, 1);

        public static Quaternion AngleAxis(float angle, Vector3 axis)
        {
            float len = MathF.Sqrt(axis.x * axis.x + axis.y * axis.y + axis.z * axis.z);
            if (len == 0) return identity;
            float h = angle * Mathf.Deg2Rad / 2, s = MathF.Sin(h) / len;
            return new Quaternion(axis.x * s, axis.y * s, axis.z * s, MathF.Cos(h));
        }

        /// <summary>Unity's order: z first, then x, then y.</summary>
        public static Quaternion Euler(float x, float y, float z)
            => AngleAxis(y, Vector3.up) * AngleAxis(x, new Vector3(1, 0, 0)) * AngleAxis(z, Vector3.forward);

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
            a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            var p = q * new Quaternion(v.x, v.y, v.z, 0) * new Quaternion(-q.x, -q.y, -q.z, q.w);
            return new Vector3(p.x, p.y, p.z);
        }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }

        public static Color Lerp(Color a, Color b, float t)
        {
            t = Mathf.Clamp01(t);
            return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
        }

        public override string ToString() => $"RGBA({r:0.000}, {g:0.000}, {b:0.000}, {a:0.000})";
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public static class Mathf
    {
        public const float Deg2Rad = MathF.PI / 180f;
        public const float Rad2Deg = 180f / MathF.PI;
        public static float Abs(float f) => Math.Abs(f);
        public static float Clamp(float v, float min, float max) => v < min ? min : v > max ? max : v;
        public static float Clamp01(float v) => Clamp(v, 0, 1);

        public static float SmoothStep(float from, float to, float t)
        {
            t = Clamp01(t);
            t = -2f * t * t * t + 3f * t * t;
            return to * t + from * (1f - t);
        }

        public static float PingPong(float t, float length)
        {
            float r = t - MathF.Floor(t / (length * 2)) * length * 2;
            return length - Math.Abs(r - length);
        }
    }

    /// <summary>Seeded with a fixed value, so a run repeats.</summary>
    public static class Random
    {
        internal const int Seed = 1234;
        internal static System.Random rng = new System.Random(Seed);
        public static int Range(int min, int max) => max <= min ? min : rng.Next(min, max);
        public static float Range(float min, float max) => min + (max - min) * (float)(rng.Next(0, 1_000_001) / 1_000_000.0);
    }

    /// <summary>A fixed frame of 1/60 s.</summary>
    public static class Time
    {
        public const float Frame = 1f / 60f;
        public static float timeScale = 1f;
        public static float deltaTime { get; internal set; }
        /// <summary>
        /// Always one fixed frame, not the real time elapsed as Unity measures it.
        /// </summary>
        public static float unscaledDeltaTime => Frame;
        public static float time { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message) => Host.Write(message?.ToString() ?? "Null");
        public static void LogError(object message) => Host.Write("Error: " + message);

        public static void LogException(Exception e)
        {
            Host.Exceptions++;
            Host.Write("Exception: " + e);
        }
    }

    /// <summary>Kept in the file that the PLAYERPREFS_FILE setting names (playerprefs.json by default).</summary>
    public static class PlayerPrefs
    {
        internal static string file = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "playerprefs.json";
        static Dictionary<string, Dictionary<string, JsonElement>> data;

        static Dictionary<string, JsonElement> Table(string kind)
        {
            if (data == null)
            {
                data = File.Exists(file)
                    ? JsonSerializer.Deserialize<Dictionary<string, Dictionary<string, JsonElement>>>(File.ReadAllText(file))
                    : new Dictionary<string, Dictionary<string, JsonElement>>();
            }
            if (!data.TryGetValue(kind, out var t)) data[kind] = t = new Dictionary<string, JsonElement>();
            return t;
        }

        internal static void Use(string path) { file = path; data = null; }

        static void Set(string kind, string key, object value)
        {
            foreach (var k in new[] { "int", "float", "string" }) Table(k).Remove(key);
            Table(kind)[key] = JsonSerializer.SerializeToElement(value);
        }

        public static int GetInt(string key) => Table("int").TryGetValue(key, out var v) ? v.GetInt32() : 0;
        public static float GetFloat(string key) => Table("float").TryGetValue(key, out var v) ? v.GetSingle() : 0f;
        public static string GetString(string key) => Table("string").TryGetValue(key, out var v) ? v.GetString() : "";
        public static void SetInt(string key, int value) => Set("int", key, value);
        public static void SetFloat(string key, float value) => Set("float", key, value);
        public static void SetString(string key, string value) => Set("string", key, value);
        public static void DeleteAll() => data = new Dictionary<string, Dictionary<string, JsonElement>>();
        public static void Save() => File.WriteAllText(file, JsonSerializer.Serialize(data ?? new()));
    }

    public enum KeyCode
    {
        None, Space, Return, Escape,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
    }

    public enum LocationServiceStatus { Stopped, Initializing, Running, Failed }

    public struct LocationInfo
    {
        public float latitude, longitude, altitude, horizontalAccuracy;
        public double timestamp;
    }

    /// <summary>The device's location service: its user has location off.</summary>
    public sealed class LocationService
    {
        public bool isEnabledByUser => false;
        public LocationServiceStatus status { get; private set; }
        public LocationInfo lastData => default;
        public void Start() => status = LocationServiceStatus.Failed;
        public void Stop() => status = LocationServiceStatus.Stopped;
    }

    /// <summary>Keys and the mouse axis as the host sets them for one frame.</summary>
    public static class Input
    {
        internal static HashSet<KeyCode> down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        internal static Dictionary<string, float> axes = new Dictionary<string, float>();
        public static LocationService location { get; } = new LocationService();

        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => up.Contains(key);
        public static bool GetKeyDown(string name) => down.Contains(Key(name));
        /// <summary>
        /// An axis the host has not set reads as 0 here, whereas Unity throws an ArgumentException
        /// for an axis that is not set up.
        /// </summary>
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out var v) ? v : 0f;

        public static KeyCode Key(string name)
        {
            // Only the names of this enum's members are accepted, in any case; Unity also takes
            // key names such as "left shift" or "up", which throw here.
            if (!string.IsNullOrEmpty(name) && Enum.TryParse<KeyCode>(name, true, out var k) && k != KeyCode.None) return k;
            throw new ArgumentException("Input Key named: " + name + " is unknown");
        }
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        /// <summary>
        /// Fixed at local network, whatever the real connection; Unity reports the device's actual
        /// reachability.
        /// </summary>
        public static NetworkReachability internetReachability => NetworkReachability.ReachableViaLocalAreaNetwork;
        public static int loadedLevel => Host.SceneIndex;
        public static void LoadLevel(int index) => Host.RequestScene(Host.SceneName(index));
        /// <summary>
        /// Only logs the address; Unity would open it in the browser.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("OpenURL " + url);
    }

    public static class Screen
    {
        /// <summary>
        /// The screen size is fixed here; Unity reports the real window or display size.
        /// </summary>
        public static int width => 1920;
        public static int height => 1080;
    }

    public static class QualitySettings
    {
        /// <summary>
        /// Starts at 2 and stores any index given; Unity's levels come from the project's quality
        /// settings.
        /// </summary>
        static int level = 2;
        public static void SetQualityLevel(int index) => level = index;
        public static int GetQualityLevel() => level;
    }

    public static class RenderSettings
    {
        public static Color fogColor;
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        /// <summary>
        /// Empty body: Unity would stop collisions between the two layers, here nothing changes.
        /// </summary>
        public static void IgnoreLayerCollision(int layer1, int layer2) { }
    }
}
