/*
 * Serializable record describing one decoration: its name, sprite, assigned level and premium
 * flag.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;
[Serializable]
public class DecorationData
{ 
    public string Name;
    public Sprite Sprite;
    public string AssignedToLevel;
    public bool isPremium;
}
