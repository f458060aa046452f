using Newtonsoft.Json;

namespace Assets.Core.HyperEngine.Scripts.Engine
{
    /// <summary>
    /// New data starts every level at 1, not 0.
    /// </summary>
    [JsonObject]
    public class UpgradesData
    {
        public int SpeedLevel = 1;
        public int MassLevel = 1;
        public int EarningsLevel = 1;
    }
}
