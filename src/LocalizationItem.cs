/*
 * One key and its translated value, as read from a language file.
 */
using System;

[Serializable]
public class LocalizationItem
{
    public string key;
    public string value;
}
