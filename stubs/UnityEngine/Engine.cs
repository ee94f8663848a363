// Stand-in for Unity's player loop and messaging: messages found by name on each script's type,
// the 2D trigger checks, Time, and EngineHost, the frame step that a host program (not Unity)
// calls to run frames, app pause and quit, and to register prefabs. EngineHost is not a Unity API.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineHost
    {
        private static readonly Dictionary<string, GameObject> _Prefabs = new Dictionary<string, GameObject>();
        private static Transform _PrefabRoot;
        private static readonly HashSet<(BoxCollider2D, BoxCollider2D)> _Contacts = new HashSet<(BoxCollider2D, BoxCollider2D)>();

        /// <summary>An inactive holder: objects built under it stay asleep until instantiated.</summary>
        public static Transform PrefabRoot
        {
            get
            {
                if (_PrefabRoot == null)
                {
                    var holder = new GameObject("[Prefabs]");
                    holder.SetActive(false);
                    _PrefabRoot = holder.transform;
                }
                return _PrefabRoot;
            }
        }

        /// <summary>Makes a prefab loadable with Resources.Load(path).</summary>
        public static void RegisterPrefab(string path, GameObject prefab)
        {
            if (prefab.transform.parent == null) prefab.transform.SetParent(PrefabRoot, false);
            _Prefabs[path] = prefab;
        }

        internal static GameObject FindPrefab(string path) => _Prefabs.TryGetValue(path, out var go) ? go : null;

        /// <summary>All root objects of the scene, in creation order.</summary>
        public static IReadOnlyList<GameObject> Roots => Scene.roots.Where(r => r.transform != PrefabRoot).ToList();

        /// <summary>One frame: time, trigger checks, Start and Update of active scripts, tweens.</summary>
        public static void Frame(float deltaTime)
        {
            Time.Advance(deltaTime);
            CheckTriggers();
            var scripts = Scene.ActiveObjects().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
            foreach (var mb in scripts)
            {
                if (!mb._started && mb.isActiveAndEnabled)
                {
                    mb._started = true;
                    Messages.Send(mb, "Start");
                }
            }
            // Unlike Unity, no FixedUpdate or LateUpdate is sent, and Update is the only per-frame
            // message.
            foreach (var mb in scripts)
                if (mb.isActiveAndEnabled) Messages.Send(mb, "Update");
            DG.Tweening.DOTween.Step(Time.deltaTime);
        }

        public static void ApplicationPause(bool pause) => SendAll("OnApplicationPause", pause);

        public static void ApplicationQuit() => SendAll("OnApplicationQuit");

        private static void SendAll(string message, params object[] args)
        {
            foreach (var mb in Scene.ActiveObjects().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList())
                if (mb.isActiveAndEnabled) Messages.Send(mb, message, args);
        }

        private static void CheckTriggers()
        {
            var colliders = Scene.ActiveObjects().SelectMany(g => g.components.OfType<BoxCollider2D>()).Where(c => c.enabled).ToList();
            var now = new HashSet<(BoxCollider2D, BoxCollider2D)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    var a = colliders[i];
                    var b = colliders[j];
                    // In Unity a 2D trigger message also needs a Rigidbody2D on one of the two
                    // objects; here any two enabled overlapping colliders, one of them a trigger,
                    // are enough.
                    if ((a.isTrigger || b.isTrigger) && a.Overlaps(b)) now.Add((a, b));
                }
            foreach (var pair in _Contacts.Where(p => !now.Contains(p)).ToList())
                Touch(pair, "OnTriggerExit2D");
            foreach (var pair in now)
                Touch(pair, _Contacts.Contains(pair) ? "OnTriggerStay2D" : "OnTriggerEnter2D");
            _Contacts.Clear();
            _Contacts.UnionWith(now);
        }

        private static void Touch((BoxCollider2D a, BoxCollider2D b) pair, string message)
        {
            // Unity sends trigger messages to disabled scripts too, but this stub sends them only
            // to scripts that are active and enabled.
            foreach (var mb in pair.a.GetComponents<MonoBehaviour>()) if (pair.a && mb.isActiveAndEnabled) Messages.Send(mb, message, pair.b);
            foreach (var mb in pair.b.GetComponents<MonoBehaviour>()) if (pair.b && mb.isActiveAndEnabled) Messages.Send(mb, message, pair.a);
        }
    }

    internal static class Messages
    {
        private static readonly Dictionary<(Type, string, int), MethodInfo> _Cache = new Dictionary<(Type, string, int), MethodInfo>();

        // Like Unity: the most derived method of that name, private or not; an exception is logged
        // and the game goes on.
        internal static void Send(MonoBehaviour target, string message, params object[] args)
        {
            var key = (target.GetType(), message, args.Length);
            if (!_Cache.TryGetValue(key, out var method))
            {
                for (var t = target.GetType(); t != null && method == null; t = t.BaseType)
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == message && m.GetParameters().Length == args.Length);
                _Cache[key] = method;
            }
            if (method == null) return;
            try
            {
                // An IEnumerator Start, which Unity runs as a coroutine, does nothing here,
                // because invoking an iterator method runs none of its body.
                method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }
    }

    internal static class Serialization
    {
        // Unity's rule: public or [SerializeField] instance fields that are not readonly or
        // [NonSerialized], of a type Unity can serialize.
        internal static IEnumerable<FieldInfo> Fields(Type type)
        {
            var result = new List<FieldInfo>();
            for (var t = type; t != null && t != typeof(object) && t.Assembly != typeof(Serialization).Assembly; t = t.BaseType)
                result.InsertRange(0, t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(f => !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && CanSerialize(f.FieldType)));
            // Stand-in components keep their state in [SerializeField] fields too.
            for (var t = type; t != null && t != typeof(object); t = t.BaseType)
                if (t.Assembly == typeof(Serialization).Assembly)
                    result.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly)
                        .Where(f => !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField), true))));
            return result;
        }

        internal static bool CanSerialize(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && CanSerialize(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return CanSerialize(t.GetGenericArguments()[0]);
            if (typeof(Delegate).IsAssignableFrom(t) || typeof(Events.UnityEventBase).IsAssignableFrom(t)) return false;
            if (t.IsInterface || t.IsAbstract || t.IsGenericType) return false;
            return t.IsDefined(typeof(SerializableAttribute), false);
        }

        internal static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            foreach (var f in Fields(from.GetType()))
                f.SetValue(to, CopyValue(f.GetValue(from), map));
        }

        private static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case null: return null;
                case Object uo: return map.TryGetValue(uo, out var mapped) ? mapped : uo;
                case string _: return value;
                case Array array:
                    var newArray = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                    for (int i = 0; i < array.Length; i++) newArray.SetValue(CopyValue(array.GetValue(i), map), i);
                    return newArray;
                case System.Collections.IList list:
                    var newList = (System.Collections.IList)Activator.CreateInstance(list.GetType());
                    foreach (var item in list) newList.Add(CopyValue(item, map));
                    return newList;
            }
            var type = value.GetType();
            if (type.IsValueType) return value;
            var copy = Activator.CreateInstance(type, true);
            CopyFields(value, copy, map);
            return copy;
        }
    }

    public static class Time
    {
        public static float timeScale { get; set; } = 1f;
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }

        internal static void Advance(float unscaled)
        {
            unscaledDeltaTime = unscaled;
            // Unity caps deltaTime at Time.maximumDeltaTime; here the host's whole step is used,
            // only multiplied by timeScale.
            deltaTime = unscaled * timeScale;
        }
    }
}
