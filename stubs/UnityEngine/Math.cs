/*
 * Stands in for the Unity engine's value types and maths: Vector3, Quaternion (kept as its three
 * rotated axes), Color, Mathf and Random.
 */
using System;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 down { get { return new Vector3(0, -1, 0); } }
        public static Vector3 right { get { return new Vector3(1, 0, 0); } }
        public static Vector3 forward { get { return new Vector3(0, 0, 1); } }

        public float magnitude { get { return (float)Math.Sqrt(Dot(this, this)); } }
        public Vector3 normalized { get { float m = magnitude; return m > 1e-5f ? this / m : zero; } }
        public void Normalize() { this = normalized; }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
        public static Vector3 operator *(Vector3 a, float f) { return new Vector3(a.x * f, a.y * f, a.z * f); }
        public static Vector3 operator /(Vector3 a, float f) { return new Vector3(a.x / f, a.y / f, a.z / f); }

        public static float Dot(Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }
        public static Vector3 Cross(Vector3 a, Vector3 b) { return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x); }
        public static float Distance(Vector3 a, Vector3 b) { return (a - b).magnitude; }

        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            Vector3 toTarget = target - current;
            return toTarget.magnitude <= maxDistanceDelta ? target : current + toTarget.normalized * maxDistanceDelta;
        }

        public override string ToString() { return string.Format("({0:F1}, {1:F1}, {2:F1})", x, y, z); }
    }

    public struct Quaternion
    {
        private Vector3 m_Right, m_Up, m_Forward;

        public static Quaternion identity { get { return LookRotation(Vector3.forward); } }

        public static Quaternion LookRotation(Vector3 forward, Vector3 upwards)
        {
            Vector3 right = Vector3.Cross(upwards, forward).normalized;
            return Axes(right, Vector3.Cross(forward.normalized, right), forward.normalized);
        }

        public static Quaternion LookRotation(Vector3 forward) { return LookRotation(forward, new Vector3(0, 1, 0)); }

        static Quaternion Axes(Vector3 right, Vector3 up, Vector3 forward)
        {
            Quaternion q;
            q.m_Right = right;
            q.m_Up = up;
            q.m_Forward = forward;
            return q;
        }

        public static Quaternion Inverse(Quaternion q)
        {
            return Axes(new Vector3(q.m_Right.x, q.m_Up.x, q.m_Forward.x), new Vector3(q.m_Right.y, q.m_Up.y, q.m_Forward.y), new Vector3(q.m_Right.z, q.m_Up.z, q.m_Forward.z));
        }

        public static Vector3 operator *(Quaternion q, Vector3 v) { return q.m_Right * v.x + q.m_Up * v.y + q.m_Forward * v.z; }
        public static Quaternion operator *(Quaternion a, Quaternion b) { return Axes(a * b.m_Right, a * b.m_Up, a * b.m_Forward); }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }

        public static Color white { get { return new Color(1, 1, 1); } }

        public static Color Lerp(Color from, Color to, float t)
        {
            return new Color(from.r + (to.r - from.r) * t, from.g + (to.g - from.g) * t, from.b + (to.b - from.b) * t, from.a + (to.a - from.a) * t);
        }

        public override string ToString() { return string.Format("RGBA({0:F2}, {1:F2}, {2:F2}, {3:F2})", r, g, b, a); }
    }

    public static class Mathf
    {
        public static float Clamp(float value, float min, float max) { return Math.Min(Math.Max(value, min), max); }

        public static float MoveTowards(float current, float target, float maxDelta)
        {
            return Math.Abs(target - current) <= maxDelta ? target : current + Math.Sign(target - current) * maxDelta;
        }
    }

    public static class Random
    {
        private static System.Random s_Random = new System.Random(0);

        public static int seed { set { s_Random = new System.Random(value); } }

        public static float Range(float min, float max) { return min + (float)s_Random.NextDouble() * (max - min); }
        // max left out
        public static int Range(int min, int max) { return s_Random.Next(min, max); }
    }
}
