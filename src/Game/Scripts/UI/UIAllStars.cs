/*
 * UIAppearance subclass that also holds a total-stars text label, taking its TextMeshPro component
 * from _textGO in Awake after the base setup.
 */
using TMPro;
using UnityEngine;

namespace Game.Scripts.UI
{
    public class UIAllStars : UIAppearance
    {
        [SerializeField] private GameObject _textGO;

        private TextMeshProUGUI _text;

        protected override void Awake()
        {
            base.Awake();
            _text = _textGO.GetComponent<TextMeshProUGUI>();
        }

        public void SetAllStarsText(string count)
        {
            // If _textGO has no TextMeshProUGUI, _text stays null and updates are dropped.
            if (_text != null)
            {
                _text.text = count;
            }
        }

    }
}
