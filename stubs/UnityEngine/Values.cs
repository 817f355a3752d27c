// Stand-in for the Unity engine, not the engine itself: the value types, time and input that the game's scripts use.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y) : this(x, y, 0f) { }
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 one { get { return new Vector3(1f, 1f, 1f); } }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        public static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
    }

    public struct Quaternion
    {
        public static Quaternion identity { get { return new Quaternion(); } }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }

        public static Color red { get { return new Color(1f, 0f, 0f, 1f); } }
        public static Color white { get { return new Color(1f, 1f, 1f, 1f); } }

        public static Color Lerp(Color a, Color b, float t)
        {
            t = Mathf.Clamp01(t);
            return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
        }
    }

    public static class Mathf
    {
        public static int FloorToInt(float f) { return (int)System.Math.Floor(f); }
        internal static float Clamp01(float f) { return f < 0f ? 0f : f > 1f ? 1f : f; }
    }

    public static class Random
    {
        static System.Random s_Random = new System.Random();
        public static void InitState(int seed) { s_Random = new System.Random(seed); }
        public static int Range(int min, int max) { return max <= min ? min : s_Random.Next(min, max); }
    }

    public enum KeyCode { None = 0, Return = 13 }

    public enum Space { World = 0, Self = 1 }

    public static class Time
    {
        public static float timeScale = 1f;
        /// <summary>
        /// This is a fixed sixtieth of a second times timeScale, not the measured frame time that
        /// Unity reports.
        /// </summary>
        public static float deltaTime { get { return timeScale / 60f; } }
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public static class Input
    {
        internal static bool s_Down, s_Held, s_Up;
        internal static readonly HashSet<KeyCode> s_Keys = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; internal set; }
        /// <summary>
        /// Only button 0 is tracked, so any other button reads false in this stub, unlike Unity.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && s_Down; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && s_Up; }
        public static bool GetMouseButton(int button) { return button == 0 && s_Held; }
        public static bool GetKeyDown(KeyCode key) { return s_Keys.Contains(key); }
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
    }

    public struct RaycastHit
    {
        public Transform transform { get; internal set; }
        public Vector3 point { get; internal set; }
    }
}
