/*
 * Each frame, sets a sprite's alpha from how the camera's forward-plus-right direction lines up
 * with another transform's forward. It also turns the sprite by the inverse of the camera
 * rotation, and it runs in edit mode as well.
 */
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
[ExecuteInEditMode]
public class DotProductAlpha : MonoBehaviour
{
    [SerializeField] private Transform _comparedObject;
    [SerializeField][Range(0.0f, 1.0f)] private float _offset;
    [SerializeField] private AnimationCurve _alphaCurve;
    [SerializeField] private float power = .5f;

    SpriteRenderer _renderer;

    // Start is called before the first frame update
    void Start()
    {
        _renderer = GetComponent<SpriteRenderer>();
    }

    // Update is called once per frame
    void Update()
    {
        if (_comparedObject == null || Camera.main == null)
            return;

        var color = _renderer.color;

        transform.rotation = Quaternion.Inverse(Camera.main.transform.rotation);
        var dot = Vector3.Dot(Camera.main.transform.forward + Camera.main.transform.right, _comparedObject.forward) / 2f + .5f;
        
        // _offset shifts where a given alignment reads the curve, wrapping past 1. Example: dot
        // 0.8 with offset 0.3 reads the curve at 0.1.
        color.a = _alphaCurve.Evaluate((dot + _offset) % 1f) * power;

        if (color.a < .15f)
            color.a = 0;

        _renderer.color = color;
    }
}
