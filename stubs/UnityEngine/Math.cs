// Stand-in for the Unity engine, not the engine: only what the game's scripts and the host call.
using System;
using Numerics = System.Numerics;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y) {
            this.x = x;
            this.y = y;
        }

        public static Vector2 zero {
            get { return new Vector2(0, 0); }
        }

        public static Vector2 one {
            get { return new Vector2(1, 1); }
        }

        public float sqrMagnitude {
            get { return x * x + y * y; }
        }

        public static Vector2 operator -(Vector2 a, Vector2 b) {
            return new Vector2(a.x - b.x, a.y - b.y);
        }

        public static implicit operator Vector3(Vector2 v) {
            return new Vector3(v.x, v.y, 0);
        }
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z) {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero {
            get { return new Vector3(0, 0, 0); }
        }

        public static implicit operator Vector2(Vector3 v) {
            return new Vector2(v.x, v.y);
        }

        public float sqrMagnitude {
            get { return x * x + y * y + z * z; }
        }

        public float this[int index] {
            get { return index == 0 ? x : index == 1 ? y : index == 2 ? z : throw new IndexOutOfRangeException("Invalid Vector3 index!"); }
            set {
                switch (index) {
                    case 0: x = value; break;
                    case 1: y = value; break;
                    case 2: z = value; break;
                    default: throw new IndexOutOfRangeException("Invalid Vector3 index!");
                }
            }
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public static Vector3 operator -(Vector3 a, Vector3 b) {
            return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        }

        public static Vector3 operator *(Vector3 v, float d) {
            return new Vector3(v.x * d, v.y * d, v.z * d);
        }
    }

    /// <summary>
    /// Unity's rotations are the same quaternion arithmetic as System.Numerics.
    /// </summary>
    public struct Quaternion
    {
        private Numerics.Quaternion _value;

        private Quaternion(Numerics.Quaternion value) {
            _value = value;
        }

        public static Quaternion identity {
            get { return new Quaternion(Numerics.Quaternion.Identity); }
        }

        /// <summary>
        /// Rotates about z, then x, then y, as Unity does.
        /// </summary>
        public static Quaternion Euler(Vector3 euler) {
            const float radians = (float)(Math.PI / 180);
            return new Quaternion(Numerics.Quaternion.CreateFromYawPitchRoll(euler.y * radians, euler.x * radians, euler.z * radians));
        }

        public static Quaternion Inverse(Quaternion rotation) {
            return new Quaternion(Numerics.Quaternion.Inverse(rotation._value));
        }

        public static Quaternion operator *(Quaternion lhs, Quaternion rhs) {
            return new Quaternion(lhs._value * rhs._value);
        }

        public static Vector3 operator *(Quaternion rotation, Vector3 point) {
            Numerics.Vector3 v = Numerics.Vector3.Transform(new Numerics.Vector3(point.x, point.y, point.z), rotation._value);
            return new Vector3(v.X, v.Y, v.Z);
        }
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a) {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color clear {
            get { return new Color(0, 0, 0, 0); }
        }
    }

    public static class Mathf
    {
        public static float Lerp(float a, float b, float t) {
            return a + (b - a) * Math.Clamp(t, 0, 1);
        }
    }

    public static class Random
    {
        private static readonly System.Random s_random = new System.Random();

        /// <summary>
        /// max is excluded.
        /// </summary>
        public static int Range(int minInclusive, int maxExclusive) {
            // A min above max throws here, as System.Random.Next does; Unity swaps the two bounds
            // instead.
            return s_random.Next(minInclusive, maxExclusive);
        }
    }
}
