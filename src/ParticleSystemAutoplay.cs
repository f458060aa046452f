/*
 * Plays the attached particle system, including its child systems, each time the object is
 * enabled.
 */
using UnityEngine;

public class ParticleSystemAutoplay : MonoBehaviour
{
    private ParticleSystem _particleSystem;
    private bool _isInitialized;

    private void Awake()
    {
        Init();
    }

    private void Init()
    {
        _particleSystem = GetComponent<ParticleSystem>();
        _isInitialized = true;
    }

    private void OnEnable()
    {
        if (!_isInitialized)
        {
            Init();
        }

        // Without a ParticleSystem on this object, the component does nothing.
        if (_particleSystem == null)
        {
            return;
        }

        _particleSystem.Play(true);
    }
}
