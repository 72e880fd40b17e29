// Stand-in for the Unity engine: the host side (frame loop, messages, Invoke and coroutines,
// Instantiate, scene loading, input, the screen and the speaker) that the example program drives.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Host
    {
        public const float FrameTime = 0.02f;
        public static Action<string> Output = Console.WriteLine;
        public static readonly List<string> Errors = new List<string>();
        public static bool? Online;
        public static SystemLanguage Language = (Environment.GetEnvironmentVariable("LANG") ?? "").StartsWith("ru") ? SystemLanguage.Russian : SystemLanguage.English;
        public static bool QuitRequested;
        public static string ActiveSceneName { get; private set; }
        internal static double ScaledTime;
        internal static bool MakingPrefab;
        internal static readonly List<GameObject> Objects = new List<GameObject>();
        internal static readonly List<string> GuiLabels = new List<string>();
        internal static readonly HashSet<KeyCode> Keys = new HashSet<KeyCode>();
        internal static readonly HashSet<int> MouseButtons = new HashSet<int>();
        internal static readonly Dictionary<string, float> Axes = new Dictionary<string, float>();

        private static readonly List<Component> Comps = new List<Component>();
        private static readonly Dictionary<object, (int index, string name, Action build)> Scenes = new Dictionary<object, (int, string, Action)>();
        private static readonly Dictionary<(Type, string), MethodInfo> Methods = new Dictionary<(Type, string), MethodInfo>();
        private static readonly List<(MonoBehaviour owner, string method, double due)> Invokes = new List<(MonoBehaviour, string, double)>();
        private static readonly List<Coroutine> Coroutines = new List<Coroutine>();
        private static readonly List<(Object obj, double due)> Doomed = new List<(Object, double)>();
        private static object _pendingScene;
        private static int _building, _frame;
        private static double _fixedTime;

        public static void AddScene(int index, string name, Action build)
        {
            Scenes[index] = Scenes[name] = (index, name, build);
        }

        public static void Reset()
        {
            foreach (var go in Objects.ToList()) DestroyNow(go);
            Invokes.Clear();
            Coroutines.Clear();
            Doomed.Clear();
            Keys.Clear();
            MouseButtons.Clear();
            Axes.Clear();
            GuiLabels.Clear();
            Errors.Clear();
            _pendingScene = null;
            Time.timeScale = 1f;
            ScaledTime = _fixedTime = 0;
            QuitRequested = false;
        }

        public static void Load(object scene)
        {
            _pendingScene = scene;
            LoadPending();
        }

        internal static void RequestLoad(object scene)
        {
            if (!Scenes.ContainsKey(scene)) throw new ArgumentException("Scene not registered: " + scene);
            _pendingScene = scene;
        }

        private static void LoadPending()
        {
            var scene = Scenes[_pendingScene];
            _pendingScene = null;
            foreach (var go in Objects.Where(o => o._transform._parent == null && !o._keep).ToList()) DestroyNow(go);
            ActiveSceneName = scene.name;
            _building++;
            try { scene.build(); }
            finally { _building--; }
            foreach (var go in Objects.Where(o => o._transform._parent == null).ToList()) Wake(go);
        }

        public static GameObject Prefab(string name, bool rect = false)
        {
            MakingPrefab = true;
            try { return new GameObject(name, rect); }
            finally { MakingPrefab = false; }
        }

        public static void Run(float seconds)
        {
            for (int i = 0, n = (int)Math.Round(seconds / FrameTime); i < n && !QuitRequested; i++) Frame();
        }

        public static void Frame()
        {
            _frame++;
            // Every frame lasts exactly FrameTime times timeScale here, unlike Unity, where
            // deltaTime follows the real time each frame took.
            Time.deltaTime = FrameTime * Time.timeScale;
            ScaledTime += Time.deltaTime;
            RunStarts();
            while (_fixedTime + FrameTime <= ScaledTime + 1e-9)
            {
                _fixedTime += FrameTime;
                SendAll("FixedUpdate");
                Physics.Step();
            }
            RunStarts();
            SendAll("Update");
            RunInvokes();
            RunCoroutines(false);
            SendAll("LateUpdate");
            GuiLabels.Clear();
            SendAll("OnGUI");
            RunCoroutines(true);
            foreach (var d in Doomed.Where(d => d.due <= ScaledTime + 1e-6).ToList())
            {
                Doomed.Remove(d);
                DestroyNow(d.obj);
            }
            if (_pendingScene != null) LoadPending();
            Keys.Clear();
            MouseButtons.Clear();
        }

        // ---- input and the screen

        public static void Key(KeyCode key) { Keys.Add(key); }
        public static void Click(int button = 0) { MouseButtons.Add(button); }
        public static void Axis(string name, float value) { Axes[name] = value; }

        public static GameObject Find(string name)
        {
            return Objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
        }

        public static GameObject FindAny(string name)
        {
            return Objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy) ?? Objects.FirstOrDefault(o => o.name == name);
        }

        public static bool Tap(string name)
        {
            var go = Find(name);
            if (go == null) return false;
            foreach (var h in go._components.OfType<IPointerDownHandler>().ToList()) h.OnPointerDown(new PointerEventData());
            var button = go.GetComponent<Button>();
            if (button != null && button.enabled) button.onClick.Invoke();
            return true;
        }

        public static bool Press(string name, bool down = true)
        {
            var go = Find(name);
            if (go == null) return false;
            foreach (var c in go._components.ToList())
            {
                if (down && c is IPointerDownHandler d) d.OnPointerDown(new PointerEventData());
                if (!down && c is IPointerUpHandler u) u.OnPointerUp(new PointerEventData());
            }
            return true;
        }

        public static List<string> ReadScreen()
        {
            var lines = new List<string>();
            foreach (var go in Objects.Where(o => o.activeInHierarchy))
            {
                if (go._components.Any(c => c is IPointerDownHandler || c is Button))
                    lines.Add("[" + go.name + "]" + (go.GetComponent<Animator>() is Animator a && a.enabled ? " lit" : ""));
                foreach (var c in go._components.Where(c => !c._destroyed && c.IsOn))
                {
                    if (c is Text t) lines.Add(go.name + ": " + t.text);
                    else if (c is Slider s) lines.Add(go.name + ": " + s.value.ToString("0.00"));
                    else if (c is Image i && i.type == Image.Type.Filled) lines.Add(go.name + ": fill " + i.fillAmount.ToString("0.00"));
                    else if (c is Image j && j.sprite) lines.Add(go.name + ": [" + j.sprite.name + "]");
                    else if (c is CanvasGroup g && g.alpha < 1f) lines.Add(go.name + ": dimmed " + g.alpha.ToString("0.0"));
                }
            }
            lines.AddRange(GuiLabels);
            return lines;
        }

        internal static void Print(string line) { Output(line); }

        // ---- objects and their messages

        internal static void Register(GameObject go)
        {
            if (!go._prefab) Objects.Add(go);
        }

        internal static void AddComponent(Component c) { Comps.Add(c); }

        internal static IEnumerable<T> Live<T>() where T : Component
        {
            return Comps.OfType<T>().Where(c => !c._destroyed && c._go.activeInHierarchy).ToList();
        }

        internal static void ReplaceComponent(Component old, Component now)
        {
            int i = Comps.IndexOf(old);
            if (i >= 0) Comps[i] = now;
        }

        internal static void MakePrefab(GameObject go)
        {
            go._prefab = true;
            Objects.Remove(go);
            foreach (var c in go._components) Comps.Remove(c);
            foreach (var child in go._transform._children) MakePrefab(child.gameObject);
        }

        internal static void Wake(GameObject go)
        {
            if (_building > 0 || go._prefab || go._destroyed) return;
            foreach (var c in go._components.ToList())
            {
                if (!go.activeInHierarchy) return;
                WakeComponent(c);
            }
            foreach (var child in go._transform._children.ToList())
                if (child.gameObject._active) Wake(child.gameObject);
        }

        internal static void WakeComponent(Component c)
        {
            if (_building > 0 || c._destroyed || c._go._prefab) return;
            if (!c._awoken)
            {
                c._awoken = true;
                Send(c, "Awake");
            }
            if (c._go.activeInHierarchy) EnableComponent(c);
        }

        internal static void EnableComponent(Component c)
        {
            if (!c.IsOn || c._enabledCalled || c._destroyed) return;
            c._enabledCalled = true;
            Send(c, "OnEnable");
        }

        internal static void DisableComponent(Component c)
        {
            if (!c._enabledCalled) return;
            c._enabledCalled = false;
            Send(c, "OnDisable");
        }

        internal static void Sleep(GameObject go)
        {
            Physics.Forget(go);
            foreach (var c in go._components.ToList())
            {
                DisableComponent(c);
                if (c is MonoBehaviour m) StopCoroutines(m);
            }
            foreach (var child in go._transform._children.ToList())
                if (child.gameObject._active) Sleep(child.gameObject);
        }

        public static void Send(Component c, string message, params object[] args)
        {
            var key = (c.GetType(), message);
            if (!Methods.TryGetValue(key, out var method))
            {
                for (var t = c.GetType(); method == null && t != typeof(Component) && t != null; t = t.BaseType)
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == message && m.GetParameters().Length == args.Length);
                Methods[key] = method;
            }
            if (method == null) return;
            try
            {
                method.Invoke(c, args);
            }
            catch (TargetInvocationException e)
            {
                var error = e.InnerException.GetType().Name + " in " + c.GetType().Name + "." + message + ": " + e.InnerException.Message;
                Errors.Add(error + "\n" + e.InnerException.StackTrace);
                Print(error);
            }
        }

        private static void SendAll(string message)
        {
            foreach (var c in Comps.ToList())
                if (c._started && !c._destroyed && c.IsOn && c._go.activeInHierarchy) Send(c, message);
        }

        internal static void SendToObject(GameObject go, string message, object arg)
        {
            foreach (var c in go._components.ToList())
                if (!c._destroyed && c._awoken) Send(c, message, arg);
        }

        private static void RunStarts()
        {
            foreach (var c in Comps.ToList())
            {
                if (c._started || !c._awoken || c._destroyed || !c.IsOn || !c._go.activeInHierarchy) continue;
                c._started = true;
                Send(c, "Start");
            }
        }

        // ---- Invoke and coroutines

        internal static void AddInvoke(MonoBehaviour owner, string method, float delay)
        {
            Invokes.Add((owner, method, ScaledTime + delay));
        }

        private static void RunInvokes()
        {
            foreach (var inv in Invokes.Where(i => i.due <= ScaledTime + 1e-6).ToList())
            {
                Invokes.Remove(inv);
                if (!inv.owner) continue;
                for (var t = inv.owner.GetType(); t != null; t = t.BaseType)
                {
                    var m = t.GetMethod(inv.method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                    // A method name that no class in the chain declares is skipped silently here,
                    // unlike Unity, which logs an error that the method couldn't be called.
                    if (m == null) continue;
                    try { m.Invoke(inv.owner, null); }
                    catch (TargetInvocationException e)
                    {
                        Errors.Add(e.InnerException.ToString());
                        Print(e.InnerException.GetType().Name + " in " + inv.method + ": " + e.InnerException.Message);
                    }
                    break;
                }
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { _owner = owner };
            co._stack.Push(routine);
            Step(co);
            if (!co._done) Coroutines.Add(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            Coroutines.RemoveAll(c => ReferenceEquals(c._owner, owner));
        }

        private static void RunCoroutines(bool endOfFrame)
        {
            foreach (var co in Coroutines.ToList())
            {
                if (!Coroutines.Contains(co)) continue;
                if (!co._owner || !co._owner._go.activeInHierarchy)
                {
                    Coroutines.Remove(co);
                    continue;
                }
                if (co._endOfFrame != endOfFrame || co._wakeAt > ScaledTime + 1e-6) continue;
                if (!endOfFrame && co._frame >= _frame) continue;
                Step(co);
                if (co._done) Coroutines.Remove(co);
            }
        }

        private static void Step(Coroutine co)
        {
            co._endOfFrame = false;
            co._wakeAt = 0;
            co._frame = _frame;
            while (co._stack.Count > 0)
            {
                var top = co._stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e)
                {
                    Errors.Add(e.ToString());
                    Print(e.GetType().Name + " in a coroutine: " + e.Message);
                    more = false;
                    co._stack.Clear();
                    break;
                }
                if (!more)
                {
                    co._stack.Pop();
                    continue;
                }
                switch (top.Current)
                {
                    case IEnumerator nested:
                        co._stack.Push(nested);
                        continue;
                    case WaitForSeconds w:
                        co._wakeAt = ScaledTime + w._seconds;
                        return;
                    case WaitForEndOfFrame _:
                        co._endOfFrame = true;
                        return;
                    // Anything else, including a Coroutine returned by StartCoroutine, waits one
                    // frame here; Unity waits for a yielded Coroutine to finish.
                    default:
                        return;
                }
            }
            co._done = true;
        }

        // ---- Destroy and Instantiate

        internal static void Destroy(Object obj, float delay)
        {
            if (obj) Doomed.Add((obj, ScaledTime + delay));
        }

        private static void DestroyNow(Object obj)
        {
            if (!obj) return;
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy) Sleep(go);
                DestroyTree(go);
                go._transform._parent?._children.Remove(go._transform);
                go._transform._parent = null;
            }
            else if (obj is Component c)
            {
                // A Transform is removed like any other component here, unlike Unity, which
                // refuses to destroy one and logs an error.
                DisableComponent(c);
                if (c._awoken) Send(c, "OnDestroy");
                c._destroyed = true;
                c._go._components.Remove(c);
                Comps.Remove(c);
            }
            else obj._destroyed = true;
        }

        private static void DestroyTree(GameObject go)
        {
            foreach (var c in go._components.ToList())
            {
                if (c._awoken) Send(c, "OnDestroy");
                c._destroyed = true;
                Comps.Remove(c);
            }
            foreach (var child in go._transform._children.ToList()) DestroyTree(child.gameObject);
            go._destroyed = true;
            Objects.Remove(go);
        }

        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            var source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            _building++;
            GameObject copy;
            try
            {
                copy = CloneObject(source, map);
                foreach (var pair in map.ToList())
                    if (pair.Key is Component c) CopyFields(c, pair.Value, map);
                copy.name = source.name + "(Clone)";
                copy._transform.localPosition = position ?? source._transform.position;
                copy._transform.localRotation = rotation ?? source._transform.rotation;
            }
            finally { _building--; }
            Wake(copy);
            return map[original];
        }

        private static GameObject CloneObject(GameObject source, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name, source._transform is RectTransform) { layer = source.layer, tag = source.tag };
            go._active = source._active;
            map[source] = go;
            map[source._transform] = go._transform;
            foreach (var c in source._components.Where(c => !(c is Transform)))
            {
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                go.Attach(copy);
                map[c] = copy;
            }
            foreach (var child in source._transform._children)
                CloneObject(child.gameObject, map)._transform.SetParent(go._transform, false);
            return go;
        }

        private static void CopyFields(object source, object target, Dictionary<Object, Object> map)
        {
            for (var t = source.GetType(); t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || f.IsInitOnly) continue;
                    bool ours = t.Assembly == typeof(Object).Assembly;
                    if (!ours && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    if (!ours && typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    f.SetValue(target, MapValue(f.GetValue(source), map));
                }
            }
        }

        private static object MapValue(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case null:
                    return null;
                case Object o:
                    return map.TryGetValue(o, out var m) ? m : o;
                // Every UnityEvent in the clone starts with no listeners here, unlike Unity, which
                // carries over the persistent listeners set in the editor.
                case Events.UnityEventBase e:
                    return Activator.CreateInstance(e.GetType());
                case Array a:
                    var array = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) array.SetValue(MapValue(a.GetValue(i), map), i);
                    return array;
                case IList list when value.GetType().IsGenericType:
                    var copy = (IList)Activator.CreateInstance(value.GetType());
                    foreach (var item in list) copy.Add(MapValue(item, map));
                    return copy;
            }
            var type = value.GetType();
            if (type.IsClass && type != typeof(string) && type.IsSerializable && type.Assembly != typeof(Object).Assembly && type.Assembly != typeof(object).Assembly)
            {
                var copy = Activator.CreateInstance(type, true);
                CopyFields(value, copy, map);
                return copy;
            }
            // Other values, including class types Unity does not serialize such as dictionaries,
            // are copied by reference, so clone and original share them. In Unity the clone keeps
            // its own field initializer instead.
            return value;
        }
    }

    namespace SceneManagement
    {
        public struct Scene
        {
            public string name;
        }

        public static class SceneManager
        {
            /// <summary>
            /// An index or name not registered with AddScene throws ArgumentException in this stub,
            /// unlike Unity, which logs an error that the scene couldn't be loaded.
            /// </summary>
            public static void LoadScene(int sceneBuildIndex) { Host.RequestLoad(sceneBuildIndex); }
            public static void LoadScene(string sceneName) { Host.RequestLoad(sceneName); }
            public static Scene GetActiveScene() { return new Scene { name = Host.ActiveSceneName }; }
        }
    }
}
