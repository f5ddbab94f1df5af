// Stand-in for the game engine (UnityEngine), not the engine itself: the value types, time and
// random numbers that the scripts use, with only the members that src/, the example and the tests
// call.
using System;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 up
        {
            get { return new Vector3(0, 1, 0); }
        }

        public static Vector3 down
        {
            get { return new Vector3(0, -1, 0); }
        }

        internal float magnitude
        {
            get { return (float)Math.Sqrt(Dot(this, this)); }
        }

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public static Vector3 operator -(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        }

        public static Vector3 operator *(Vector3 a, float d)
        {
            return new Vector3(a.x * d, a.y * d, a.z * d);
        }

        internal static float Dot(Vector3 a, Vector3 b)
        {
            return a.x * b.x + a.y * b.y + a.z * b.z;
        }

        static Vector3 Cross(Vector3 a, Vector3 b)
        {
            return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
        }

        public static float Distance(Vector3 a, Vector3 b)
        {
            return (a - b).magnitude;
        }

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            return a + (b - a) * Math.Clamp(t, 0f, 1f);
        }

        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            float gap = Distance(current, target);
            if (gap <= maxDistanceDelta || gap == 0)
                return target;
            return current + (target - current) * (maxDistanceDelta / gap);
        }

        // The direction turns by the angle between a and b and the length is interpolated; parallel
        // or zero vectors fall back to Lerp.
        public static Vector3 Slerp(Vector3 a, Vector3 b, float t)
        {
            t = Math.Clamp(t, 0f, 1f);
            double la = a.magnitude, lb = b.magnitude;
            if (la < 1e-6 || lb < 1e-6)
                return Lerp(a, b, t);
            double angle = Math.Atan2(Cross(a, b).magnitude, Dot(a, b));
            double sin = Math.Sin(angle);
            if (sin < 1e-6)
                return Lerp(a, b, t);
            double length = la + (lb - la) * t;
            double wa = Math.Sin((1 - t) * angle) / sin / la * length, wb = Math.Sin(t * angle) / sin / lb * length;
            return a * (float)wa + b * (float)wb;
        }

        // Turns v about axis by degrees; about +y, +90 takes (0,0,1) to (1,0,0).
        internal static Vector3 Turn(Vector3 v, Vector3 axis, float degrees)
        {
            Vector3 k = axis * (1f / axis.magnitude);
            double rad = degrees * Math.PI / 180, cos = Math.Cos(rad), sin = Math.Sin(rad);
            return v * (float)cos + Cross(k, v) * (float)sin + k * (float)(Dot(k, v) * (1 - cos));
        }
    }

    public struct Quaternion
    {
        internal Quaternion(Vector3 euler)
        {
            // Angles are kept exactly as given, so -90 stays -90, where Unity's eulerAngles
            // reports 270.
            eulerAngles = euler;
        }

        public Vector3 eulerAngles { get; private set; }

        public static Quaternion identity
        {
            get { return new Quaternion(); }
        }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color green
        {
            get { return new Color(0, 1, 0, 1); }
        }

        public static Color red
        {
            get { return new Color(1, 0, 0, 1); }
        }
    }

    public static class Random
    {
        static readonly System.Random source = new System.Random();

        // max is excluded.
        public static int Range(int min, int max)
        {
            return source.Next(min, max);
        }
    }

    public static class Time
    {
        // The frame's delta time times timeScale.
        public static float deltaTime { get; internal set; }

        public static float timeScale { get; set; } = 1f;
    }
}
