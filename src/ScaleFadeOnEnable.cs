/*
 * On each enable, one float tween grows the object from zero to _scaleTo while fading _imageToFade
 * from opaque to clear over _duration; OnDestroy cancels it.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScaleFadeOnEnable : MonoBehaviour
{
    [SerializeField] private float _duration = 2f;
    [SerializeField] private float _scaleTo = 3;
    [SerializeField] private Image _imageToFade;

    private void OnEnable()
    {
        LeanTween.cancel(gameObject);
        transform.localScale = Vector3.zero;

        var color = _imageToFade.color;
        LeanTween.value(gameObject, 0, 1, _duration).setEaseOutExpo().setOnUpdate((float val) =>
        {
            transform.localScale = Vector3.one * val * _scaleTo;

            color.a = 1 - val;
            _imageToFade.color = color;
        });
    }

    private void OnDestroy()
    {
        LeanTween.cancel(gameObject);
    }
}
