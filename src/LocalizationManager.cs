/*
 * Keeps one persistent instance that holds a key-to-text dictionary for the current language. On
 * Awake it picks Chinese for any Chinese system language and English otherwise, then parses the
 * matching TextAsset with JsonUtility. GetIsReady becomes true after the first load, and
 * StartupManager waits for it before loading MenuScreen.
 */
using System.Collections.Generic;
using UnityEngine;

public class LocalizationManager : MonoBehaviour
{
    public static LocalizationManager instance;
    private Dictionary<string, string> localizedText;
    private bool isReady = false;
    private string missingTextString = "Localized text not found";
    public TextAsset EN;
    public TextAsset CN;

    public string CurrentLanguage = "EN";

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }

        DontDestroyOnLoad(gameObject);

        if (Application.systemLanguage == SystemLanguage.Chinese ||
            Application.systemLanguage == SystemLanguage.ChineseSimplified ||
            Application.systemLanguage == SystemLanguage.ChineseTraditional)
        {
            LoadLocalizedText("CN");
        }
        else
        {
            LoadLocalizedText("EN");
        }
    }
    public void LoadLocalizedText(string language)
    {
        CurrentLanguage = language;
        TextAsset target;
        // Any language code other than "CN" loads the English asset.
        if(CurrentLanguage == "CN")
        {
            target = CN;
        }
        else
        {
            target = EN;
        }
        // A new dictionary is built on each call, so switching language drops every entry from the
        // previous file.
        localizedText = new Dictionary<string, string>();
        LocalizationData loadedData = JsonUtility.FromJson<LocalizationData>(target.text);

        for (int i = 0; i < loadedData.items.Length; i++)
        {
            // Dictionary.Add throws on a repeated key, so each key must appear only once per file.
            localizedText.Add(loadedData.items[i].key, loadedData.items[i].value);
        }

        Debug.Log("Data loaded, dictionary contains: " + localizedText.Count + " entries");

        isReady = true;
    }
    public string GetLocalizedValue(string key)
    {
        // Unknown keys return the fixed "Localized text not found" message instead of throwing.
        string result = missingTextString;
        if (localizedText.ContainsKey(key))
        {
            result = localizedText[key];
        }

        return result;
    }

    public bool GetIsReady()
    {
        return isReady;
    }
}
