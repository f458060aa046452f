/*
 * A two-finger pinch changes a canvas's scaleFactor each frame, clamped to 0.5–2, and pans through
 * Panner by the fingers' average movement. It also sets the static IsPinching flag, which Panner
 * reads to ignore its own drags. Base level completion tweens the scale back to the value captured
 * at Start and blocks zooming until that tween is done. Entering the Game screen first doubles the
 * scale and then runs the same tween. Level loads snap the scale back at once.
 */
using UnityEngine;

using Assets.Scripts;

public class PinchZoom : MonoBehaviour
{
	public static bool IsPinching = false;
	
	public Canvas canvas;
	public float zoomSpeed = .21f;
	[SerializeField] private Panner _panner;
	public float _baseScale;
	
	private bool _canZoom = true;

	private void Start()
	{
		TileManager.instance.LevelLoaded += Reset;
		GameLogic.instance.BaseLevelCompleted += OnLevelCompleted;
		
		// Read before any doubling; every reset and completion tween returns to this value.
		_baseScale = canvas.scaleFactor;
		GameUIManager.instance.GameSceneChanged += OnSceneChanged;
	}

	void OnSceneChanged(ScreenStates state)
	{
		if (state == ScreenStates.Game) {
			// Doubling is instant, so the following tween plays as a zoom out from twice the base.
			canvas.scaleFactor = _baseScale * 2f;
			OnLevelCompleted();
		}
	}
	
	void OnLevelCompleted()
	{
		_canZoom = false;
		LeanTween.value(canvas.gameObject, canvas.scaleFactor, _baseScale, .6f)
			.setEaseInOutQuad()
			.setOnUpdate((float val) =>
			{
				if(canvas == null)
					return;
				
				canvas.scaleFactor = val;
			})
			.setOnComplete(() => _canZoom = true);
	}

	void OnDestroy()
	{
		if (TileManager.instance != null) {
			TileManager.instance.LevelLoaded -= Reset;
		}
		if (GameLogic.instance != null) {
			GameLogic.instance.BaseLevelCompleted -= OnLevelCompleted;
		}
		if (GameUIManager.instance != null) {
			GameUIManager.instance.GameSceneChanged -= OnSceneChanged;
		}
	}

	private void Reset()
	{
		canvas.scaleFactor = _baseScale;
		_canZoom = true;
		IsPinching = false;
	}
	
    private void Update()
    {
	    if(!_canZoom)
		    return;

	    if (Input.touchCount == 2) {
		    IsPinching = true;
            Touch touchZero = Input.GetTouch(0);
            Touch touchOne = Input.GetTouch(1);

            Vector2 touchZeroPrevPos = touchZero.position - touchZero.deltaPosition;
            Vector2 touchOnePrevPos = touchOne.position - touchOne.deltaPosition;

            float prevTouchDeltaMag = (touchZeroPrevPos - touchOnePrevPos).magnitude;
            float touchDeltaMag = (touchZero.position - touchOne.position).magnitude;

            // Positive when the fingers move closer, which lowers the scale.
            float deltaMagDiff = prevTouchDeltaMag - touchDeltaMag;

            // For example, fingers moving 10 pixels closer with zoomSpeed 0.21 lower the scale by
            // 0.21 before the clamp.
            canvas.scaleFactor -= (deltaMagDiff * zoomSpeed) * .1f;
            canvas.scaleFactor = Mathf.Clamp(canvas.scaleFactor, 0.5f, 2f);

            Vector2 deltaPosition = (touchOne.deltaPosition + touchZero.deltaPosition) * 0.5f;
            _panner.Pan(deltaPosition);
        } else if(IsPinching && Input.touchCount == 0) {
	        IsPinching = false;
        }
    }
}
