// Stand-in for the Unity engine's object model (UnityEngine.Object, GameObject, Component, Transform,
// RectTransform, Behaviour, MonoBehaviour): a plain in-memory scene that keeps Unity's rules for
// activation, component lookup, Instantiate and Destroy. It is not Unity; EngineHost runs its frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        private string _name;
        internal bool _destroyed;

        public virtual string name { get => _name; set => _name = value; }

        // A destroyed object compares equal to null, as in Unity.
        public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o._destroyed;
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = !a, bNull = !b;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => other is Object o ? this == o : other == null && !this;
        public override int GetHashCode() => base.GetHashCode();
        /// <summary>
        /// Unity's ToString also adds the type in brackets after the name; here it is the name
        /// alone.
        /// </summary>
        public override string ToString() => name;

        /// <summary>
        /// Unity delays the destruction to the end of the frame, but here it happens at once, so
        /// the object already compares equal to null on the next line.
        /// </summary>
        public static void Destroy(Object obj) => Scene.Destroy(obj);

        public static T Instantiate<T>(T original) where T : Object => Instantiate(original, null);

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            GameObject source = original is Component c ? c.gameObject : original as GameObject;
            GameObject copy = Scene.Clone(source, parent);
            if (original is GameObject) return copy as T;
            int index = source.components.IndexOf((Component)(Object)original);
            return copy.components[index] as T;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (var go in Scene.ActiveObjects())
                foreach (var comp in go.components)
                    if (comp is T t) return t;
            return null;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool _activeSelf = true;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            // Unity gives a new GameObject a plain Transform; here every object gets a
            // RectTransform, so GetComponent<RectTransform>() is never null.
            var t = new RectTransform();
            t._gameObject = this;
            components.Add(t);
            Scene.roots.Add(this);
        }

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        public bool activeSelf => _activeSelf;
        public bool activeInHierarchy => !_destroyed && _activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (_activeSelf == value) return;
            _activeSelf = value;
            Scene.Sync(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(req.m_Type) == null) AddComponent(req.m_Type);
            var comp = (Component)Activator.CreateInstance(type);
            comp._gameObject = this;
            components.Add(comp);
            Scene.Sync(this, false);
            return comp;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var result = new List<T>();
            foreach (var go in Scene.Tree(this))
                if (includeInactive || go.activeInHierarchy) result.AddRange(go.components.OfType<T>());
            return result.ToArray();
        }

        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parent)
            {
                // Unlike Unity's GetComponentInParent, which by default skips inactive objects,
                // this search also takes components from inactive objects.
                var found = t.gameObject.GetComponent<T>();
                if (found != null) return found;
            }
            return default;
        }
    }

    public class Component : Object
    {
        internal GameObject _gameObject;

        public GameObject gameObject => _gameObject;
        public Transform transform => _gameObject.transform;
        public override string name { get => _gameObject.name; set => _gameObject.name = value; }

        public T GetComponent<T>() => _gameObject.GetComponent<T>();
        public Component GetComponent(Type type) => _gameObject.GetComponent(type);
        public T[] GetComponents<T>() => _gameObject.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => _gameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => _gameObject.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => _gameObject.GetComponentInParent<T>();
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform _parent;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;
        public Vector3 localEulerAngles { get; set; }

        public Transform parent { get => _parent; set => SetParent(value, true); }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

        // World position is the sum of the local positions up the chain (no rotation or scale).
        public Vector3 position
        {
            get => _parent == null ? localPosition : _parent.position + localPosition;
            set => localPosition = _parent == null ? value : value - _parent.position;
        }

        public void SetParent(Transform newParent) => SetParent(newParent, true);

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            Vector3 world = position;
            if (_parent != null) _parent.children.Remove(this);
            else Scene.roots.Remove(gameObject);
            _parent = newParent;
            if (_parent != null) _parent.children.Add(this);
            else Scene.roots.Add(gameObject);
            // Unlike Unity, which also keeps the world rotation and scale and refuses a parent
            // that is this object or one of its children, this stub keeps only the world position
            // and makes no such check.
            if (worldPositionStays) position = world;
            Scene.Sync(gameObject);
        }

        public void SetAsLastSibling()
        {
            if (_parent == null) { Scene.roots.Remove(gameObject); Scene.roots.Add(gameObject); return; }
            _parent.children.Remove(this);
            _parent.children.Add(this);
        }
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
        /// <summary>
        /// Unity's Rect.Contains leaves out the right and top edges; here both edges count, so a
        /// point at x + width is inside.
        /// </summary>
        public bool Contains(Vector2 p) => p.x >= x && p.x <= x + width && p.y >= y && p.y <= y + height;
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);
        // A centred rect in local space.
        public Rect rect => new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y);
    }

    public class Behaviour : Component
    {
        internal bool _enabled = true;
        public bool enabled
        {
            get => _enabled;
            set { if (_enabled == value) return; _enabled = value; Scene.Sync(gameObject, false); }
        }
        public bool isActiveAndEnabled => _enabled && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool _awoken, _enableSent, _started;
    }

    /// <summary>The stand-in's scene: root objects, activation messages, cloning and destroying.</summary>
    internal static class Scene
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();

        internal static IEnumerable<GameObject> Tree(GameObject root)
        {
            yield return root;
            foreach (var child in root.transform.children.ToList())
                foreach (var go in Tree(child.gameObject))
                    yield return go;
        }

        internal static IEnumerable<GameObject> ActiveObjects()
        {
            foreach (var root in roots.ToList())
                foreach (var go in Tree(root))
                    if (go.activeInHierarchy) yield return go;
        }

        // Brings Awake/OnEnable/OnDisable in line with the active state of the object and, when
        // deep, its children. A message may change the scene; state is re-read for each component.
        internal static void Sync(GameObject root, bool deep = true)
        {
            foreach (var go in deep ? Tree(root).ToList() : new List<GameObject> { root })
            {
                foreach (var mb in go.components.OfType<MonoBehaviour>().ToList())
                {
                    bool active = go.activeInHierarchy && !mb._destroyed;
                    if (active && !mb._awoken)
                    {
                        mb._awoken = true;
                        Messages.Send(mb, "Awake");
                    }
                    bool shouldEnable = active && mb.enabled;
                    if (shouldEnable && !mb._enableSent)
                    {
                        mb._enableSent = true;
                        Messages.Send(mb, "OnEnable");
                    }
                    else if (!shouldEnable && mb._enableSent)
                    {
                        mb._enableSent = false;
                        Messages.Send(mb, "OnDisable");
                    }
                }
            }
        }

        /// <summary>
        /// Unity refuses to destroy a Transform, but here the last branch marks it destroyed, so it
        /// then compares equal to null.
        /// </summary>
        internal static void Destroy(Object obj)
        {
            if (!obj) return;
            if (obj is GameObject go)
            {
                var tree = Tree(go).ToList();
                foreach (var g in tree) g._destroyed = true;
                // Only OnDisable is sent here; unlike Unity, no OnDestroy message reaches the
                // scripts, either in this branch or when a single component is destroyed.
                Sync(go);
                if (go.transform._parent != null) go.transform._parent.children.Remove(go.transform);
                else roots.Remove(go);
                foreach (var g in tree) foreach (var c in g.components) c._destroyed = true;
            }
            else if (obj is Component comp && !(comp is Transform))
            {
                comp._destroyed = true;
                Sync(comp.gameObject, false);
                comp.gameObject.components.Remove(comp);
            }
            else obj._destroyed = true;
        }

        internal static GameObject Clone(GameObject source, Transform parent)
        {
            var map = new Dictionary<Object, Object>();
            var copy = CloneTree(source, map);
            foreach (var pair in map)
                if (pair.Key is Component from && !(from is Transform))
                    Serialization.CopyFields(from, pair.Value, map);
            if (parent != null)
            {
                roots.Remove(copy);
                copy.transform._parent = parent;
                parent.children.Add(copy.transform);
            }
            copy.name = source.name + "(Clone)";
            Sync(copy);
            return copy;
        }

        private static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name) { _activeSelf = source._activeSelf };
            map[source] = copy;
            var st = source.transform;
            var ct = copy.transform;
            ct.localPosition = st.localPosition;
            ct.localScale = st.localScale;
            ct.localEulerAngles = st.localEulerAngles;
            ((RectTransform)ct).sizeDelta = ((RectTransform)st).sizeDelta;
            map[st] = ct;
            foreach (var comp in source.components.Skip(1))
            {
                var c = (Component)Activator.CreateInstance(comp.GetType());
                c._gameObject = copy;
                if (comp is Behaviour b) ((Behaviour)c)._enabled = b._enabled;
                copy.components.Add(c);
                map[comp] = c;
            }
            foreach (var child in st.children)
            {
                var childCopy = CloneTree(child.gameObject, map);
                roots.Remove(childCopy);
                childCopy.transform._parent = ct;
                ct.children.Add(childCopy.transform);
            }
            return copy;
        }
    }
}
