/*
 * JSON record of a coin balance, a per-minute rate and the last accumulation time.
 */
using System;
using Newtonsoft.Json;

namespace Assets.Core.HyperEngine.Scripts.Meta
{
    [JsonObject]
    public class PaidCoins
    {
        public DateTime LastAccumulationCoinsDate;
        public double Amount;
        public double CoinsPerMin;
    }
}
