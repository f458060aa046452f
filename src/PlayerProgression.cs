/*
 * Lazily loads player progress from one JSON string in PlayerPrefs and caches it for all later
 * calls. An empty or "null" string gives a fresh PlayerProgressData and marks a first launch.
 * Otherwise the JSON is deserialized and FirstLaunch is false.
 */
using Assets.Core.HyperEngine.Scripts.Meta;
using ToolShed.Unity;
using UnityEngine;
using MideRel.Utils;

public static class PlayerProgression
{
    private const string ProgressPlayerPrefKey = "Player_Progress_2";
    private static PlayerProgressData _loadedData = null;

    private static bool _firstLaunch = false;

    public static bool FirstLaunch
    {
        get
        {
            if (_loadedData == null)
            {
                // Forces the load so the flag is set before it is returned.
                GetPlayerProgress();
            }
            return _firstLaunch;
        }
        set { _firstLaunch = value; }
    }
    
    public static PlayerProgressData GetPlayerProgress()
    {
        if (_loadedData == null)
        {
            var data = PlayerPrefs.GetString(ProgressPlayerPrefKey, string.Empty);
            if (StringUtil.IsNullOrEmpty(data) || data == "null")
            {
                _loadedData = new PlayerProgressData();
                FirstLaunch = true;
            }
            else
            {
                _loadedData = JsonUtil.Deserialize<PlayerProgressData>(data);
                FirstLaunch = false;

            }
        }
        return _loadedData;
    }

    public static void SavePlayerProgress()
    {
        // Changes to the cached object are stored only when this runs.
        var data = JsonUtil.Serialize(_loadedData);

        PlayerPrefs.SetString(ProgressPlayerPrefKey, data);
    }
}
