/*
 * A singleton that plays one-shot clips through two pools of OneShotAudioSource, one built from
 * the 3D prefab and one from the 2D prefab. The pools are created in InternalInit and cleaned in
 * InternalOnDestroy. The play methods take a source from the matching pool and hand it the clip;
 * the Instantiate methods bypass the pools.
 */
using Assets.Scripts.Sound;
using Assets.Scripts.Utils.ObjectPool;
using MideRel;
using Sirenix.OdinInspector;
using UnityEngine;

public class SoundManager : MonoSingleton<SoundManager>
{
    [SerializeField]
    [Tooltip("Prefab for one shot 3D audio source and sound effects source")]
    private OneShotAudioSource _sfxAudioSourcePrefab;

    [SerializeField]
    [Tooltip("Prefab for one shot 2D audio source and sound effects source")]
    private OneShotAudioSource _2dsfxAudioSourcePrefab;

    private ObjectPool<OneShotAudioSource> _audioSourcePool;
    private ObjectPool<OneShotAudioSource> _2dAudioSourcePool;

    /// <summary>
    /// Creates a fresh instance that is neither taken from nor returned to a pool here; the caller
    /// owns it.
    /// </summary>
    public OneShotAudioSource InstantiateAudioSource()
    {
        return Instantiate(_sfxAudioSourcePrefab);
    }

    public AudioSource InstantiateSfxAudioSource()
    {
        return Instantiate(_sfxAudioSourcePrefab).AudioSource;
    }

    public void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume, float pitch = 1.0f)
    {
        // A null clip is ignored, so no pooled source is taken for it.
        if (clip == null)
        {
            return;
        }

        // The pool fields are null until InternalInit has run, so calling this earlier throws
        // NullReferenceException.
        OneShotAudioSource sfxSource = _audioSourcePool.Get();
        sfxSource.PlayOneShot(clip, position, volume, pitch);
    }

    public void Play2DClip(AudioClip clip, float volume, float pitch = 1.0f)
    {
        if (clip == null)
        {
            return;
        }

        OneShotAudioSource sfxSource = _2dAudioSourcePool.Get();
        sfxSource.PlayOneShot(clip, Vector3.zero, volume, pitch);
    }

    protected override void InternalInit()
    {
        // The pools are created in Awake, so other components can play clips from their Start.
        _audioSourcePool = ObjectPool<OneShotAudioSource>.GetOrCreatePool(_sfxAudioSourcePrefab, 15);
        _2dAudioSourcePool = ObjectPool<OneShotAudioSource>.GetOrCreatePool(_2dsfxAudioSourcePrefab, 10);
    }

    protected override void InternalOnDestroy()
    {
        // The pools are cleaned on destruction of this manager.
        _2dAudioSourcePool.Clean();
        _audioSourcePool.Clean(); 
    }
}
