/*
 * Stores a reference-type value as JSON text under its key. On first read, missing text, empty
 * text, or text that deserializes to null is replaced in storage by the default. Every write
 * serializes and flushes immediately.
 */
using MideRel.Utils;
using UnityEngine;

namespace Assets.Core.MideRel.External_Utils.PlayerPrefs
{
    using PlayerPrefs = UnityEngine.PlayerPrefs;
    public class ClassPlayerPrefField<T> : BasePlayerPrefField<T> where T : class
    {
        public ClassPlayerPrefField(string playerPrefKey, T defaultValue) : base(playerPrefKey, defaultValue)
        {
        }

        protected override T GetPlayerPrefData()
        {
            var data = PlayerPrefs.GetString(PlayerPrefKey, null);

            if (string.IsNullOrEmpty(data))
            {
                SetPlayerPrefData(DefaultValue);
                return DefaultValue;
            }

            var deserializedObj = JsonUtil.Deserialize<T>(data);

            if (deserializedObj == null)
            {
                SetPlayerPrefData(DefaultValue);
                return DefaultValue;
            }

            return deserializedObj;
        }

        /// <summary>
        /// Value returns the cached object itself, so edits made to it stay in memory until
        /// SaveChanges writes the current object back.
        /// </summary>
        public void SaveChanges()
        {
            SetPlayerPrefData(Value);
        }

        protected override void SetPlayerPrefData(T value)
        {
            string json = null;

            if (value != null)
            {
                json = JsonUtil.Serialize(value);
            }

            PlayerPrefs.SetString(PlayerPrefKey, json);
            // Save flushes to disk on every write, including the default written back during a
            // load.
            PlayerPrefs.Save();
        }
    }
}
