/*
 * A toggle built on a slider, where the minimum value means on. The IsOn getter reads the slider;
 * the private setter only restyles the fill and labels. User changes restyle the view and raise
 * SwitchDone, while InitializeSwitchView sets the style and the slider position together.
 */
using System;

using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Game.Scripts.Game.CustomViews
{
	public class SwitchView : MonoBehaviour
	{
		[SerializeField] private Image _fill;
		[SerializeField] private TextMeshProUGUI _offLabel;
		[SerializeField] private TextMeshProUGUI _onLabel;
		[SerializeField] private Slider _slider;
		[SerializeField] private Color _fillColor;

		public event Action<bool> SwitchDone;
		
		public bool IsOn
		{
			get => _slider.value == _slider.minValue;
			
			private set
			{
				_fill.color = value ? Color.clear : _fillColor;
				_offLabel.text = value ? string.Empty : "off";
				_onLabel.text = value ? "on" : string.Empty;
			}
		}
		
		public void InitializeSwitchView(bool isOn)
		{
			IsOn = isOn;
			// Changing the slider value here also fires onValueChanged, which raises SwitchDone.
			_slider.value = isOn ? _slider.minValue : _slider.maxValue;
		}

		private void Awake()
		{
			_slider.onValueChanged.AddListener(HandleValueChanged);
		}

		private void HandleValueChanged(float value)
		{
			IsOn = _slider.value == _slider.minValue;
			SwitchDone?.Invoke(IsOn);
		}
	}
}
