/*
 * On awake, loads the scene with the configured build index additively unless an open scene
 * already has that index. It then sets the scene that was active before back as active. The unset
 * value -1 only logs an error.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Assets.Scripts.Utils
{
    public class LoadSceneAdditiveIfNotLoaded : MonoBehaviour
    {
        #region Public Properties

        /// <summary>
        /// The index of the scene in build settings
        /// </summary>
        [SerializeField, Tooltip("The number of the scene in build settings")]
        private int _sceneToLoad = -1;

        #endregion

        #region MonoBehaviour

        private void Awake()
        {
            if (_sceneToLoad == -1)
            {
                Debug.LogError("No scene selected");
                return;
            }

            // Checks every open scene by build index; a match means the scene is already present
            // and nothing is loaded.
            for (int i = 0; i < SceneManager.sceneCount; i++)
            {
                if (SceneManager.GetSceneAt(i).buildIndex == _sceneToLoad)
                {
                    return;
                }
            }

            var currentActiveScene = SceneManager.GetActiveScene();
            SceneManager.LoadScene(_sceneToLoad, LoadSceneMode.Additive);
            SceneManager.SetActiveScene(currentActiveScene);
        }

        #endregion
    }
}
