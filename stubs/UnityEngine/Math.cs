// Stand-in for Unity: Vector2, Vector3, Quaternion, Color, Mathf and Random.
using System;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y) { this.x = x; this.y = y; }

        public static Vector2 zero => new Vector2(0, 0);
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);

        // currentからtargetへ最大maxDistanceだけ進む
        public static Vector2 MoveTowards(Vector2 current, Vector2 target, float maxDistance)
        {
            float dx = target.x - current.x, dy = target.y - current.y;
            float d = MathF.Sqrt(dx * dx + dy * dy);
            return d <= maxDistance || d == 0 ? target : new Vector2(current.x + dx / d * maxDistance, current.y + dy / d * maxDistance);
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        /// <summary>
        /// Prints only x and y with two decimals; Unity's Vector3 also prints z.
        /// </summary>
        public override string ToString() => $"({x:0.00}, {y:0.00})";
    }

    public struct Quaternion
    {
        public float x, y, z, w;

        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

        public static Quaternion identity => new Quaternion(0, 0, 0, 1);

        // Unityと同じくz、x、yの順に回す
        public static Quaternion Euler(float x, float y, float z)
        {
            float r = MathF.PI / 360f;
            return new Quaternion(0, MathF.Sin(y * r), 0, MathF.Cos(y * r)) * new Quaternion(MathF.Sin(x * r), 0, 0, MathF.Cos(x * r)) * new Quaternion(0, 0, MathF.Sin(z * r), MathF.Cos(z * r));
        }

        public Quaternion Inverse() => new Quaternion(-x, -y, -z, w);

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
            a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            Quaternion p = q * new Quaternion(v.x, v.y, v.z, 0) * q.Inverse();
            return new Vector3(p.x, p.y, p.z);
        }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    public static class Mathf
    {
        public const float Epsilon = float.Epsilon;

        public static float Abs(float f) => Math.Abs(f);
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        // 半径1の球の中の点
        public static Vector3 insideUnitSphere
        {
            get
            {
                Vector3 p;
                do { p = new Vector3(Next(), Next(), Next()); } while (p.x * p.x + p.y * p.y + p.z * p.z > 1);
                return p;
            }
        }

        static float Next() => (float)random.NextDouble() * 2 - 1;
    }
}
