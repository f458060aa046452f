using System.Collections;
using UnityEngine;

/// <summary>
/// Grows the object from zero to its scale each time it is enabled, then reveals sub-objects one at
/// a time.
/// </summary>
public class ScaleAppearance : MonoBehaviour
{
    [SerializeField] private bool _ignoreTimeScale = false;
    [SerializeField] private GameObject[] _subObjectsScale = null;
    [SerializeField] private float _duration = .33f;
    [SerializeField] private bool _easeBack = true;
    [SerializeField] private float _fullAppearanceDuration = 0.5f;

    Vector3 baseScale;

    // Start is called before the first frame update
    void Start()
    {

    }

    private void OnEnable()
    {
        baseScale = transform.localScale;
        transform.localScale = Vector3.zero;

        var easeType = _easeBack ? LeanTweenType.easeOutBack : LeanTweenType.easeOutExpo;

        // Animate self
        LeanTween.scale(gameObject, baseScale, _duration).setEase(easeType).setIgnoreTimeScale(_ignoreTimeScale);

        // Animate sub objects
        if (_subObjectsScale.Length > 0)
            StartCoroutine(AnimateSubObjects());
    }

    // An unfinished grow leaves the full scale behind, so the next enable starts from it.
    private void OnDisable()
    {
        LeanTween.cancel(gameObject);
        transform.localScale = baseScale;
    }

    /// <summary>
    /// Sub-objects end at a scale of one, not their original scale.
    /// </summary>
    private IEnumerator AnimateSubObjects()
    {
        foreach (var subObject in _subObjectsScale)
            subObject.transform.localScale = Vector3.zero;

        var ease = _easeBack ? LeanTweenType.easeOutBack : LeanTweenType.easeOutExpo;
        for (int i = 0; i < _subObjectsScale.Length; i++)
        {
            // Spreads the reveals over _fullAppearanceDuration, counted in real time.
            yield return new WaitForSecondsRealtime(_fullAppearanceDuration / _subObjectsScale.Length);

            var obj = _subObjectsScale[i];
            LeanTween.scale(obj, Vector3.one, _duration).setEase(ease).setIgnoreTimeScale(_ignoreTimeScale);
        }
    }
}
