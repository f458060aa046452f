// Stand-in for Unity's UnityEngine.SceneManagement: scenes built by builders that the start registers with Engine.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    internal sealed class SceneData
    {
        internal int handle;
        internal string name;
        internal int buildIndex;
        internal bool isLoaded;
    }

    /// <summary>
    /// Has no IsValid or path, unlike Unity's Scene; a default Scene has handle 0 and build index
    /// -1.
    /// </summary>
    public struct Scene : IEquatable<Scene>
    {
        readonly SceneData _data;

        internal Scene(SceneData data) { _data = data; }

        public int handle => _data?.handle ?? 0;
        public string name => _data?.name;
        public int buildIndex => _data?.buildIndex ?? -1;
        public bool isLoaded => _data != null && _data.isLoaded;

        /// <summary>
        /// An invalid Scene gives an empty array; Unity throws ArgumentException for a scene that
        /// is invalid or not loaded.
        /// </summary>
        public GameObject[] GetRootGameObjects() => _data == null ? new GameObject[0] : Engine.Roots(_data).ToArray();
        public void GetRootGameObjects(List<GameObject> roots) { roots.Clear(); roots.AddRange(GetRootGameObjects()); }

        public static bool operator ==(Scene a, Scene b) => a.handle == b.handle;
        public static bool operator !=(Scene a, Scene b) => a.handle != b.handle;
        public bool Equals(Scene other) => handle == other.handle;
        public override bool Equals(object other) => other is Scene s && Equals(s);
        public override int GetHashCode() => handle;
        public override string ToString() => name;
    }

    /// <summary>
    /// Has no sceneUnloaded event; Unity raises one for each scene an unload or a single-mode load
    /// removes.
    /// </summary>
    public static class SceneManager
    {
        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        public static event Action<Scene, Scene> activeSceneChanged;

        public static int sceneCount => Scenes.Loaded.Count;
        public static int sceneCountInBuildSettings => Scenes.BuildCount;

        public static Scene GetActiveScene() => new Scene(Scenes.Active);
        public static Scene GetSceneAt(int index) => new Scene(Scenes.Loaded[index]);
        /// <summary>
        /// Only a loaded scene is found; Unity returns a valid Scene for any build index in the
        /// build settings, loaded or not.
        /// </summary>
        public static Scene GetSceneByBuildIndex(int buildIndex) => new Scene(Scenes.Loaded.FirstOrDefault(s => s.buildIndex == buildIndex));

        public static bool SetActiveScene(Scene scene)
        {
            SceneData data = Scenes.Loaded.FirstOrDefault(s => s.handle == scene.handle);
            if (data == null) return false;
            Scenes.SetActive(data);
            return true;
        }

        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single) => Scenes.RequestLoad(sceneBuildIndex, mode, false);
        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) => Scenes.RequestLoad(Scenes.IndexOf(sceneName), mode, false);
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single) => Scenes.RequestLoad(sceneBuildIndex, mode, true);
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) =>
            Scenes.RequestLoad(Scenes.IndexOf(sceneName), mode, true);
        public static AsyncOperation UnloadSceneAsync(int sceneBuildIndex) => Scenes.RequestUnload(Scenes.Loaded.FirstOrDefault(s => s.buildIndex == sceneBuildIndex));
        public static AsyncOperation UnloadSceneAsync(string sceneName) => Scenes.RequestUnload(Scenes.Loaded.FirstOrDefault(s => s.name == sceneName));
        public static AsyncOperation UnloadSceneAsync(Scene scene) => Scenes.RequestUnload(Scenes.Loaded.FirstOrDefault(s => s.handle == scene.handle));

        internal static void RaiseLoaded(Scene s, LoadSceneMode m) => sceneLoaded?.Invoke(s, m);
        internal static void RaiseActiveChanged(Scene a, Scene b) => activeSceneChanged?.Invoke(a, b);
    }

    // Loaded scenes and the loads/unloads asked for during a frame, carried out at its end.
    internal static class Scenes
    {
        sealed class Request
        {
            internal int buildIndex;
            internal SceneData unload;
            internal LoadSceneMode mode;
            internal int frame;
            internal AsyncOperation op;
        }

        static readonly Dictionary<int, KeyValuePair<string, Action>> _builders = new Dictionary<int, KeyValuePair<string, Action>>();
        static readonly List<Request> _requests = new List<Request>();
        static int _lastHandle;

        internal static readonly List<SceneData> Loaded = new List<SceneData>();
        internal static SceneData Active;
        internal static SceneData Building;
        internal static SceneData DontDestroy;

        internal static int BuildCount => _builders.Count == 0 ? 0 : _builders.Keys.Max() + 1;

        internal static void Reset()
        {
            _builders.Clear();
            _requests.Clear();
            Loaded.Clear();
            Building = null;
            DontDestroy = new SceneData { handle = ++_lastHandle, name = "DontDestroyOnLoad", buildIndex = -1, isLoaded = true };
            Active = new SceneData { handle = ++_lastHandle, name = "", buildIndex = -1, isLoaded = true };
            Loaded.Add(Active);
        }

        internal static void Register(int buildIndex, string name, Action build) => _builders[buildIndex] = new KeyValuePair<string, Action>(name, build);

        internal static int IndexOf(string name)
        {
            foreach (var pair in _builders)
            {
                if (pair.Value.Key == name || pair.Value.Key.EndsWith("/" + name)) return pair.Key;
            }
            return -1;
        }

        internal static AsyncOperation RequestLoad(int buildIndex, LoadSceneMode mode, bool async)
        {
            if (!_builders.ContainsKey(buildIndex))
            {
                Debug.LogError($"Scene with build index {buildIndex} couldn't be loaded because it has not been added to the build settings");
                return null;
            }
            var op = new AsyncOperation();
            _requests.Add(new Request { buildIndex = buildIndex, mode = mode, frame = Time.frameCount + (async ? 1 : 0), op = op });
            return op;
        }

        internal static AsyncOperation RequestUnload(SceneData scene)
        {
            if (scene == null || Loaded.Count < 2) return null;
            var op = new AsyncOperation();
            _requests.Add(new Request { unload = scene, frame = Time.frameCount + 1, op = op });
            return op;
        }

        internal static void RunPending()
        {
            while (_requests.Count > 0)
            {
                Request r = _requests[0];
                if (r.frame > Time.frameCount) return;
                if (r.unload == null && !r.op.allowSceneActivation)
                {
                    r.op.progress = 0.9f;
                    return;
                }
                _requests.RemoveAt(0);
                if (r.unload != null) Unload(r.unload);
                else Load(r.buildIndex, r.mode);
                r.op.Finish();
            }
        }

        internal static void SetActive(SceneData scene)
        {
            if (scene == Active) return;
            SceneData old = Active;
            Active = scene;
            SceneManager.RaiseActiveChanged(new Scene(old), new Scene(scene));
        }

        static void Unload(SceneData scene)
        {
            if (!Loaded.Contains(scene)) return;
            foreach (GameObject go in Engine.Roots(scene)) Engine.DestroyNow(go);
            scene.isLoaded = false;
            Loaded.Remove(scene);
            if (Active == scene && Loaded.Count > 0) SetActive(Loaded[0]);
        }

        static void Load(int buildIndex, LoadSceneMode mode)
        {
            var builder = _builders[buildIndex];
            var scene = new SceneData { handle = ++_lastHandle, name = builder.Key, buildIndex = buildIndex };
            if (mode == LoadSceneMode.Single)
            {
                foreach (SceneData old in Loaded.ToArray())
                {
                    foreach (GameObject go in Engine.Roots(old)) Engine.DestroyNow(go);
                    old.isLoaded = false;
                    Loaded.Remove(old);
                }
            }
            Loaded.Add(scene);
            SceneData previous = Active;
            if (mode == LoadSceneMode.Single) Active = scene;
            Building = scene;
            Engine.Suspend();
            try
            {
                builder.Value?.Invoke();
            }
            finally
            {
                Building = null;
                Engine.Resume();
            }
            scene.isLoaded = true;
            foreach (GameObject go in Engine.Roots(scene)) Engine.RefreshTree(go);
            if (mode == LoadSceneMode.Single) SceneManager.RaiseActiveChanged(new Scene(previous), new Scene(scene));
            SceneManager.RaiseLoaded(new Scene(scene), mode);
        }
    }
}
