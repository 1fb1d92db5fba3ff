// Stand-in for the Unity engine: the frame loop, time, random numbers and math types.
using System;
using System.Linq;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        // One frame: Start, Update, Invokes and coroutines, then the input is released and a
        // pending scene load carried out.
        public static void RunFrame(float seconds)
        {
            Time.frameCount++;
            Time.deltaTime = seconds * Time.timeScale;
            Time.now += Time.deltaTime;
            var behaviours = MonoBehaviour.all.ToArray();
            // Unlike Unity, no FixedUpdate or LateUpdate is sent in this loop.
            foreach (var b in behaviours)
            {
                if (b.destroyed || b.started || !b.gameObject.activeInHierarchy) continue;
                b.started = true;
                b.Send("Start");
            }
            foreach (var b in behaviours)
            {
                if (!b.destroyed && b.started && b.gameObject.activeInHierarchy) b.Send("Update");
            }
            foreach (var b in behaviours)
            {
                if (!b.destroyed) b.Tick();
            }
            Keyboard.current.escapeKey.wasPressedThisFrame = false;
            Mouse.current.leftButton.wasPressedThisFrame = false;
            Mouse.current.rightButton.wasPressedThisFrame = false;
            SceneManager.FinishLoad();
        }
    }

    public static class Time
    {
        public static float timeScale = 1f;
        public static float deltaTime { get; internal set; }
        public static int frameCount { get; internal set; }
        // Scaled time since the start: WaitForSeconds and Invoke count on it.
        internal static double now;
    }

    public static class Random
    {
        static System.Random generator = new System.Random();

        /// <summary>
        /// The seed drives System.Random, so a given seed yields a different sequence from Unity's.
        /// </summary>
        public static void InitState(int seed) { generator = new System.Random(seed); }

        // The max is excluded.
        public static int Range(int minInclusive, int maxExclusive) { return generator.Next(minInclusive, maxExclusive); }

        // Both ends are included.
        public static float Range(float minInclusive, float maxInclusive) { return minInclusive + (maxInclusive - minInclusive) * value; }

        public static float value { get { return generator.Next(0x1000001) / (float)0x1000000; } }
    }

    public static class Mathf
    {
        // Halves go to the even number, as in Unity.
        public static int RoundToInt(float f) { return (int)Math.Round(f); }
        public static float Lerp(float a, float b, float t) { return a + (b - a) * Math.Clamp(t, 0f, 1f); }
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 one { get { return new Vector3(1, 1, 1); } }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            t = Math.Clamp(t, 0f, 1f);
            return a + new Vector3(b.x - a.x, b.y - a.y, b.z - a.z) * t;
        }

        public override string ToString() { return FormattableString.Invariant($"({x:0.000}, {y:0.000}, {z:0.000})"); }
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

        public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

        // Degrees, applied around z, then x, then y, as in Unity.
        public static Quaternion Euler(float x, float y, float z)
        {
            return Axis(0, 1, 0, y) * Axis(1, 0, 0, x) * Axis(0, 0, 1, z);
        }

        static Quaternion Axis(float ax, float ay, float az, float degrees)
        {
            float s = MathF.Sin(degrees * MathF.PI / 360f);
            return new Quaternion(ax * s, ay * s, az * s, MathF.Cos(degrees * MathF.PI / 360f));
        }

        public static Quaternion operator *(Quaternion a, Quaternion b)
        {
            return new Quaternion(
                a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
                a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
                a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
                a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
        }

        // Along the shorter way, normalised.
        public static Quaternion Lerp(Quaternion a, Quaternion b, float t)
        {
            t = Math.Clamp(t, 0f, 1f);
            float s = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w < 0 ? -t : t;
            var q = new Quaternion(a.x * (1 - t) + b.x * s, a.y * (1 - t) + b.y * s, a.z * (1 - t) + b.z * s, a.w * (1 - t) + b.w * s);
            float length = MathF.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
            return new Quaternion(q.x / length, q.y / length, q.z / length, q.w / length);
        }

        public override string ToString() { return FormattableString.Invariant($"({x:0.0000}, {y:0.0000}, {z:0.0000}, {w:0.0000})"); }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }

        public static Color white { get { return new Color(1, 1, 1); } }
        public static Color red { get { return new Color(1, 0, 0); } }
        public static Color green { get { return new Color(0, 1, 0); } }
    }
}
