/*
 * Slides a UI element by tweening its RectTransform pivot between an on-screen value and an
 * off-screen value. It can also fade its text adapter, image and canvas group alpha at the same
 * time. Awake snaps the pivot off screen, and with _showOnStart set, Start shows the element with
 * a transition. Show records IsShown immediately, while the visual change may still be tweening.
 */
using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts.UI;

public class UIAppearance : MonoBehaviour
{
    private Image _image;
    private RectTransform _rect;
    private TextAdapter _textAdapter;
    private CanvasGroup _canvasGroup;

    [SerializeField] private Vector2 _pivotOnScreen = new Vector2(.5f, .5f);
    [SerializeField] private Vector2 _pivotOffScreen;
    [SerializeField] private float _duration = .3f;
    [SerializeField] private bool _useFade;
    
    [HideInInspector]
    public bool IsShown;
    [SerializeField] private bool _showOnStart;

    protected virtual void Awake()
    {
        _rect = GetComponent<RectTransform>();
        _rect.pivot = _pivotOffScreen;

        // Fade targets are fetched only when _useFade is set; any missing component stays null and
        // is skipped in SetFadeMoment.
        if(!_useFade)
            return;
        
        _textAdapter = GetComponent<TextAdapter>();
        _image = GetComponent<Image>();
        _canvasGroup = GetComponent<CanvasGroup>();
    }

    protected virtual void Start()
    {
        if(_showOnStart)
            Show(true);
    }

    public virtual void Show(bool visibility, bool useTransition = true)
    {
        MoveToDestination(visibility, useTransition);
        
        if (_useFade)
        {
            FadeToDestination(visibility);
        }
    }

    private void MoveToDestination(bool visibility, bool useTransition = true)
    {
        IsShown = visibility;
        
        Vector2 destination = visibility ? _pivotOnScreen : _pivotOffScreen;
        
        if (!useTransition)
        {
            _rect.pivot = destination;
        }
        
        else
        {
            // Fetches the RectTransform again if Awake has not set it yet.
            if (_rect == null)
            {
                _rect = GetComponent<RectTransform>();
            }
            
            // The tween starts from the current pivot, so reversing mid-slide continues from
            // wherever the element is.
            LeanTween.value(gameObject, _rect.pivot, destination, _duration)
                .setOnUpdate((Vector2 val) =>
                {
                    _rect.pivot = val;
                }).setEaseInOutCubic();
        }
    }
    
    private void FadeToDestination(bool visibility)
    {
        float targetAlpha = visibility ? 1 : 0;
        
        // Each update lerps from the current colour toward the target by the tween fraction, so
        // the steps compound and reach the target alpha exactly when val reaches 1.
        LeanTween.value(gameObject, 0, 1, _duration)
            .setOnUpdate((float val) =>
            {
                SetFadeMoment(targetAlpha, val);
            }).setEaseInOutCubic();
    }

    private void SetFadeMoment(float targetAlpha, float lerpVal)
    {
        if (_textAdapter != null)
        {
            // Only alpha changes; the RGB channels keep the element's own colour.
            Color color = _textAdapter.color;
            color.a = targetAlpha;
            _textAdapter.color = Color.Lerp(_textAdapter.color, color, lerpVal);
        }
        
        if (_image != null)
        {
            Color color = _image.color;
            color.a = targetAlpha;
            _image.color = Color.Lerp(_image.color, color, lerpVal);
        }
        
        if (_canvasGroup != null)
        {
            _canvasGroup.alpha = Mathf.Lerp(_canvasGroup.alpha, targetAlpha, lerpVal);
        }
    }
}
