// Stands in for Unity's vectors, colours, maths, time, input and camera. Leaves out quaternion maths,
// z in printing and every member that nobody calls; the camera maps world units one to one.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public record struct Vector2(float x, float y)
    {
        public static Vector2 down => new Vector2(0, -1);

        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);

        public override string ToString() => FormattableString.Invariant($"({x:F2}, {y:F2})");
    }

    public record struct Vector3(float x, float y, float z)
    {
        public float magnitude => MathF.Sqrt(x * x + y * y + z * z);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator *(float d, Vector3 a) => a * d;
        public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);

        public override string ToString() => ((Vector2)this).ToString();
    }

    // Keeps the angles it was made from.
    public struct Quaternion
    {
        public Vector3 eulerAngles;

        public static Quaternion Euler(Vector3 euler) => new Quaternion { eulerAngles = euler };
    }

    public record struct Color(float r, float g, float b)
    {
        public override string ToString() => FormattableString.Invariant($"({r:F2}, {g:F2}, {b:F2})");
    }

    public static class Mathf
    {
        public const float Rad2Deg = 180 / MathF.PI;

        public static float Atan2(float y, float x) => MathF.Atan2(y, x);
    }

    public static class Time
    {
        public static float deltaTime => 0.02f;
        public static float realtimeSinceStartup { get; internal set; }
    }

    public static class Input
    {
        // Host side: the axes held, the mouse's place and the buttons pressed this frame.
        public static readonly Dictionary<string, float> axes = new();
        public static Vector3 mousePosition;
        public static readonly HashSet<int> mouseButtonsDown = new();

        public static float GetAxis(string axisName) => axes.GetValueOrDefault(axisName);

        public static bool GetMouseButtonDown(int button) => mouseButtonsDown.Contains(button);
    }

    public class Camera
    {
        public static Camera main { get; } = new Camera();

        public Vector3 WorldToScreenPoint(Vector3 position) => position;
    }
}

namespace Unity.Mathematics
{
    public static class math
    {
        public static float sin(float x) => MathF.Sin(x);
    }
}
