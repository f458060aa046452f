// Stand-in for Unity's UnityEngine.UI.Selectable, Button and Slider: state and events, no visuals.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        [SerializeField] private Image _image;

        [field: SerializeField] public bool interactable { get; set; } = true;

        // The target graphic; when none is set, the Image on the same object (Unity's editor default).
        public Image image
        {
            get => _image != null ? _image : (_image = GetComponent<Image>());
            set => _image = value;
        }

        // Also false when a CanvasGroup above is not interactable, as in Unity.
        public bool IsInteractable()
        {
            if (!interactable)
            {
                return false;
            }
            // The walk runs to the root; Unity stops at a CanvasGroup with ignoreParentGroups set,
            // which this stub's CanvasGroup lacks.
            for (Transform t = transform; t != null; t = t.parent)
            {
                CanvasGroup group = t.GetComponent<CanvasGroup>();
                if (group != null && group.enabled && !group.interactable)
                {
                    return false;
                }
            }
            return true;
        }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        [SerializeField] private ButtonClickedEvent _onClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick
        {
            get => _onClick ??= new ButtonClickedEvent();
            set => _onClick = value;
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left || !IsActive() || !IsInteractable())
            {
                return;
            }
            onClick.Invoke();
        }
    }

    public class Slider : Selectable
    {
        [Serializable]
        public class SliderEvent : UnityEvent<float> { }

        [SerializeField] private float _minValue;
        [SerializeField] private float _maxValue = 1f;
        [SerializeField] private float _value;
        [SerializeField] private SliderEvent _onValueChanged = new SliderEvent();

        public float minValue
        {
            get => _minValue;
            set { _minValue = value; Set(_value); }
        }

        public float maxValue
        {
            get => _maxValue;
            set { _maxValue = value; Set(_value); }
        }

        // A changed value (bounds too) raises onValueChanged, as in Unity.
        public float value
        {
            get => _value;
            set => Set(value);
        }

        public SliderEvent onValueChanged
        {
            get => _onValueChanged ??= new SliderEvent();
            set => _onValueChanged = value;
        }

        private void Set(float input)
        {
            // Unity also rounds to whole numbers when wholeNumbers is set; this stub has no such
            // option.
            float clamped = Mathf.Clamp(input, _minValue, _maxValue);
            if (_value == clamped)
            {
                return;
            }
            _value = clamped;
            onValueChanged.Invoke(clamped);
        }
    }
}
