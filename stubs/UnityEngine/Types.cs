// Stand-in for Unity's value types, assets and small helpers: Vector2, Vector3, Color, Sprite,
// AudioClip, AudioSource, RangeAttribute, Debug and Mathf.
using System;
using System.Globalization;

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
}

public struct Vector3
{
    public static readonly Vector3 zero = new Vector3(0f, 0f, 0f);

    public float x;
    public float y;
    public float z;

    public Vector3(float x, float y, float z)
    {
        this.x = x;
        this.y = y;
        this.z = z;
    }

    public float magnitude
    {
        get { return (float)Math.Sqrt(x * x + y * y + z * z); }
    }

    public static Vector3 operator *(Vector3 v, float f)
    {
        return new Vector3(v.x * f, v.y * f, v.z * f);
    }

    public static Vector3 operator +(Vector3 a, Vector3 b)
    {
        return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    }

    // Turns a toward b through the angle between them while the length moves linearly.
    public static Vector3 Slerp(Vector3 a, Vector3 b, float t)
    {
        t = Mathf.Clamp(t, 0f, 1f);
        float lengthA = a.magnitude;
        float lengthB = b.magnitude;
        if (lengthA < 1e-6f || lengthB < 1e-6f)
        {
            return a * (1f - t) + b * t;
        }
        Vector3 dirA = a * (1f / lengthA);
        Vector3 dirB = b * (1f / lengthB);
        double dot = Math.Max(-1.0, Math.Min(1.0, dirA.x * dirB.x + dirA.y * dirB.y + dirA.z * dirB.z));
        double angle = Math.Acos(dot);
        double sin = Math.Sin(angle);
        if (sin < 1e-6)
        {
            return a * (1f - t) + b * t;
        }
        Vector3 dir = dirA * (float)(Math.Sin((1 - t) * angle) / sin) + dirB * (float)(Math.Sin(t * angle) / sin);
        return dir * (lengthA + (lengthB - lengthA) * t);
    }

    public override string ToString()
    {
        return string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
    }
}

public struct Color
{
    public static readonly Color red = new Color(1f, 0f, 0f, 1f);

    public float r;
    public float g;
    public float b;
    public float a;

    public Color(float r, float g, float b, float a)
    {
        this.r = r;
        this.g = g;
        this.b = b;
        this.a = a;
    }

    public override string ToString()
    {
        return string.Format(CultureInfo.InvariantCulture, "RGBA({0:F2}, {1:F2}, {2:F2}, {3:F2})", r, g, b, a);
    }
}

// Art is not shipped: a sprite or a clip is a named blank placeholder.
public class Sprite : Object
{
}

public class AudioClip : Object
{
}

public class AudioSource : Behaviour
{
    public AudioClip clip;
    public bool loop;
    public bool mute;
    public float volume = 1f;
    private bool playing;
    private double playAt;

    /// <summary>
    /// Stays true from the start time until Stop, whatever the clip, loop or length; in Unity a
    /// non-looping clip stops at its end and isPlaying turns false.
    /// </summary>
    public bool isPlaying
    {
        get { return playing && Engine.unscaledTime >= playAt; }
    }

    public void Play()
    {
        PlayDelayed(0f);
    }

    public void PlayDelayed(float delay)
    {
        playing = true;
        playAt = Engine.unscaledTime + delay;
    }

    public void Stop()
    {
        playing = false;
    }
}

[AttributeUsage(AttributeTargets.Field)]
public class RangeAttribute : Attribute
{
    public readonly float min;
    public readonly float max;

    public RangeAttribute(float min, float max)
    {
        this.min = min;
        this.max = max;
    }
}

public static class Debug
{
    /// <summary>
    /// Writes to standard output, which the tests capture by redirecting Console; Unity sends it to
    /// its own log instead.
    /// </summary>
    public static void Log(object message)
    {
        Console.WriteLine(message);
    }
}

public static class Mathf
{
    public static float Clamp(float value, float min, float max)
    {
        return Math.Max(min, Math.Min(max, value));
    }
}
