using Newtonsoft.Json;
using UnityEngine;

namespace Assets.Core.HyperEngine.Scripts.Engine.Config
{
    /// <summary>
    /// OptIn means only fields marked JsonProperty are written to JSON.
    /// </summary>
    [CreateAssetMenu(fileName = "New basic hyper configuration", menuName = "Hyper Engine/New basic configuration file")]
    [JsonObject(MemberSerialization.OptIn)]
    public class BaseGameConfiguration : ScriptableObject
    {
        [JsonProperty] public int BonusCurrencyAmount = 1000;
        [JsonProperty] public int BonusDurationMinutes = 60;
        [JsonProperty] public int CollectiblePrice = 1000;

        /// <summary>
        /// Runs in the editor when values change. Each value is raised to at least 1, so a zero or
        /// negative amount, duration or price typed in becomes 1.
        /// </summary>
        private void OnValidate()
        {
            BonusCurrencyAmount = Mathf.Max(1, BonusCurrencyAmount);
            BonusDurationMinutes = Mathf.Max(1, BonusDurationMinutes);
            CollectiblePrice = Mathf.Max(1, CollectiblePrice);
        }
    }
}
