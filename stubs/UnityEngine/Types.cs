// Stand-in for Unity's value types, maths, random, logging, attributes, assets and small
// components (Vector2/3, Color, Mathf, Random, Debug, Application, Resources, TextAsset, Sprite,
// Material, Animator, ParticleSystem, Canvas, BoxCollider2D, RectTransformUtility). Not Unity: each
// does its job in the plainest way; art is a blank placeholder named after its path.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    /// <summary>
    /// Unity's path is fixed per platform; this stub reads PERSISTENT_DATA_PATH on every access and
    /// creates the folder each time, so changing the variable mid-run moves where later reads of
    /// this property point.
    /// </summary>
    [Serializable]
    public struct Vector2 : IEquatable<Vector2>
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero => new Vector2(0, 0);
        public static Vector2 one => new Vector2(1, 1);
        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
        public static bool operator ==(Vector2 a, Vector2 b) => a.x == b.x && a.y == b.y;
        public static bool operator !=(Vector2 a, Vector2 b) => !(a == b);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public bool Equals(Vector2 other) => this == other;
        public override bool Equals(object obj) => obj is Vector2 v && this == v;
        public override int GetHashCode() => HashCode.Combine(x, y);
        public override string ToString() => $"({x}, {y})";
    }

    [Serializable]
    public struct Vector3 : IEquatable<Vector3>
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static bool operator ==(Vector3 a, Vector3 b) => a.x == b.x && a.y == b.y && a.z == b.z;
        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
        public bool Equals(Vector3 other) => this == other;
        public override bool Equals(object obj) => obj is Vector3 v && this == v;
        public override int GetHashCode() => HashCode.Combine(x, y, z);
        public override string ToString() => $"({x}, {y}, {z})";
    }

    [Serializable]
    public struct Color : IEquatable<Color>
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white => new Color(1, 1, 1, 1);
        public static Color red => new Color(1, 0, 0, 1);
        public static bool operator ==(Color x, Color y) => x.r == y.r && x.g == y.g && x.b == y.b && x.a == y.a;
        public static bool operator !=(Color x, Color y) => !(x == y);
        public bool Equals(Color other) => this == other;
        public override bool Equals(object obj) => obj is Color c && this == c;
        public override int GetHashCode() => HashCode.Combine(r, g, b, a);
        public override string ToString() => $"RGBA({r}, {g}, {b}, {a})";
    }

    public static class Mathf
    {
        public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
        public static int Clamp(int value, int min, int max) => value < min ? min : value > max ? max : value;
        public static float Clamp01(float value) => Clamp(value, 0f, 1f);
        public static float Max(float a, float b) => a > b ? a : b;
        public static int Max(int a, int b) => a > b ? a : b;
        public static float Min(float a, float b) => a < b ? a : b;
        public static int Min(int a, int b) => a < b ? a : b;
        public static float Abs(float f) => Math.Abs(f);
        // Unity rounds halves to even, as Math.Round does.
        public static int RoundToInt(float f) => (int)Math.Round(f);
        public static int CeilToInt(float f) => (int)Math.Ceiling(f);
        public static int FloorToInt(float f) => (int)Math.Floor(f);
    }

    public static class Random
    {
        private static System.Random _Random = new System.Random();

        public static void InitState(int seed) => _Random = new System.Random(seed);
        /// <summary>A float in [0, 1].</summary>
        public static float value => (float)_Random.NextDouble();
        /// <summary>A float in [min, max].</summary>
        public static float Range(float min, float max) => min + (float)_Random.NextDouble() * (max - min);
        /// <summary>An int in [min, max), or min when max is not above it.</summary>
        public static int Range(int min, int max) => max <= min ? min : _Random.Next(min, max);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine($"Warning: {message}");
        public static void LogError(object message) => Console.WriteLine($"Error: {message}");
        public static void LogException(Exception exception) => Console.WriteLine($"Exception: {exception}");
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SpaceAttribute : Attribute
    {
        public SpaceAttribute() { }
        public SpaceAttribute(float height) { }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public readonly Type m_Type;
        public RequireComponent(Type requiredComponent) { m_Type = requiredComponent; }
    }

    public interface ISerializationCallbackReceiver
    {
        void OnBeforeSerialize();
        void OnAfterDeserialize();
    }

    public static class Application
    {
        /// <summary>The save folder: env PERSISTENT_DATA_PATH, else ./save.</summary>
        public static string persistentDataPath
        {
            get
            {
                var path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                path = Path.GetFullPath(string.IsNullOrEmpty(path) ? "save" : path);
                Directory.CreateDirectory(path);
                return path;
            }
        }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; }
    }

    public class Sprite : Object { }

    public class Material : Object { }

    public static class Resources
    {
        private static readonly Dictionary<string, Object> _Placeholders = new Dictionary<string, Object>();

        /// <summary>
        /// TextAsset: Resources/path(.json|.txt) beside the program; GameObject or component: a
        /// prefab registered by the host; Sprite or Material: a blank placeholder named after the path.
        /// </summary>
        public static T Load<T>(string path) where T : Object
        {
            if (typeof(T) == typeof(TextAsset))
            {
                foreach (var ext in new[] { ".json", ".txt", "" })
                {
                    var file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ext);
                    if (File.Exists(file)) return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) } as T;
                }
                return null;
            }
            if (typeof(T) == typeof(GameObject)) return EngineHost.FindPrefab(path) as T;
            if (typeof(Component).IsAssignableFrom(typeof(T))) return EngineHost.FindPrefab(path)?.GetComponent<T>();
            // Unity loads the real asset; here each type and path pair shares one blank object,
            // cached in _Placeholders and renamed to the path on every load.
            if (typeof(T) == typeof(Sprite) || typeof(T) == typeof(Material))
            {
                var key = typeof(T).Name + ":" + path;
                if (!_Placeholders.TryGetValue(key, out var asset))
                    _Placeholders[key] = asset = (Object)Activator.CreateInstance(typeof(T));
                asset.name = path;
                return (T)asset;
            }
            return null;
        }
    }

    /// <summary>Remembers the state played last and its bools.</summary>
    public class Animator : Behaviour
    {
        private readonly Dictionary<string, bool> _Bools = new Dictionary<string, bool>();
        public string playedState { get; private set; }
        /// <summary>The bools set so far (stand-in only, for the host's screen).</summary>
        public IReadOnlyDictionary<string, bool> bools => _Bools;

        /// <summary>
        /// Unlike Unity, the layer and normalizedTime arguments are ignored; only the state name is
        /// kept.
        /// </summary>
        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity) => playedState = stateName;
        public void SetBool(string name, bool value) => _Bools[name] = value;
        public bool GetBool(string name) => _Bools.TryGetValue(name, out var v) && v;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        /// <summary>
        /// Only Play touches isPlaying, so it never turns false again, unlike Unity, where it
        /// clears once the system stops.
        /// </summary>
        public void Play() => isPlaying = true;
    }

    public class Canvas : Behaviour
    {
        public bool overrideSorting { get; set; }
        public int sortingOrder { get; set; }
    }

    public class Collider2D : Behaviour
    {
        [SerializeField] private bool m_IsTrigger;
        public bool isTrigger { get => m_IsTrigger; set => m_IsTrigger = value; }
    }

    /// <summary>An axis-aligned box at the object's world position; size scales with the object.</summary>
    public class BoxCollider2D : Collider2D
    {
        [SerializeField] private Vector2 m_Size = Vector2.one;
        public Vector2 size { get => m_Size; set => m_Size = value; }

        /// <summary>
        /// Only centres and scaled sizes are compared, so the collider offset and rotation that
        /// Unity's boxes take into account are ignored.
        /// </summary>
        internal bool Overlaps(BoxCollider2D other)
        {
            Vector2 a = transform.position, b = other.transform.position;
            Vector2 sa = Scaled(this), sb = Scaled(other);
            return Math.Abs(a.x - b.x) * 2 < sa.x + sb.x && Math.Abs(a.y - b.y) * 2 < sa.y + sb.y;
        }

        private static Vector2 Scaled(BoxCollider2D c)
        {
            var s = c.size;
            for (var t = c.transform; t != null; t = t.parent) s = new Vector2(s.x * t.localScale.x, s.y * t.localScale.y);
            return s;
        }
    }

    public static class RectTransformUtility
    {
        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint)
        {
            // Unity maps the point through a camera into the rect's local space; this stub only
            // subtracts the rect's position, so rotation and scale play no part.
            var local = screenPoint - (Vector2)rect.position;
            return rect.rect.Contains(local);
        }
    }
}
