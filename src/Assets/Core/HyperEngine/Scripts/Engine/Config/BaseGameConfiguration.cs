/*
 * Holds tunable game numbers in an asset made from the editor menu. Because serialization is
 * opt-in, only the JsonProperty fields are written to JSON.
 */
using Newtonsoft.Json;
using UnityEngine;

namespace Assets.Core.HyperEngine.Scripts.Engine.Config
{
    [CreateAssetMenu(fileName = "New basic hyper configuration", menuName = "Hyper Engine/New basic configuration file")]
    [JsonObject(MemberSerialization.OptIn)]
    public class BaseGameConfiguration : ScriptableObject
    {
        [JsonProperty] public int BonusCurrencyAmount = 1000;
        [JsonProperty] public int BonusDurationMinutes = 60;
        [JsonProperty] public int CollectiblePrice = 1000;

        /// <summary>
        /// Editor hook that clamps each value to at least 1, so 0 or -5 becomes 1.
        /// </summary>
        private void OnValidate()
        {
            BonusCurrencyAmount = Mathf.Max(1, BonusCurrencyAmount);
            BonusDurationMinutes = Mathf.Max(1, BonusDurationMinutes);
            CollectiblePrice = Mathf.Max(1, CollectiblePrice);
        }
    }
}
