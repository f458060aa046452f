/*
 * Stores a struct as JSON under its key, writing the default back when no text is stored and
 * flushing on each write.
 */
using MideRel.Utils;
using UnityEngine;

namespace Assets.Core.MideRel.External_Utils.PlayerPrefs
{
    using PlayerPrefs = UnityEngine.PlayerPrefs;
    public class StructPlayerPrefField<T> : BasePlayerPrefField<T> where T : struct
    {
        public StructPlayerPrefField(string playerPrefKey, T defaultValue) : base(playerPrefKey, defaultValue)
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

            // Stored text goes straight to Deserialize; because the result is a value type, there
            // is no null fallback to the default.
            return JsonUtil.Deserialize<T>(data);
        }

        public void SaveChanges()
        {
            SetPlayerPrefData(Value);
        }

        protected override void SetPlayerPrefData(T value)
        {
            // A struct is never null, so unlike the class field this always produces JSON text.
            var json = JsonUtil.Serialize(value);

            PlayerPrefs.SetString(PlayerPrefKey, json);
            PlayerPrefs.Save();
        }
    }
}
