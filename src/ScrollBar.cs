using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class ScrollBar : MonoBehaviour
{
    private Image _image;
    private RectTransform _rect;
    private float _baseSize;

    private void Start()
    {
        _image = GetComponent<Image>();
        _rect = GetComponent<RectTransform>();
        // Start captures the full width; SetFill before Start runs would scale from zero.
        _baseSize = _rect.rect.width;
    }

    public void SetFill(float val)
    {
        // val is a fraction: 0.5 with a base of 200 gives 100. Values above 1 widen past the base.
        _rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, _baseSize * val);

    }

    private void Update()
    {
        // Number keys 1 to 4 set the fill to 0, 0.3, 0.5 and 1.
        if (Input.GetKeyDown(KeyCode.Alpha1))
        {
            SetFill(0);
        }
        
        if (Input.GetKeyDown(KeyCode.Alpha2))
        {
            SetFill(0.3f);
        }
        
        if (Input.GetKeyDown(KeyCode.Alpha3))
        {
            SetFill(0.5f);
        }
        
        if (Input.GetKeyDown(KeyCode.Alpha4))
        {
            SetFill(1);
        }
        
    }
}
