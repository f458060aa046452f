/*
 * Drags a RectTransform in local space within a circle of radius _currentMaxDistance, using drag
 * event deltas and deltas from PinchZoom. When a drag ends, a coroutine glides the target toward a
 * point beyond the release, unless the last move hit the limit. A level load resets the target to
 * the origin and the limit to 1400. Base level completion tweens the target back to zero and
 * blocks panning until that tween ends.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.EventSystems;

using Assets.Scripts;
using Game.Scripts.Data;

public class Panner : MonoBehaviour, IDragHandler, IBeginDragHandler, IEndDragHandler
{
	[SerializeField] private Canvas _canvas;
	[SerializeField] private RectTransform _target;
	[SerializeField] private EndDragEventConfig _endDragEventConfig;
	
	private Coroutine _stopDragRoutine;
	/// <summary>
	/// Stays 0 until the first LevelLoaded, so until then Pan holds the target at the origin.
	/// </summary>
	private float _currentMaxDistance;
	private float _maxDistance = 1400f;
	private bool _canPan = true;

	public static Panner instance = null;
	public static bool IsPanning = false;
	[HideInInspector]
	public bool IsOverflowMaxDistance = false;
	
	void Awake()
	{
		instance = this;
	}

	private void Start()
	{
		// Both instances must exist by Start; OnDestroy removes these handlers only from instances
		// that still exist.
		TileManager.instance.LevelLoaded += Reset;
		GameLogic.instance.BaseLevelCompleted += OnTileCompleted;
		Debug.Log("Int Pointer Size : " + System.IntPtr.Size);
	}

	void OnTileCompleted()
	{
		_canPan = false;
		// Tweens and any glide are stopped before the return tween, so nothing keeps moving the
		// target against it.
		LeanTween.cancel(_target.gameObject);
		StopDragCoroutine();
		LeanTween.moveLocal(_target.gameObject, Vector3.zero, .7f).setEaseInOutQuad().setOnComplete(() => _canPan = true);
	}

	public void OnEnteredGameMode()
	{
		LeanTween.cancel(_target.gameObject);
		StopDragCoroutine();
		_target.localPosition = Vector3.zero;
		IsPanning = false;
	}

	void OnDestroy()
	{
		if (TileManager.instance != null) {
			TileManager.instance.LevelLoaded -= Reset;
		}
		if (GameLogic.instance != null) {
			GameLogic.instance.BaseLevelCompleted -= OnTileCompleted;
		}
	}

	private void Reset()
	{
		_currentMaxDistance = _maxDistance;
		StopDragCoroutine();
		_target.localPosition = Vector3.zero;
		_canPan = true;
		IsPanning = false;
	}

	public void OnDrag(PointerEventData eventData)
	{
		if(!_canPan) return;

		if (!PinchZoom.IsPinching) {
			Pan(eventData.delta);
		}
	}

	public void Pan(Vector2 deltaPosition)
	{
			Vector3 positionOffset =
				new Vector3(deltaPosition.x, deltaPosition.y, 0f);
			Vector3 nextPosition = _target.localPosition + positionOffset;
			// The clamp uses the current position's direction, not the attempted one. For example,
			// at (1000,0) with limit 1400, a delta of (0,1000) lands at (1400,0); at the origin
			// the target stays put.
			if (nextPosition.magnitude > _currentMaxDistance) {
				_target.localPosition = _target.localPosition.normalized * _currentMaxDistance;
				IsOverflowMaxDistance = true;
			} else {
				_target.localPosition = nextPosition;
				IsOverflowMaxDistance = false;
			}
	}
	
	public void OnBeginDrag(PointerEventData eventData)
	{
		IsPanning = true;
		StopDragCoroutine();
	}

	public void OnEndDrag(PointerEventData eventData)
	{
		IsPanning = false;
		// The flag reflects only the last Pan call, so a drag that ends against the limit skips
		// the glide.
		if (!IsOverflowMaxDistance) {
			SmoothlyEndDrag(eventData);
		}

		IsOverflowMaxDistance = false;
	}

	public void SmoothlyEndDrag(PointerEventData eventData)
	{
		Vector3 positionOffset =
			new Vector3(eventData.delta.x, eventData.delta.y, 0f);
		_stopDragRoutine = StartCoroutine(SmoothlyStopDragRoutine(positionOffset));
	}

	/// <summary>
	/// Lerps toward a point OffsetMultiplier times the last frame delta away.
	/// </summary>
	private IEnumerator SmoothlyStopDragRoutine(Vector3 positionOffset)
	{
		float elapsedTime = 0;
		// For example, a last delta of (10,0) with OffsetMultiplier 20 aims 200 units right of the
		// release point.
		Vector3 offsetPos = positionOffset * _endDragEventConfig.OffsetMultiplier;
		Vector3 finalEndPos = _target.localPosition + offsetPos;

		while (elapsedTime < _endDragEventConfig.Duration)
		{
			Vector3 nextPosition = _target.localPosition + positionOffset;
			
			// Each step tests the position plus one raw delta against the limit and, if that falls
			// outside, retargets to the circle point along the current direction.
			if (nextPosition.magnitude > _currentMaxDistance) {
				finalEndPos = _target.localPosition.normalized * _currentMaxDistance;
			}
			
			// A lerp factor of deltaTime * Speed gives an ease-out; at Speed 5 and 60 fps, each
			// frame covers about 8% of the remaining distance. The loop ends after Duration
			// seconds whether or not the target is reached.
			_target.localPosition = Vector3.Lerp(
				_target.localPosition,
				finalEndPos,
				Time.deltaTime * _endDragEventConfig.Speed);
			
			elapsedTime += Time.deltaTime;
			yield return null;
		}
	}

	public void StopDragCoroutine()
	{
		if (_stopDragRoutine != null) {
			StopCoroutine(_stopDragRoutine);
			_stopDragRoutine = null;
		}
	}
}
