/*
 * An editor-created asset of economy tuning values: start amounts for coins and energy, payout
 * periods, caps and per-RV limits. EconomyController reads it and CheatPopup overwrites it.
 */
using UnityEngine;

namespace Game.Scripts.Data
{
    [CreateAssetMenu(fileName = "GameResources Config")]
    public class GameResourcesConfig : ScriptableObject
    {
        public int StartCoinsPerPeriod = 0;
        [Tooltip("How many energy we receive per Duration")]
        public int EnergyPerDuration = 2;
        /// <summary>
        /// Hours between energy payouts.
        /// </summary>
        public float TimerHourDuration = 0.01f;
        public int StartEnergy = 5;
        public int StartCoinsForNewUsers = 500;
        
        [Tooltip("Period after which accumulate paid coins (in hours)")]
        public float HarvestingCoinsPeriod = 24;
        /// <summary>
        /// The number of hours between coin payouts; EconomyController schedules the next harvest
        /// this far ahead, while HarvestingCoinsPeriod divides the harvesting amount into an hourly
        /// rate.
        /// </summary>
        public float HarvestingCoinsUpdateUIPeriod = 1;
        [Tooltip("During offline user don't get full paid coins amount")]
        public float OfflinePaidCoinsMultiplier = .8f;
        public int MaxOfflineHoursGainCap = 4;
        
        public int MaxEnergyAmount = 12;
        public int AddEnergyPerRV = 1;
        public long AddCoinsPerRV = 100;
        public int CoinsRVLimitPerDay = 2;
        public int EnergyRVLimitPerDay = 2;
    }
}
