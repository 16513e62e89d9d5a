// Stand-in for Unity's math types: Vector2, Vector3, Quaternion, Color, Color32, Rect, Bounds, Mathf, Random.
using System;

namespace UnityEngine {

    public struct Vector2 {
        public float x, y;
        public Vector2 (float x, float y) { this.x = x; this.y = y; }
        public static float Distance (Vector2 a, Vector2 b) { return ((Vector3)a - (Vector3)b).magnitude; }
        public static implicit operator Vector3 (Vector2 v) { return new Vector3 (v.x, v.y, 0); }
        public static implicit operator Vector2 (Vector3 v) { return new Vector2 (v.x, v.y); }
        /// <summary>
        /// Exact comparison, unlike Unity's Vector2 ==, which treats vectors closer than 1e-5 as
        /// equal, as Vector3 == does here.
        /// </summary>
        public static bool operator == (Vector2 a, Vector2 b) { return a.x == b.x && a.y == b.y; }
        public static bool operator != (Vector2 a, Vector2 b) { return !(a == b); }
        public override bool Equals (object o) { return o is Vector2 && this == (Vector2)o; }
        public override int GetHashCode () { return x.GetHashCode () ^ y.GetHashCode (); }
        public override string ToString () { return string.Format ("({0:F1}, {1:F1})", x, y); }
    }

    public struct Vector3 {
        public float x, y, z;
        public Vector3 (float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero { get { return new Vector3 (0, 0, 0); } }
        public static Vector3 one { get { return new Vector3 (1, 1, 1); } }
        public static Vector3 up { get { return new Vector3 (0, 1, 0); } }
        public static Vector3 down { get { return new Vector3 (0, -1, 0); } }
        public float magnitude { get { return (float)Math.Sqrt (x * x + y * y + z * z); } }
        public Vector3 normalized { get { float m = magnitude; return m > 1e-5f ? this / m : zero; } }
        public static Vector3 Scale (Vector3 a, Vector3 b) { return new Vector3 (a.x * b.x, a.y * b.y, a.z * b.z); }
        internal static Vector3 Unscale (Vector3 a, Vector3 b) { return new Vector3 (a.x / b.x, a.y / b.y, a.z / b.z); }
        public static float Distance (Vector3 a, Vector3 b) { return (a - b).magnitude; }
        public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator - (Vector3 a) { return new Vector3 (-a.x, -a.y, -a.z); }
        public static Vector3 operator * (Vector3 a, float d) { return new Vector3 (a.x * d, a.y * d, a.z * d); }
        public static Vector3 operator * (float d, Vector3 a) { return a * d; }
        public static Vector3 operator / (Vector3 a, float d) { return new Vector3 (a.x / d, a.y / d, a.z / d); }
        public static bool operator == (Vector3 a, Vector3 b) { return (a - b).magnitude < 1e-5f; }
        public static bool operator != (Vector3 a, Vector3 b) { return !(a == b); }
        public override bool Equals (object o) { return o is Vector3 && this == (Vector3)o; }
        public override int GetHashCode () { return x.GetHashCode () ^ y.GetHashCode () ^ z.GetHashCode (); }
        public override string ToString () { return string.Format ("({0:F1}, {1:F1}, {2:F1})", x, y, z); }
    }

    /// <summary>
    /// Holds only its four values, with none of the multiplication, Euler or vector rotation that
    /// Unity's Quaternion has.
    /// </summary>
    public struct Quaternion {
        public float x, y, z, w;
        public static Quaternion identity { get { return new Quaternion { w = 1 }; } }
    }

    public struct Color {
        public float r, g, b, a;
        public Color (float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white { get { return new Color (1, 1, 1); } }
        public static Color black { get { return new Color (0, 0, 0); } }
        public static Color operator * (Color x, Color y) { return new Color (x.r * y.r, x.g * y.g, x.b * y.b, x.a * y.a); }
        public static Color Lerp (Color x, Color y, float t) {
            t = Mathf.Clamp01 (t);
            return new Color (x.r + (y.r - x.r) * t, x.g + (y.g - x.g) * t, x.b + (y.b - x.b) * t, x.a + (y.a - x.a) * t);
        }
        public static bool operator == (Color x, Color y) { return Mathf.Abs (x.r - y.r) + Mathf.Abs (x.g - y.g) + Mathf.Abs (x.b - y.b) + Mathf.Abs (x.a - y.a) < 1e-4f; }
        public static bool operator != (Color x, Color y) { return !(x == y); }
        public override bool Equals (object o) { return o is Color && this == (Color)o; }
        public override int GetHashCode () { return r.GetHashCode () ^ g.GetHashCode () ^ b.GetHashCode () ^ a.GetHashCode (); }
        public static implicit operator Color (Color32 c) { return new Color (c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f); }
        public override string ToString () { return string.Format ("RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a); }
    }

    public struct Color32 {
        public byte r, g, b, a;
        public Color32 (byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static implicit operator Color32 (Color c) {
            Func<float, byte> f = v => (byte)Math.Round (Mathf.Clamp01 (v) * 255);
            return new Color32 (f (c.r), f (c.g), f (c.b), f (c.a));
        }
    }

    public struct Rect {
        public float x, y, width, height;
        public Rect (float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public struct Bounds {
        public Vector3 center, size;
        public Bounds (Vector3 center, Vector3 size) { this.center = center; this.size = size; }
        public Vector3 extents { get { return size * 0.5f; } }
        public Vector3 min { get { return center - extents; } }
        public Vector3 max { get { return center + extents; } }
    }

    public static class Mathf {
        public const float PI = (float)Math.PI, Deg2Rad = PI / 180f, Rad2Deg = 180f / PI;
        public static float Abs (float v) { return Math.Abs (v); }
        public static float Sin (float v) { return (float)Math.Sin (v); }
        public static float Cos (float v) { return (float)Math.Cos (v); }
        public static float Atan2 (float y, float x) { return (float)Math.Atan2 (y, x); }
        public static float Sqrt (float v) { return (float)Math.Sqrt (v); }
        public static int Max (int a, int b) { return Math.Max (a, b); }
        public static float Max (float a, float b) { return Math.Max (a, b); }
        public static float Min (float a, float b) { return Math.Min (a, b); }
        public static int RoundToInt (float v) { return (int)Math.Round (v); }
        public static int Clamp (int v, int min, int max) { return v < min ? min : v > max ? max : v; }
        public static float Clamp (float v, float min, float max) { return v < min ? min : v > max ? max : v; }
        public static float Clamp01 (float v) { return Clamp (v, 0f, 1f); }
        public static float Lerp (float a, float b, float t) { return a + (b - a) * Clamp01 (t); }
    }

    public static class Random {
        static System.Random rng = new System.Random ();
        public static void InitState (int seed) { rng = new System.Random (seed); }
        public static int Range (int min, int max) { return max <= min ? min : rng.Next (min, max); }
        /// <summary>
        /// The result never reaches max, because NextDouble stays below 1; Unity's float Range
        /// includes max.
        /// </summary>
        public static float Range (float min, float max) { return min + (float)rng.NextDouble () * (max - min); }
        /// <summary>
        /// Likewise this never gives 1, while Unity's Random.value can return 1.
        /// </summary>
        public static float value { get { return (float)rng.NextDouble (); } }
    }
}
