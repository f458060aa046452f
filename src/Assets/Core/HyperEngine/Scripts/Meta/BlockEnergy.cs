/*
 * JSON record of an energy amount and when it was last updated.
 */
using System;
using Newtonsoft.Json;

namespace Assets.Core.HyperEngine.Scripts.Meta
{
    [JsonObject]
    public class BlockEnergy
    {
        public int Amount;
        public DateTime UpdateDate;
    }
}
