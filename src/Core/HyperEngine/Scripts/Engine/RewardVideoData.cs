/*
 * JSON record of counters and next-available dates for coin and energy reward videos.
 */
using Newtonsoft.Json;
using System;

namespace Core.HyperEngine.Scripts.Engine
{
    [JsonObject]
    public class RewardVideoData
    {
        public int CoinsRVCounter;
        public int EnergyRVCounter;
        public DateTime NextCoinsRVDate;
        public DateTime NextEnergyRVDate;
    }
}
