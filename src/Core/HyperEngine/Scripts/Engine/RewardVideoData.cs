using Newtonsoft.Json;
using System;

namespace Core.HyperEngine.Scripts.Engine
{
    /// <summary>
    /// Both dates default to DateTime.MinValue, which is earlier than any real time.
    /// </summary>
    [JsonObject]
    public class RewardVideoData
    {
        public int CoinsRVCounter;
        public int EnergyRVCounter;
        public DateTime NextCoinsRVDate;
        public DateTime NextEnergyRVDate;
    }
}
