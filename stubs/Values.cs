// A plain stand-in for part of the Unity engine, not the engine: values, time, input and layers.
using System;
using System.Collections.Generic;

namespace UnityEngine;

public struct Vector2
{
    public float x;
    public float y;

    public Vector2(float x, float y)
    {
        this.x = x;
        this.y = y;
    }

    public static float Distance(Vector2 a, Vector2 b) => MathF.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y));

    public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
}

public struct Vector3
{
    public float x;
    public float y;
    public float z;

    public Vector3(float x, float y, float z)
    {
        this.x = x;
        this.y = y;
        this.z = z;
    }

    public static Vector3 up => new Vector3(0, 1, 0);

    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);

    public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

    public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
}

public struct Quaternion
{
    public static Quaternion identity => new Quaternion();
}

public static class Random
{
    static readonly System.Random random = new System.Random();

    /// <summary>
    /// The float form can return values up to but never exactly max, unlike Unity, whose float
    /// Range includes max.
    /// </summary>
    public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);

    // The int form leaves max out.
    public static int Range(int min, int max) => random.Next(min, max);
}

public static class Time
{
    public static float timeScale = 1;

    public static float deltaTime => fixedDeltaTime * timeScale;

    public static float fixedDeltaTime => 0.02f;
}

public enum KeyCode
{
    Space, E, R, Escape, A, D, S, W, LeftArrow, RightArrow, DownArrow, UpArrow
}

public static class Input
{
    internal static HashSet<KeyCode> held = new HashSet<KeyCode>();
    internal static HashSet<KeyCode> previous = new HashSet<KeyCode>();

    public static bool GetKeyDown(KeyCode key) => held.Contains(key) && !previous.Contains(key);

    // Horizontal: LeftArrow or A, RightArrow or D; Vertical: DownArrow or S, UpArrow or W.
    public static float GetAxis(string axisName) => axisName == "Horizontal"
        ? Held(KeyCode.RightArrow, KeyCode.D) - Held(KeyCode.LeftArrow, KeyCode.A)
        : Held(KeyCode.UpArrow, KeyCode.W) - Held(KeyCode.DownArrow, KeyCode.S);

    static int Held(KeyCode key, KeyCode other) => held.Contains(key) || held.Contains(other) ? 1 : 0;
}

public static class Debug
{
    // There is no editor console: a warning goes to standard output.
    public static void LogWarning(object message) => Console.WriteLine(message);
}

public static class Application
{
    public static event Action quitting;

    /// <summary>
    /// Quit only raises quitting here and does not stop the program, unlike Unity, which ends the
    /// player.
    /// </summary>
    public static void Quit() => quitting?.Invoke();
}

// Layers are project settings that no file here holds: each name gets its own number.
public struct LayerMask
{
    static readonly Dictionary<string, int> layers = new Dictionary<string, int>();
    public int value;

    /// <summary>
    /// An unknown layer name gets the next number here, starting from 1, unlike Unity, which gives
    /// -1.
    /// </summary>
    public static int NameToLayer(string layerName) => layers.TryGetValue(layerName, out int layer) ? layer : layers[layerName] = layers.Count + 1;

    public static implicit operator int(LayerMask mask) => mask.value;

    public static implicit operator LayerMask(int value) => new LayerMask { value = value };
}

public class SpaceAttribute : Attribute
{
}

public class HideInInspector : Attribute
{
}

public class RangeAttribute : Attribute
{
    public RangeAttribute(float min, float max)
    {
    }
}
