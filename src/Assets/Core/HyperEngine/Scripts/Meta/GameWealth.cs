using System;
using Newtonsoft.Json;

namespace Assets.Core.HyperEngine.Scripts.Meta
{
    [JsonObject]
    public class GameWealth
    {
        public BlockEnergy BlockEnergy;
        public PaidCoins PaidCoins;

        public GameWealth()
        {
            BlockEnergy = new BlockEnergy();
            PaidCoins = new PaidCoins();
        }

        /// <summary>
        /// Both dates start at DateTime.MinValue. Once either one is set, this returns false.
        /// </summary>
        public bool IsFirstRun()
        {
            return PaidCoins.LastAccumulationCoinsDate == DateTime.MinValue && BlockEnergy.UpdateDate == DateTime.MinValue;
        }
    }
}
