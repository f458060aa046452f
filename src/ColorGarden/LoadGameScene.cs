/*
 * Keeps one persistent loader that brings in the other scene additively at startup and can reload
 * the game scene later. Awake keeps the first instance and destroys duplicates. Start, on the kept
 * instance only, works from the active scene: in the lobby it shows the terms popup and loads the
 * game scene a tenth of a second after approval, and from any other scene it loads the lobby.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using Assets.Scripts.Utils;


namespace ColorGarden
{
	public class LoadGameScene : MonoBehaviour
	{
		public static LoadGameScene Instance {get; private set;}
		[SerializeField] private TermsPopup _terms;
		private void Awake()
		{
			if (Instance == null)
			{
				Instance = this;
			}
			if (Instance != this)
			{
				Destroy(gameObject);
			}
		}

		// Use this for initialization
		void Start ()
		{
			if (Instance != this) {
				return;
			}
			DontDestroyOnLoad(gameObject);
			if (SceneManager.GetActiveScene ().buildIndex == SceneConsts.Lobby) {
				_terms.OnApproved += () =>
				{
					PromiseUtils.WaitFor(0.1f).Then(() =>
					{
						SceneManager.LoadScene(SceneConsts.Game, LoadSceneMode.Additive);
					});
				};
				_terms.gameObject.SetActive(true);
            } else {
				SceneManager.LoadScene (SceneConsts.Lobby, LoadSceneMode.Additive);
			}
		}

		public void ReloadGameScene()
		{
			StartCoroutine (ReloadGameSceneInternal ());
		}

		private IEnumerator ReloadGameSceneInternal()
		{
			PlayerProgression.FirstLaunch = false;

			AsyncOperation async = SceneManager.UnloadSceneAsync (SceneConsts.Game);
			// The unload must finish before the fresh load starts, so the two operations are
			// awaited one after the other.
			while (!async.isDone)
				yield return async;
			async = SceneManager.LoadSceneAsync (SceneConsts.Game, LoadSceneMode.Additive);
			while(!async.isDone)
				yield return async;
		}
	}
}
