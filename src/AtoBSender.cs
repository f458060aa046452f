/*
 * Launches Count effect items from point A to consecutive star targets in the receiver's static
 * instance, through the effects controller found at Start. As each item finishes, the back buttons
 * are re-enabled and StarsAdded is raised with 1. Once the last item's completion callback fires,
 * FinishedAllItems is raised, the optional animator trigger is set and the object may be
 * destroyed. StartFx needs Start and the receiver's Awake to have run first.
 */
using System;

using QuadeVo.AtoB;

using UnityEngine;

public class AtoBSender : MonoBehaviour
{
	public int Count;
	
	[SerializeField] private MotionPresetScriptable _motionPreset;
	public BezierPointInput _inputPointA;

	[SerializeField] private BezierPointInput _inputPointB;
	[SerializeField] private bool _reverse;
	[SerializeField] private Animator _anim;
	[SerializeField] private string _trigger;
	[SerializeField] private AtoBFxController _controller;

	[SerializeField] private Camera overrideCamera;
	private BezierSegment _segment;

	[SerializeField] private bool _destroyWhenDone;
	
	[SerializeField] private bool _startOnCollision;

	public event Action FinishedAllItems;
	public static event Action<int> StarsAdded;
	
	private void Start()
	{
		_controller = FindObjectOfType<AtoBFxController>();
	}

	public void StartFx(int starIndex)
	{
		int left = Count;
		for (int i = 0; i < Count; i++)
		{
			// Targets are StarInputs[starIndex] through StarInputs[starIndex + Count - 1]. For
			// example, starIndex 2 with Count 3 uses entries 2, 3 and 4, so the list must be that
			// long.
			_inputPointB = AtoBReceiver.instance.StarInputs[starIndex + i];
			_segment = AtoBUtils.CalculateSegment(_inputPointA, _inputPointB, overrideCamera == null ? _controller.MainCamera : overrideCamera, _controller.DistanceFromCamera);
			_controller.StartAtoB(1, BodyType.Gems.ToString(),_segment, _motionPreset.Data, _reverse, OnCompleteItem, () =>
			{
				// Every item's callback shares this countdown, so with Count 3 the third
				// completion brings left to 0. With Count 0 no item starts and FinishedAllItems
				// never fires.
				if (--left == 0)
				{
					OnCompleteAllItems();
				}
			});
		}
	}

	public void OnCompleteItem()
	{
		GameUIManager.instance.EnableBackButtons();
		AnimationUtils.SafeInvoke(StarsAdded, 1);
	}
	
	public void OnCompleteAllItems()
	{
		AnimationUtils.SafeInvoke(FinishedAllItems);

		if (_anim != null) {
			_anim.SetTrigger(_trigger);
		}
		
		if(_destroyWhenDone)
			Destroy(gameObject, .2f);
	}
}
