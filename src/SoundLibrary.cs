/*
 * Asset listing sound sets, each pairing a SoundSubject with its clips.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu]
public class SoundLibrary : ScriptableObject
{
    [SerializeField] private List<SoundSet> _soundsSet = null;

    public List<SoundSet> SoundSets { get => _soundsSet; }
}
