using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.UI
{
    /// <summary>
    /// One text and colour interface over the Text or TextMeshProUGUI on the same object.
    /// </summary>
    public class TextAdapter : MonoBehaviour
    {
        private Text _text;
        private TextMeshProUGUI _textMeshPro;

        public string text
        {
            get
            {
                FindTarget();
                return _textMeshPro != null ? _textMeshPro.text : _text.text;
            }
            set
            {
                FindTarget();
                if (_textMeshPro != null)
                {
                    _textMeshPro.text = value;
                }
                else
                {
                    _text.text = value;
                }
            }
        }

        public Color color
        {
            get
            {
                FindTarget();
                return _textMeshPro != null ? _textMeshPro.color : _text.color;
            }
            set
            {
                FindTarget();
                if (_textMeshPro != null)
                {
                    _textMeshPro.color = value;
                }
                else
                {
                    _text.color = value;
                }
            }
        }

        // Looked up on first use, since callers may set the text before this object's Awake.
        private void FindTarget()
        {
            if (_textMeshPro == null && _text == null)
            {
                _textMeshPro = GetComponent<TextMeshProUGUI>();
                _text = GetComponent<Text>();
            }
        }
    }
}
