/*
 * A full-screen canvas group that blocks input while shown and fades with LeanTween tweens keyed
 * to this object. Start shows it at once. Show reactivates the object and makes it opaque, either
 * immediately or over _fadeTime, and calls onDone when fully opaque. Hide fades it to zero; when
 * the fade completes, it stops blocking raycasts and deactivates the object. IsShown changes when
 * a method is called, not when its fade ends.
 */
using System;

using UnityEngine;
using TMPro;

namespace ColorGarden
{
	public class FloatingBlockScreen : MonoSingleton<FloatingBlockScreen>
	{
		[SerializeField] private TextMeshProUGUI _loadingLabel;
		[SerializeField] private GameObject _background;
		[SerializeField] private CanvasGroup _blockCanvas;
		
		[SerializeField] private float _fadeTime;

		private int _numberPoints = 1;
		public bool IsShown { get; private set; }

		private void Start()
		{
			_background.gameObject.SetActive(true);
			Show(null, true);
		}

		public void Show(Action onDone = null, bool immediate = false)
		{
			// Show always restarts from alpha 0, even when the block is already visible.
			_blockCanvas.alpha = 0;
			_blockCanvas.blocksRaycasts = true;
			_blockCanvas.interactable = false;
			
			gameObject.SetActive(true);
			IsShown = true;

			if (!immediate) {
				// An unfinished Hide fade must not deactivate the block once it is shown again.
				LeanTween.cancel(gameObject);
				LeanTween.value(gameObject, 0, 1, _fadeTime).setOnUpdate((float val) =>
					{
						_blockCanvas.alpha = val;
					}).
					setOnComplete(() => AnimationUtils.SafeInvoke(onDone));
			} else {
				LeanTween.cancel(gameObject);
				_blockCanvas.alpha = 1f;
				AnimationUtils.SafeInvoke(onDone);
			}
		}

		public void Hide()
		{
			_blockCanvas.alpha = 1;
			_blockCanvas.blocksRaycasts = true;
			_blockCanvas.interactable = false;
			
			LeanTween.value(gameObject, 0, 1, _fadeTime).setOnUpdate((float val) =>
				{
					_blockCanvas.alpha = (1f - val);
				}).
				setOnComplete(() =>
				{
					_blockCanvas.alpha = 0;
					_blockCanvas.blocksRaycasts = false;
					gameObject.SetActive(false);
				});
			
			// Set right away, so IsShown already reads false while the fade-out is still running.
			IsShown = false;
		}

		/// <summary>
		/// Isometric grid to position; steps of 128 along x and 74 along y, with x counted back
		/// from 30.
		/// </summary>
		public Vector3 GetBlockPosition(int x, int z)
		{
			Vector2 pos = Vector3.zero;
			
			// Halving 256 and quartering 296 give steps of 128 and 74 in integer arithmetic. For
			// example, x 30 and z 1 give (128, 2146).
			pos.x -= (30-x) * 256 / 2;
			pos.x += z * 256 / 2;	
			
			pos.y += x * 296 / 4;
			pos.y -= z * 296 / 4;

			// Returned as a Vector3 with z 0 through the implicit Vector2 conversion.
			return pos;
		}

		protected override void InternalInit()
		{
		}

		protected override void InternalOnDestroy()
		{
		}
	}
}
