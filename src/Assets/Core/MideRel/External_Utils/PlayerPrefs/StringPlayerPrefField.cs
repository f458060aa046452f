/*
 * Stores a plain string under its key. A missing key yields the default without writing it back,
 * unlike the JSON-backed fields, and every write flushes to disk.
 */
using UnityEngine;

namespace Assets.Core.MideRel.External_Utils.PlayerPrefs
{
    using PlayerPrefs = UnityEngine.PlayerPrefs;
    public class StringPlayerPrefField : BasePlayerPrefField<string>
    {
        public StringPlayerPrefField(string playerPrefKey, string defaultValue) : base(playerPrefKey, defaultValue) { }
        
        protected override string GetPlayerPrefData()
        {
            return PlayerPrefs.GetString(PlayerPrefKey, DefaultValue);
        }

        protected override void SetPlayerPrefData(string value)
        {
            PlayerPrefs.SetString(PlayerPrefKey, value);
            PlayerPrefs.Save();
        }
    }
}
