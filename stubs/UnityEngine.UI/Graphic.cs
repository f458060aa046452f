// Stand-in for Unity's UnityEngine.UI.Graphic, MaskableGraphic, Image and Text: values only, nothing drawn.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        [SerializeField] private Color _color = Color.white;

        public Color color
        {
            get => _color;
            set => _color = value;
        }
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        public enum Type { Simple, Sliced, Tiled, Filled }

        [SerializeField] private Sprite _sprite;
        [SerializeField] private Type _type;
        [SerializeField] private float _fillAmount = 1f;

        public Sprite sprite
        {
            get => _sprite;
            set => _sprite = value;
        }

        public Type type
        {
            get => _type;
            set => _type = value;
        }

        public float fillAmount
        {
            get => _fillAmount;
            set => _fillAmount = Mathf.Clamp01(value);
        }

        // Sizes the rect to the sprite, as Unity does.
        public void SetNativeSize()
        {
            if (_sprite != null && transform is RectTransform rect)
            {
                // Unity also divides by the image's pixels per unit and pins anchorMax to
                // anchorMin; this stub does neither.
                rect.sizeDelta = _sprite.rect.size;
            }
        }
    }

    public class Text : MaskableGraphic
    {
        [SerializeField] private string _text = string.Empty;

        public string text
        {
            get => _text;
            // A null value stays null here; Unity's Text stores an empty string instead.
            set => _text = value;
        }
    }
}
