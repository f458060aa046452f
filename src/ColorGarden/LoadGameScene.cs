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
			// The first instance wins; later copies destroy themselves, and Start returns early
			// for them.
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
				// On the first scene the game scene loads additively only after the terms are
				// approved, with a 0.1 second delay.
				_terms.OnApproved += () =>
				{
					PromiseUtils.WaitFor(0.1f).Then(() =>
					{
						SceneManager.LoadScene(SceneConsts.Game, LoadSceneMode.Additive);
					});
				};
				_terms.gameObject.SetActive(true);
            } else {
				// Started from another scene, scene 0 is loaded additively so both are present.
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

			// The game scene is fully unloaded before it is reloaded, so two copies never exist at
			// once.
			AsyncOperation async = SceneManager.UnloadSceneAsync (SceneConsts.Game);
			while (!async.isDone)
				yield return async;
			async = SceneManager.LoadSceneAsync (SceneConsts.Game, LoadSceneMode.Additive);
			while(!async.isDone)
				yield return async;
		}
	}
}
