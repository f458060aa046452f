// Stand-in only (no Unity counterpart): the driver that the player and tests use to run the game's frames and scenes.
// Note for other stand-ins: Instantiate copies public and [SerializeField] fields (also of [Serializable] classes,
// which it rebuilds with their constructor), so keep state that a clone must carry in such fields, and runtime-only
// state (e.g. UnityEvent's runtime listeners) in private fields without [SerializeField]: clones then start without it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        static readonly List<GameObject> _gameObjects = new List<GameObject>();
        static readonly List<MonoBehaviour> _behaviours = new List<MonoBehaviour>();
        static readonly List<ScriptableObject> _assets = new List<ScriptableObject>();
        static readonly List<ScriptableObject> _assetsToWake = new List<ScriptableObject>();
        static readonly List<KeyValuePair<Object, float>> _toDestroy = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<(Type, string, int), MethodInfo> _methods = new Dictionary<(Type, string, int), MethodInfo>();
        static readonly Dictionary<string, Object> _resources = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
        static int _suspend;

        public static List<string> ResourcesFolders { get; } = new List<string>();
        public static event Action Ticked;
        public static event Action Resetting; // raised by Reset, for other stand-ins' static state

        public static IEnumerable<GameObject> AllGameObjects => _gameObjects.Where(g => !g._destroyed).ToArray();

        internal static SceneData CurrentScene => Scenes.Building ?? Scenes.Active;
        internal static IReadOnlyDictionary<string, Object> Resources => _resources;

        public static void Reset(string persistentDataPath)
        {
            foreach (GameObject go in _gameObjects) MarkDestroyed(go);
            _gameObjects.Clear();
            _behaviours.Clear();
            _assets.Clear();
            _assetsToWake.Clear();
            _toDestroy.Clear();
            _resources.Clear();
            ResourcesFolders.Clear();
            _suspend = 0;
            Coroutines.Clear();
            Scenes.Reset();
            Time.Reset();
            Input.Reset();
            Application.Reset(persistentDataPath);
            Screen.Reset();
            AudioListener.volume = 1f;
            RenderTexture.active = null;
            PlayerPrefs.Load();
            Resetting?.Invoke();
        }

        public static void RegisterScene(int buildIndex, string name, Action build) => Scenes.Register(buildIndex, name, build);
        public static void RegisterResource(string path, Object asset) => _resources[path] = asset;

        /// <summary>
        /// All load types other than AfterSceneLoad run first as one group in discovery order, then
        /// AfterSceneLoad, all within this call and tied to no scene load, while Unity runs each
        /// load type at its own point of startup.
        /// </summary>
        public static void RunRuntimeInitializeMethods(params Assembly[] assemblies)
        {
            var methods = new List<KeyValuePair<MethodInfo, RuntimeInitializeLoadType>>();
            foreach (Assembly a in assemblies)
            {
                foreach (Type t in a.GetTypes())
                {
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        var attr = m.GetCustomAttribute<RuntimeInitializeOnLoadMethodAttribute>();
                        if (attr != null) methods.Add(new KeyValuePair<MethodInfo, RuntimeInitializeLoadType>(m, attr.loadType));
                    }
                }
            }
            int Order(RuntimeInitializeLoadType t) => t == RuntimeInitializeLoadType.AfterSceneLoad ? 1 : 0;
            foreach (var m in methods.OrderBy(p => Order(p.Value))) Call(null, m.Key, null);
        }

        public static void Step(float deltaTime)
        {
            Time.Advance(deltaTime);
            Input.BeginFrame();
            foreach (MonoBehaviour mb in _behaviours.ToArray())
            {
                if (!mb._started && mb._awoken && mb.isActiveAndEnabled)
                {
                    mb._started = true;
                    Send(mb, "Start", null);
                }
            }
            SendToStarted("Update");
            Coroutines.Resume(false);
            SendToStarted("LateUpdate");
            try
            {
                Ticked?.Invoke();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            Coroutines.Resume(true);
            for (int i = _toDestroy.FindIndex(p => p.Value <= Time.time); i >= 0; i = _toDestroy.FindIndex(p => p.Value <= Time.time))
            {
                Object obj = _toDestroy[i].Key;
                _toDestroy.RemoveAt(i);
                DestroyNow(obj);
            }
            Scenes.RunPending();
            _gameObjects.RemoveAll(g => g._destroyed);
            _behaviours.RemoveAll(b => b._destroyed);
            Input.EndFrame();
        }

        public static void SendApplicationPause(bool paused) => SendToActive("OnApplicationPause", paused);

        static void SendToStarted(string message)
        {
            foreach (MonoBehaviour mb in _behaviours.ToArray())
            {
                if (mb._started && mb.isActiveAndEnabled) Send(mb, message, null);
            }
        }

        static void SendToActive(string message, object arg)
        {
            foreach (MonoBehaviour mb in _behaviours.ToArray())
            {
                if (!mb._destroyed && mb._awoken && mb.gameObject.activeInHierarchy) Send(mb, message, arg);
            }
        }

        internal static MethodInfo FindMethod(Type type, string name, int argCount)
        {
            var key = (type, name, argCount);
            if (_methods.TryGetValue(key, out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == argCount && !m.IsGenericMethodDefinition);
                if (found != null) break;
            }
            return _methods[key] = found;
        }

        // Calls a message method (public or private) if the object has one; an IEnumerator result runs as a coroutine.
        internal static void Send(Object target, string message, object arg)
        {
            Type type = target.GetType();
            MethodInfo m = arg != null ? FindMethod(type, message, 1) ?? FindMethod(type, message, 0) : FindMethod(type, message, 0);
            if (m != null) Call(target, m, m.GetParameters().Length == 1 ? new[] { arg } : null);
        }

        static void Call(Object target, MethodInfo m, object[] args)
        {
            try
            {
                object result = m.Invoke(target, args);
                if (result is IEnumerator routine && target is MonoBehaviour mb) Coroutines.Start(mb, routine, m.Name);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
        }

        internal static void Register(GameObject go)
        {
            go._scene = CurrentScene;
            _gameObjects.Add(go);
        }

        internal static void Register(ScriptableObject so)
        {
            _assets.Add(so);
            if (_suspend > 0) _assetsToWake.Add(so);
            else WakeAsset(so);
        }

        static void WakeAsset(ScriptableObject so)
        {
            Send(so, "Awake", null);
            Send(so, "OnEnable", null);
        }

        // While suspended (a scene building, a clone being made) no Awake/OnEnable is sent; the caller refreshes after.
        internal static void Suspend() => _suspend++;

        internal static void Resume()
        {
            if (--_suspend > 0) return;
            foreach (ScriptableObject so in _assetsToWake.ToArray()) WakeAsset(so);
            _assetsToWake.Clear();
        }

        internal static void ComponentAdded(Component c)
        {
            if (c is MonoBehaviour mb) _behaviours.Add(mb);
            RefreshComponent(c);
        }

        // Sends the activation messages that the tree's state now calls for (Awake, OnEnable, OnDisable).
        internal static void RefreshTree(GameObject go)
        {
            if (_suspend > 0 || go._destroyed) return;
            foreach (Component c in go._components.ToArray()) RefreshComponent(c);
            foreach (Transform child in go.transform._children.ToArray()) RefreshTree(child.gameObject);
        }

        internal static void RefreshComponent(Component c)
        {
            GameObject go = c._gameObject;
            if (_suspend > 0 || c._destroyed || go == null || go._destroyed) return;
            if (!c._awoken && go.activeInHierarchy)
            {
                c._awoken = true;
                if (c is MonoBehaviour) Send(c, "Awake", null);
            }
            if (c is Behaviour b)
            {
                bool on = b.isActiveAndEnabled && b._awoken;
                if (on && !b._enableSent)
                {
                    b._enableSent = true;
                    if (b is MonoBehaviour) Send(b, "OnEnable", null);
                }
                else if (!on && b._enableSent)
                {
                    b._enableSent = false;
                    if (b is MonoBehaviour) Send(b, "OnDisable", null);
                }
            }
            if (c is MonoBehaviour m && !go.activeInHierarchy) Coroutines.StopAll(m);
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            if (obj) _toDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        internal static void DestroyNow(Object obj)
        {
            if (!obj) return;
            switch (obj)
            {
                case GameObject go:
                    go._dying = true;
                    RefreshTree(go);
                    foreach (GameObject g in Tree(go))
                    {
                        foreach (Component c in g._components.ToArray())
                        {
                            if (c is MonoBehaviour mb && mb._awoken && !mb._destroyed) Send(mb, "OnDestroy", null);
                        }
                    }
                    go.transform._parent?._children.Remove(go.transform);
                    MarkDestroyed(go);
                    break;
                case Transform _:
                    Debug.LogError("Destroying the transform component is not permitted.");
                    break;
                case Component c:
                    if (c is Behaviour b && b._enableSent)
                    {
                        b._enableSent = false;
                        if (b is MonoBehaviour) Send(b, "OnDisable", null);
                    }
                    if (c is MonoBehaviour m)
                    {
                        Coroutines.StopAll(m);
                        Coroutines.StopInvokes(m);
                        if (m._awoken) Send(m, "OnDestroy", null);
                    }
                    c._gameObject._components.Remove(c);
                    c._destroyed = true;
                    break;
                case ScriptableObject so:
                    Send(so, "OnDisable", null);
                    Send(so, "OnDestroy", null);
                    so._destroyed = true;
                    _assets.Remove(so);
                    break;
                default:
                    obj._destroyed = true;
                    break;
            }
        }

        static void MarkDestroyed(GameObject root)
        {
            foreach (GameObject g in Tree(root))
            {
                foreach (Component c in g._components)
                {
                    c._destroyed = true;
                    if (c is MonoBehaviour m) Coroutines.StopInvokes(m);
                }
                g._destroyed = true;
            }
        }

        internal static List<GameObject> Tree(GameObject root)
        {
            var list = new List<GameObject> { root };
            for (int i = 0; i < list.Count; i++)
            {
                foreach (Transform c in list[i].transform._children) list.Add(c.gameObject);
            }
            return list;
        }

        internal static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target is Component c ? c.gameObject : target as GameObject;
            if (go) go.transform.root.gameObject._scene = Scenes.DontDestroy;
        }

        internal static IEnumerable<Object> FindObjects(Type type, bool includeInactive)
        {
            if (typeof(ScriptableObject).IsAssignableFrom(type)) return _assets.Where(a => !a._destroyed && type.IsInstanceOfType(a)).ToArray();
            var found = new List<Object>();
            foreach (GameObject go in _gameObjects)
            {
                if (go._destroyed || !(includeInactive || go.activeInHierarchy)) continue;
                if (type.IsInstanceOfType(go)) found.Add(go);
                else found.AddRange(go._components.Where(c => !c._destroyed && type.IsInstanceOfType(c)));
            }
            return found;
        }

        internal static IEnumerable<GameObject> Roots(SceneData scene) =>
            _gameObjects.Where(g => !g._destroyed && g.transform._parent == null && g._scene == scene).ToArray();
    }
}
