/*
 * Stores a ScriptableObject as JSON under its key. When text is stored, a load creates a fresh
 * instance and fills it from the JSON. With no text, it writes the default back and returns that
 * default instance itself. Writes serialize and flush at once.
 */
using MideRel.Utils;
using UnityEngine;

namespace Assets.Core.MideRel.External_Utils.PlayerPrefs
{
    using PlayerPrefs = UnityEngine.PlayerPrefs;
    public class ScriptableObjectPlayerPrefField<T> : BasePlayerPrefField<T> where T : ScriptableObject
    {
        public ScriptableObjectPlayerPrefField(string playerPrefKey, T defaultValue) : base(playerPrefKey, defaultValue)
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

            // Unlike the class field, data that fails to fill isn't replaced by the default.
            var instance = ScriptableObject.CreateInstance<T>();
            JsonUtil.PopulateObject(data, instance);
            return instance;
        }

        public void SaveChanges()
        {
            // Changes made to the loaded instance persist only through SaveChanges or by assigning
            // Value.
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
            PlayerPrefs.Save();
        }
    }
}
