using System;
using UnityEngine;
using Random = UnityEngine.Random;
/// <summary>
/// Serializable so decoration entries can be edited in the inspector as part of a list.
/// </summary>
[Serializable]
public class DecorationData
{ 
    public string Name;
    public Sprite Sprite;
    public string AssignedToLevel;
    public bool isPremium;
}
