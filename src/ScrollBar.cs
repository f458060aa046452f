/*
 * Works as a horizontal fill bar by resizing its RectTransform to a fraction of the width captured
 * in Start. Number keys 1 to 4 set fills of 0, 0.3, 0.5 and 1.
 */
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
        // The base width is read once; later layout changes do not update it, and a SetFill call
        // before Start uses 0.
        _baseSize = _rect.rect.width;
    }

    /// <summary>
    /// For example, a base width of 200 with val 0.3 sets the width to 60.
    /// </summary>
    public void SetFill(float val)
    {
        // val is a fraction; values above 1 widen past the base.
        _rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, _baseSize * val);

    }

    private void Update()
    {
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
