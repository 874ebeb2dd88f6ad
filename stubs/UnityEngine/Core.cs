// Stand-in for the Unity engine's small types: Time (frames of 1/30 s), Debug (standard output),
// Mathf, Random (System.Random), Vector3, Color, TextAsset, Collider, BoxCollider, TextMesh.
using System;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; private set; }
        public static float time { get; private set; }
        /// <summary>
        /// Unity measures this in real time since startup. Here it is the simulated clock, so it
        /// moves only by whole stepped frames, the same as time.
        /// </summary>
        public static float realtimeSinceStartup { get { return time; } }
        public static int frameCount { get; private set; }

        internal static void Advance(float dt) { deltaTime = dt; time += dt; frameCount++; }
        internal static void Reset() { deltaTime = 0f; time = 0f; frameCount = 0; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.WriteLine(message); }
        public static void LogWarningFormat(string format, params object[] args) { Console.WriteLine(format, args); }
    }

    public static class Mathf
    {
        public static int CeilToInt(float f) { return (int)Math.Ceiling(f); }
        public static float Clamp01(float f) { return f < 0f ? 0f : f > 1f ? 1f : f; }
        public static int Min(int a, int b) { return Math.Min(a, b); }
        public static int Max(int a, int b) { return Math.Max(a, b); }
    }

    public static class Random
    {
        static System.Random s_random = new System.Random();
        public static int Range(int min, int max) { return max <= min ? min : s_random.Next(min, max); }
        /// <summary>
        /// NextDouble stays below 1, so the result never reaches max here; Unity's float Range can
        /// return max itself.
        /// </summary>
        public static float Range(float min, float max) { return min + (float)s_random.NextDouble() * (max - min); }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z = 0f) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }
        public static Vector3 one { get { return new Vector3(1f, 1f, 1f); } }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { t = Mathf.Clamp01(t); return a + (b - a) * t; }
        /// <summary>
        /// This comparison is exact. Unity's Vector3 equality counts vectors that differ by a tiny
        /// amount as equal, so results of Lerp or of sums can compare unequal here where Unity
        /// finds them equal.
        /// </summary>
        public static bool operator ==(Vector3 a, Vector3 b) { return a.x == b.x && a.y == b.y && a.z == b.z; }
        public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }
        public override bool Equals(object o) { return o is Vector3 v && v == this; }
        public override int GetHashCode() { return x.GetHashCode() ^ y.GetHashCode() ^ z.GetHashCode(); }
        public override string ToString() { return "(" + x + ", " + y + ", " + z + ")"; }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white { get { return new Color(1f, 1f, 1f); } }
        public static bool operator ==(Color x, Color y) { return x.r == y.r && x.g == y.g && x.b == y.b && x.a == y.a; }
        public static bool operator !=(Color x, Color y) { return !(x == y); }
        public override bool Equals(object o) { return o is Color c && c == this; }
        public override int GetHashCode() { return r.GetHashCode() ^ g.GetHashCode() ^ b.GetHashCode() ^ a.GetHashCode(); }
        public override string ToString() { return "RGBA(" + r.ToString("0.000") + ", " + g.ToString("0.000") + ", " + b.ToString("0.000") + ", " + a.ToString("0.000") + ")"; }
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
        public TextAsset(string text) { this.text = text; }
    }

    public class Collider : Component { public bool enabled { get; set; } = true; }
    public class BoxCollider : Collider { }

    public class TextMesh : Component
    {
        [SerializeField] string m_strText = "";
        public string text { get { return m_strText; } set { m_strText = value; } }
    }
}
namespace UnityEngine.UI { }
