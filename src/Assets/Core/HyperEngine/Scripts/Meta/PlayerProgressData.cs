/*
 * Root of the saved player progress, serialized to JSON as one object. The constructor creates the
 * nested wealth, tile and reward-video records, so they are not null on a new save. A new player
 * starts with 300 currency.
 */
using ColorGarden;
using Core.HyperEngine.Scripts.Engine;
using Newtonsoft.Json;
namespace Assets.Core.HyperEngine.Scripts.Meta
{
    [JsonObject]
    public class PlayerProgressData
    {
        public int Currency = 300;
        public int StarsCollected;

        public bool DidTurorial;
        public bool IsSubscribed;
        public string LastDayPlayed;
        public GameWealth GameWealth;
        public TilesPersistency TilesPersistency;
        public bool IsNotifyMe;
        public bool RateUsAppeared;
        public RewardVideoData RewardVideoData;
        
        public PlayerProgressData()
        {
            GameWealth = new GameWealth();
            TilesPersistency = new TilesPersistency();
            RewardVideoData = new RewardVideoData();
        }
    }
}
