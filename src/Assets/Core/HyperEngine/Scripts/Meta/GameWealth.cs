/*
 * Groups the energy and paid-coin records. The constructor creates both, so neither is null on a
 * new object.
 */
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
        /// True only while both dates still hold DateTime.MinValue, the value of an unset DateTime.
        /// </summary>
        public bool IsFirstRun()
        {
            return PaidCoins.LastAccumulationCoinsDate == DateTime.MinValue && BlockEnergy.UpdateDate == DateTime.MinValue;
        }
    }
}
