/*
 * Plays sounds through one AudioSource, picking a random clip from the library set whose subject
 * matches. Button presses arrive through the static ButtonSound.ButtonPressed event, subscribed in
 * Awake and removed in OnDestroy.
 */
using System.Linq;
using UnityEngine;

public class SoundPlayer : MonoBehaviour
{
    public static SoundPlayer instance;

    [SerializeField] AudioSource _tilesAS = null;
    [SerializeField] private SoundLibrary _library = null;

    [SerializeField] AudioClip _tilePlacedClip = null;

    void Awake()
    {
        instance = this;
        ButtonSound.ButtonPressed += OnButtonPressed;
    }

    private void Start()
    {
        _tilesAS.volume = 0.7f;
        _tilesAS.pitch = 1;
    }

    private void OnButtonPressed()
    {
        PlaySoundBySet(SoundSubject.UIButton);
    }

    public void PlaySoundBySet(SoundSubject subject)
    {
        // Uses the first set with a matching Type. Each request replaces the clip, cutting off
        // whatever was playing.
        var set = _library.SoundSets.FirstOrDefault(c => c.Type == subject);
        var effect = set.Clips[Random.Range(0, set.Clips.Length)];

        _tilesAS.clip = effect;
        _tilesAS.Play();
    }

    private void OnDestroy()
    {
        ButtonSound.ButtonPressed -= OnButtonPressed;
    }
}

[System.Serializable]
public class SoundSet
{
    public SoundSubject Type;
    public AudioClip[] Clips;
}
