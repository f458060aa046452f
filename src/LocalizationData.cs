/*
 * Wrapper that JsonUtility can read, holding the array of key-value items from a language file.
 */
using UnityEngine;
using System;

[System.Serializable]
public class LocalizationData
{

    public LocalizationItem[] items;
}
