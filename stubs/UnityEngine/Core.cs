// Stand-in for the Unity engine: objects, game objects, components and transforms, with Unity's
// meaning where the game's scripts rely on it. Written from the callers in src/, not from the engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        [NonSerialized] internal bool _destroyed;
        [NonSerialized] private string _name;

        public virtual string name { get { return _name; } set { _name = value; } }

        private static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o._destroyed;
        }

        public static implicit operator bool(Object o) { return !IsNull(o); }

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object other) { return other is Object o ? this == o : other == null && IsNull(this); }
        public override int GetHashCode() { return base.GetHashCode(); }
        /// <summary>
        /// Gives the bare name in this stub, unlike Unity, which appends the type in parentheses.
        /// </summary>
        public override string ToString() { return name; }

        public static void Destroy(Object obj) { Host.Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t) { Host.Destroy(obj, t); }
        public static T Instantiate<T>(T original) where T : Object { return (T)Host.Clone(original, null, null); }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Host.Clone(original, position, rotation);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            // Keeps the root of the target's hierarchy in this stub, unlike Unity, which acts only
            // on root objects and warns for any other.
            if (go) go.transform.Root.gameObject._keep = true;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> _components = new List<Component>();
        internal Transform _transform;
        internal bool _active = true, _prefab, _keep;
        public int layer;
        /// <summary>
        /// Any string can be set as a tag in this stub, unlike Unity, which throws for a tag not
        /// defined in the project.
        /// </summary>
        public string tag = "Untagged";

        public GameObject(string name) : this(name, false) { }

        internal GameObject(string name, bool rect)
        {
            this.name = name;
            _prefab = Host.MakingPrefab;
            Attach(rect ? new RectTransform() : new Transform());
            Host.Register(this);
        }

        public Transform transform { get { return _transform; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return _active; } }

        public bool activeInHierarchy
        {
            get { return _active && !_destroyed && (_transform._parent == null || _transform._parent.gameObject.activeInHierarchy); }
        }

        internal void Attach(Component c)
        {
            c._go = this;
            if (c is Transform t) _transform = t;
            _components.Add(c);
            if (!_prefab) Host.AddComponent(c);
        }

        public void SetActive(bool value)
        {
            if (_active == value) return;
            bool was = activeInHierarchy;
            _active = value;
            if (_prefab) return;
            if (!was && activeInHierarchy) Host.Wake(this);
            else if (was && !activeInHierarchy) Host.Sleep(this);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(req.m_Type) == null) AddComponent(req.m_Type);
            if (type == typeof(RectTransform) || type == typeof(Transform))
            {
                if (type == typeof(RectTransform) && !(_transform is RectTransform)) _transform.BecomeRect();
                return _transform;
            }
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            if (!_prefab && activeInHierarchy) Host.WakeComponent(c);
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            foreach (var c in _components)
                if (!c._destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T GetComponentInChildren<T>(bool includeInactive = false) { return GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(_transform, list, includeInactive);
            return list.ToArray();
        }

        private static void Collect<T>(Transform t, List<T> list, bool includeInactive)
        {
            if (!includeInactive && !t.gameObject._active) return;
            foreach (var c in t.gameObject._components)
                if (!c._destroyed && c is T x) list.Add(x);
            foreach (var child in t._children) Collect(child, list, includeInactive);
        }

        /// <summary>
        /// Searches inactive objects too in this stub, unlike Unity, whose overload without
        /// includeInactive returns components only from active objects.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (var t = _transform; t != null; t = t._parent)
            {
                var c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default(T);
        }

        public bool CompareTag(string tag) { return this.tag == tag; }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            // A tag that no live object has gives null here, unlike Unity, which throws when the
            // tag is not defined in the project.
            return Host.Objects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy);
        }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject _go;
        [NonSerialized] internal bool _awoken, _started, _enabledCalled;

        public GameObject gameObject { get { return _go; } }
        public Transform transform { get { return _go._transform; } }
        public string tag { get { return _go.tag; } set { _go.tag = value; } }
        public override string name { get { return _go.name; } set { _go.name = value; } }

        public T GetComponent<T>() { return _go.GetComponent<T>(); }
        public Component GetComponent(Type type) { return _go.GetComponent(type); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return _go.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return _go.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return _go.GetComponentInParent<T>(); }
        public bool CompareTag(string tag) { return _go.tag == tag; }
        internal virtual bool IsOn { get { return true; } }
    }

    public class Behaviour : Component
    {
        private bool _enabled = true;

        public bool enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                if (_go == null || _go._prefab || !_go.activeInHierarchy || !_awoken) return;
                if (value) Host.EnableComponent(this);
                else Host.DisableComponent(this);
            }
        }

        public bool isActiveAndEnabled { get { return _enabled && _go.activeInHierarchy; } }
        internal override bool IsOn { get { return _enabled; } }
    }

    public class MonoBehaviour : Behaviour
    {
        public void Invoke(string methodName, float time) { Host.AddInvoke(this, methodName, time); }
        /// <summary>
        /// Runs the first step even on an inactive object in this stub, unlike Unity, which logs an
        /// error and starts nothing.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine) { return Host.StartCoroutine(this, routine); }
        public void StopAllCoroutines() { Host.StopCoroutines(this); }
    }

    public class ScriptableObject : Object { }

    public class Transform : Component
    {
        [NonSerialized] internal Transform _parent;
        [NonSerialized] internal readonly List<Transform> _children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;

        internal Transform Root { get { return _parent == null ? this : _parent.Root; } }

        public Vector3 position
        {
            // World position ignores scale, as this stub has no localScale; in Unity a parent's
            // scale also stretches the child's offset.
            get { return _parent == null ? localPosition : _parent.position + _parent.rotation * localPosition; }
            set { localPosition = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * (value - _parent.position); }
        }

        public Quaternion rotation
        {
            get { return _parent == null ? localRotation : _parent.rotation * localRotation; }
            set { localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
        }

        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 up { get { return rotation * Vector3.up; } }
        public Vector3 forward { get { return rotation * Vector3.forward; } }
        public Transform parent { get { return _parent; } set { SetParent(value); } }
        public int childCount { get { return _children.Count; } }
        public Transform GetChild(int index) { return _children[index]; }

        public void SetParent(Transform parent) { SetParent(parent, true); }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            Vector3 pos = position;
            Quaternion rot = rotation;
            _parent?._children.Remove(this);
            _parent = parent;
            parent?._children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
            }
            if (parent != null && parent.gameObject._prefab && !gameObject._prefab) Host.MakePrefab(gameObject);
        }

        /// <summary>
        /// Matches only a direct child's exact name; Unity also takes a slash-separated path down
        /// the hierarchy.
        /// </summary>
        public Transform Find(string n) { return _children.FirstOrDefault(c => c.gameObject.name == n && !c._destroyed); }

        public void LookAt(Transform target) { LookAt(target.position); }

        public void LookAt(Vector3 worldPosition)
        {
            var dir = worldPosition - position;
            if (dir.sqrMagnitude > 1e-10f) rotation = Quaternion.LookRotation(dir);
        }

        public void Rotate(Vector3 eulers) { localRotation = localRotation * Quaternion.Euler(eulers); }
        public Vector3 TransformDirection(Vector3 direction) { return rotation * direction; }

        internal void BecomeRect()
        {
            var rect = new RectTransform { localPosition = localPosition, localRotation = localRotation };
            var go = gameObject;
            go._components[go._components.IndexOf(this)] = rect;
            rect._go = go;
            go._transform = rect;
            rect._parent = _parent;
            if (_parent != null) _parent._children[_parent._children.IndexOf(this)] = rect;
            foreach (var c in _children)
            {
                c._parent = rect;
                rect._children.Add(c);
            }
            Host.ReplaceComponent(this, rect);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition;
        public Vector2 sizeDelta;
        /// <summary>
        /// Taken as centred, with size sizeDelta; Unity derives rect from anchors and pivot as
        /// well, so the two agree only when the anchors meet and the pivot is centred.
        /// </summary>
        public Rect rect { get { return new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y); } }
    }

    public class YieldInstruction { }

    public class Coroutine : YieldInstruction
    {
        internal MonoBehaviour _owner;
        internal readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
        internal double _wakeAt;
        internal bool _endOfFrame, _done;
        internal int _frame;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float _seconds;
        public WaitForSeconds(float seconds) { _seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public static class Time
    {
        public static float timeScale = 1f;
        public static float deltaTime { get; internal set; }
        /// <summary>
        /// Always FrameTime and read-only in this stub, unlike Unity, where fixedDeltaTime can be
        /// set.
        /// </summary>
        public static float fixedDeltaTime { get { return Host.FrameTime; } }
        public static float time { get { return (float)Host.ScaledTime; } }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute
    {
        public readonly Type m_Type;
        public RequireComponent(Type requiredComponent) { m_Type = requiredComponent; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenu : Attribute { }
}
