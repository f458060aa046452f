/*
 * Loads and unloads scenes by build index, and gives promises that resolve once a scene is loaded
 * or active. Every load helper goes through InternalTryLoadScene. It sets a per-index flag in
 * _sceneLoading before starting the load and clears it when WaitForScene settles, so repeated
 * requests for a pending scene start no second load. The unload helpers are coroutine enumerators
 * that do nothing until they are iterated, for example by StartCoroutine. The Ensure helpers defer
 * their result to the end of a frame whenever any load was started.
 */
using System;
using System.Linq;
using RSG;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Utils;

namespace Assets.Scripts.Utils
{
    public static class SceneUtil
    {
        /// <summary>
        /// Set to true by the static constructor, that is on first use of the class; nothing here
        /// sets it back.
        /// </summary>
        public static  bool IsPlaying { get; private set; }

        /// <summary>
        /// One flag per build-settings scene. It is set while a load started here has not yet been
        /// seen as loaded, or until the wait for it times out.
        /// </summary>
        private  static readonly bool[] _sceneLoading;

        static SceneUtil()
        {
            // Sized once from the build settings, so any sceneIndex that reaches the flag checks
            // must lie in 0 to sceneCountInBuildSettings - 1, or indexing throws
            // IndexOutOfRangeException.
            _sceneLoading = new bool[SceneManager.sceneCountInBuildSettings];
            IsPlaying = true;
        }

        public static bool IsSceneLoaded(int sceneIndex)
        {
            var scene = SceneManager.GetSceneByBuildIndex(sceneIndex);
            return scene.isLoaded;
        }

        private static bool IsSceneLoading(int sceneIndex)
        {
            return _sceneLoading[sceneIndex];
        }

        public static bool TryLoadSceneSingle(int sceneIndex, bool loadAsync = false)
        {
            return InternalTryLoadScene(sceneIndex, LoadSceneMode.Single, loadAsync);
        }

        public static bool TryLoadSceneAdditive(int sceneIndex, bool loadAsync = false)
        {
            return InternalTryLoadScene(sceneIndex, LoadSceneMode.Additive, loadAsync);
        }

        /// <summary>
        /// Returns false only when the scene is already loaded. True means a load was started now
        /// or an earlier one is still pending, so true does not mean the scene is ready.
        /// </summary>
        private static bool InternalTryLoadScene(int sceneIndex, LoadSceneMode loadSceneMode, bool loadAsync = false)
        {
            var isSceneLoaded = IsSceneLoaded(sceneIndex);
            if (isSceneLoaded)
            {
                return false;
            }

            bool isSceneLoading = IsSceneLoading(sceneIndex);
            if (isSceneLoading)
            {
                return true;
            }

            // Set before the load so that further requests for this index return true without
            // loading again, until WaitForScene settles.
            _sceneLoading[sceneIndex] = true;

            if (loadAsync)
            {
                SceneManager.LoadSceneAsync(sceneIndex, loadSceneMode);
            }
            else
            {
                SceneManager.LoadScene(sceneIndex, loadSceneMode);
            }

            // Both the resolve and the reject handler clear the flag, so a load that does not show
            // up before the timeout can be requested again.
            WaitForScene(sceneIndex).Done(() =>
            {
                _sceneLoading[sceneIndex] = false;
            }, exception => _sceneLoading[sceneIndex] = false);

            return true;
        }

        public static IPromise WaitForScene(int sceneIndex, float timeout = 5.0f)
        {
            return PromiseUtils.WaitForCondition(() => IsSceneLoaded(sceneIndex), timeout);
        }

        public static IPromise WaitForActiveScene(int sceneIndex, float timeout = 5.0f)
        {
            return PromiseUtils.WaitForCondition
            (
                () => SceneManager.GetActiveScene().buildIndex == sceneIndex, timeout
            );
        }

        public static IPromise WaitForActiveScene(int[] scenesIndex, float timeout = 5.0f)
        {
            return PromiseUtils.WaitForCondition
            (
                () => scenesIndex.Any(sceneIndex => sceneIndex == SceneManager.GetActiveScene().buildIndex),
                timeout
            );
        }

        public static System.Collections.IEnumerator UnloadAllScenes(params int[] scenesToKeep)
        {
            var scenesToUnload = new System.Collections.Generic.List<int>();
            // SceneManager.sceneCount counts only the currently loaded scenes. Indices are
            // gathered first and unloaded afterwards, not while walking the list.
            for (var sceneId = 0; sceneId < SceneManager.sceneCount; sceneId++)
            {
                int buildIndex = SceneManager.GetSceneAt(sceneId).buildIndex;
                if (scenesToKeep.Contains(buildIndex))
                {
                    continue;
                }

                scenesToUnload.Add(buildIndex);
            }
            
            // Yielding the nested enumerator runs UnloadScenes inside the caller's coroutine,
            // which continues only after it finishes.
            yield return UnloadScenes(scenesToUnload.ToArray());
        }
        
        public static System.Collections.IEnumerator UnloadScenes(params int[] scenesToUnload)
        {
            if (scenesToUnload == null || scenesToUnload.Length == 0)
            {
                yield break;
            }

            var scenesToUnloadCount = scenesToUnload.Length;
            for (var sceneIndex = 0; sceneIndex < scenesToUnloadCount; sceneIndex++)
            {
                var targetScene = scenesToUnload[sceneIndex];
                if (!IsSceneLoaded(targetScene))
                {
                    continue;
                }

                // Each unload operation is yielded before the next one starts, so scenes go one at
                // a time in array order.
                yield return SceneManager.UnloadSceneAsync(targetScene);
            }
        }

        public static IPromise EnsureScenesLoadAdditive(params int[] sceneIndexesToEnsureLoaded)
        {
            Promise promise = new Promise();
            bool load = false;
            foreach (var sceneIndex in sceneIndexesToEnsureLoaded)
            {
                // The call is written before || so it runs for every index; with load first,
                // short-circuiting would skip every scene after the first one that started
                // loading. Example: for {2, 3} with 2 loaded and 3 not, the calls give false then
                // true, so load ends true.
                load = TryLoadSceneAdditive(sceneIndex) || load;
            }
            
            // Wait a bit for scripts on loaded scenes to initialize
            if (load)
            {
                PromiseUtils.WaitForEndOfFrame().Done(() => promise.Resolve());
            }
            else
            {
                promise.Resolve();
            }
            return promise;
        }
        
        public static void EnsureScenesLoadAdditiveBeforeAction(Action action, params int[] sceneIndexesToEnsureLoaded)
        {
            bool load = false;
            foreach (var sceneIndex in sceneIndexesToEnsureLoaded)
            {
                load = TryLoadSceneAdditive(sceneIndex) || load;
            }
            
            // Wait a bit for scripts on loaded scenes to initialize
            if (load)
            {
                // As in EnsureScenesLoadAdditive, the action runs at once when nothing new had to
                // load, and otherwise after the end of the frame.
                PromiseUtils.WaitForEndOfFrame().Then(() => action.SafeInvoke());
            }
            else
            {
                action.SafeInvoke();
            }
        }
        
        /// <summary>
        /// Returns a list of the scenes in the order they are in the hierarchy.
        /// </summary>
        public static Scene[] GetActiveScenesInHierarchy() 
        {
            var scenes = new Scene[SceneManager.sceneCount];
            for(var ctr = 0; ctr < SceneManager.sceneCount; ctr++) {
                scenes[ctr] = SceneManager.GetSceneAt(ctr);
            } 
            return scenes;
        }
    }
}
