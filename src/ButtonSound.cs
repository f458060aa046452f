/*
 * Forwards clicks of the required Button on the same object to the static ButtonPressed event, and
 * removes its listener when destroyed.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class ButtonSound : MonoBehaviour
{
	private Button _button;
	
	public static event Action ButtonPressed;
	
	private void Start()
	{
		_button = GetComponent<Button>();
		_button.onClick.AddListener(OnClicked);
	}

	private void OnClicked()
	{
		AnimationUtils.SafeInvoke(ButtonPressed);
	}

	private void OnDestroy()
	{
		if (_button != null) {
			_button.onClick.RemoveListener(OnClicked);
		}
	}
}
