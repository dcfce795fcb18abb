// Stand-in for Unity's value types and static services (vectors, colours, bounds, Mathf, Random, Time, Debug,
// Screen, Application, Input), its attributes, exceptions and coroutine yield instructions. Only what the
// game and the example call.
using System;
using System.Collections;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
        public static Vector2 operator /(Vector2 a, float d) => new Vector2(a.x / d, a.y / d);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public override string ToString() => $"({x:0.00}, {y:0.00})";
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

        public Vector3(float x, float y) : this(x, y, 0)
        {
        }

        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 down => new Vector3(0, -1, 0);
        public static Vector3 right => new Vector3(1, 0, 0);

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            t = Mathf.Clamp01(t);
            return a + (b - a) * t;
        }

        public static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator *(float d, Vector3 a) => a * d;
        public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);

        public static bool operator ==(Vector3 a, Vector3 b)
        {
            var d = a - b;
            return d.x * d.x + d.y * d.y + d.z * d.z < 1e-10f;
        }

        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);

        public override bool Equals(object other) => other is Vector3 v && this == v;

        public override int GetHashCode() => x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2);

        public override string ToString() => $"({x:0.00}, {y:0.00}, {z:0.00})";
    }

    /// <summary>
    /// Holds Euler angles only: nothing here composes rotations.
    /// </summary>
    public struct Quaternion
    {
        internal Vector3 eulerAngles;

        public static Quaternion identity => new Quaternion();

        public static Quaternion Euler(float x, float y, float z) => new Quaternion { eulerAngles = new Vector3(x, y, z) };
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a = 1f)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color white => new Color(1, 1, 1, 1);
        public static Color black => new Color(0, 0, 0, 1);
        public static Color red => new Color(1, 0, 0, 1);

        public static Color Lerp(Color a, Color b, float t)
        {
            t = Mathf.Clamp01(t);
            return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
        }

        public static Color operator /(Color c, float d) => new Color(c.r / d, c.g / d, c.b / d, c.a / d);

        public override string ToString() => $"RGBA({r:0.00}, {g:0.00}, {b:0.00}, {a:0.00})";
    }

    public struct Bounds
    {
        public Bounds(Vector3 center, Vector3 size)
        {
            this.center = center;
            this.size = size;
        }

        private Vector3 center { get; }
        public Vector3 size { get; }
        public Vector3 min => center - size / 2;
        public Vector3 max => center + size / 2;

        public bool Contains(Vector3 point) =>
            point.x >= min.x && point.x <= max.x && point.y >= min.y && point.y <= max.y && point.z >= min.z && point.z <= max.z;
    }

    public static class Mathf
    {
        public const float PI = (float) Math.PI;

        public static int RoundToInt(float f) => (int) Math.Round(f, MidpointRounding.ToEven);
        public static float Abs(float f) => Math.Abs(f);
        public static float Clamp01(float value) => value < 0 ? 0 : value > 1 ? 1 : value;
        public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);
    }

    /// <summary>
    /// Unity's random numbers from a System.Random; InitState seeds it for a repeatable run.
    /// </summary>
    public static class Random
    {
        /// <summary>
        /// Seeding System.Random gives a different sequence from Unity's generator for the same
        /// seed.
        /// </summary>
        private static System.Random generator = new System.Random();

        public static void InitState(int seed) => generator = new System.Random(seed);

        /// <summary>
        /// NextDouble never returns 1, so value stays below 1 here, while Unity's Random.value can
        /// be exactly 1.
        /// </summary>
        public static float value => (float) generator.NextDouble();

        /// <summary>
        /// Likewise max is never reached here, whereas Unity's float Range includes max.
        /// </summary>
        public static float Range(float min, float max) => min + (float) generator.NextDouble() * (max - min);

        /// <summary>
        /// The upper bound is excluded, as in Unity; an empty range gives min.
        /// </summary>
        public static int Range(int min, int max) => max <= min ? min : generator.Next(min, max);
    }

    /// <summary>
    /// Simulated time that EngineHost advances frame by frame; there is no time scale.
    /// </summary>
    public static class Time
    {
        public static float time => (float) EngineHost.time;
        public static float deltaTime => EngineHost.deltaTime;
        public static float fixedDeltaTime => EngineHost.FrameTime;
    }

    /// <summary>
    /// There is no editor console: log lines are not kept.
    /// </summary>
    public static class Debug
    {
        public static void Log(object message)
        {
        }
    }

    /// <summary>
    /// A fixed portrait phone screen.
    /// </summary>
    public static class Screen
    {
        public static int width => 1080;
        public static int height => 1920;
        /// <summary>
        /// Only stored, while in Unity it controls when the device screen dims.
        /// </summary>
        public static int sleepTimeout { get; set; }
    }

    public static class Application
    {
        public static string dataPath => AppContext.BaseDirectory;

        /// <summary>
        /// The data folder of this run, where saves are kept; the host sets it.
        /// </summary>
        public static string persistentDataPath { get; set; } = System.IO.Path.Combine(Environment.CurrentDirectory, "save");
    }

    public enum KeyCode
    {
        None = 0,
        Escape = 27
    }

    public static class Input
    {
        /// <summary>
        /// True during the frame in which the host pressed the key.
        /// </summary>
        public static bool GetKeyDown(KeyCode key) => EngineHost.IsKeyDown(key);
    }

    public enum AnisotropicFiltering
    {
        Disable,
        Enable
    }

    public static class QualitySettings
    {
        public static bool softVegetation { get; set; }
        public static int pixelLightCount { get; set; }
        public static bool realtimeReflectionProbes { get; set; }
        public static AnisotropicFiltering anisotropicFiltering { get; set; }
    }

    public static class Graphics
    {
        public static Rendering.GraphicsTier activeTier { get; set; }
    }

    public class UnityException : Exception
    {
        public UnityException(string message) : base(message)
        {
        }
    }

    public class PlayerPrefsException : Exception
    {
        public PlayerPrefsException(string message) : base(message)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute
    {
        /// <summary>
        /// The limits are discarded, whereas Unity's RangeAttribute keeps them in its min and max
        /// fields.
        /// </summary>
        public RangeAttribute(float min, float max)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class HeaderAttribute : Attribute
    {
        /// <summary>
        /// The text is discarded, while Unity keeps it in the header field.
        /// </summary>
        public HeaderAttribute(string header)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class SpaceAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;

        /// <summary>
        /// Only one required type is kept, whereas Unity's attribute also has constructors and
        /// fields for a second and third type.
        /// </summary>
        public RequireComponent(Type requiredComponent)
        {
            m_Type0 = requiredComponent;
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object wait;
        internal long frame;
        internal long stamp;
        internal double resumeAt;
        internal bool done;

        internal bool Ready(double now, long frameNow)
        {
            if (done) return false;
            switch (wait)
            {
                case WaitForSeconds _:
                // With no time scale, both waits read the same simulated clock, while in Unity
                // WaitForSeconds follows scaled time and WaitForSecondsRealtime does not.
                case WaitForSecondsRealtime _:
                    return now >= resumeAt;
                case Coroutine other:
                    return other.done;
                case WaitForEndOfFrame _:
                    return false;
                default:
                    return frame < frameNow;
            }
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForSecondsRealtime
    {
        internal readonly float seconds;

        public WaitForSecondsRealtime(float time)
        {
            seconds = time;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }
}

namespace UnityEngine.Rendering
{
    public enum GraphicsTier
    {
        Tier1,
        Tier2,
        Tier3
    }
}

namespace UnityEngine.Serialization
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class FormerlySerializedAsAttribute : Attribute
    {
        public FormerlySerializedAsAttribute(string oldName)
        {
        }
    }
}
