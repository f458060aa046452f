using UnityEngine;

/// <summary>
/// Moves the object back and forth along _direction about its starting local position.
/// </summary>
public class HoverMovement : MonoBehaviour
{
    [SerializeField] private Vector3 _direction;
    [SerializeField] private float _speed = 1;
    [SerializeField] private float _power = .3f;

    Vector3 _basePos;

    // Start is called before the first frame update
    void Start()
    {
        _basePos = transform.localPosition;
    }

    // Update is called once per frame
    void Update()
    {
        // Time.time stops while the game is paused.
        transform.localPosition = _basePos + _direction * Mathf.Sin(Time.time * _speed) * _power;
    }
}
