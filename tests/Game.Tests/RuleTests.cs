/*
 * Checks the game's rules by building a saved profile with Saved and its lambda, starting the game
 * on it with Start, then driving it through screen commands (Do, Game.Show, Game.Execute) or
 * direct model calls. The asserts check the rendered screen text, the Progress data and the Stored
 * data. Some tests call Start twice to check a second case from its own save. Many asserts match
 * exact screen lines such as "text CoinsText: 524", so any change to the on-screen text format
 * breaks them.
 */
using System;
using System.Linq;
using Assets.Scripts;
using ColorGarden;
using Game.Scripts.UI.GameTopPanel;
using MideRel.Utils;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

namespace GameTests
{
    // The rules the game's jobs rest on: economy, stars, tile keys, back, store ids, video limits.
    public class RuleTests : GameTest
    {
        [Fact]
        public void Economy_OfflineGainsPayEachStartedPeriodCappedAndDiscounted()
        {
            // Both dates lie in the past so that offline gains are paid when the game starts. The
            // 240 harvested stars are what the expected coin figure is built on.
            Start(Saved(d =>
            {
                d.GameWealth.BlockEnergy.UpdateDate = DateTime.Now.AddSeconds(-100);
                d.GameWealth.PaidCoins.LastAccumulationCoinsDate = DateTime.Now.AddHours(-2.5);
                d.GameWealth.PaidCoins.CoinsPerMin = 10;
                Tile(d, 3, 2, s => s.StarsHarvestingAmount = 240);
            }));
            // 100 s of 36 s periods: 3 started periods of 2 packs; 2.5 h of 1 h periods: 3 x 10 x 0.8 coins.
            string screen = Game.Show();
            // Starting from 5 packs, 3 started periods of 2 packs give 11. Starting from 500
            // coins, 3 x 10 x 0.8 = 24 gives 524.
            Assert.Contains("text EnergyText: 11", screen);
            Assert.Contains("text CoinsText: 524", screen);
            var wealth = Stored.GameWealth;
            // Paying 3 started periods covers 108 s, not 100 s, so the energy date moves 8 s past
            // now. That keeps the unpaid remainder from being paid again.
            Assert.InRange((wealth.BlockEnergy.UpdateDate - DateTime.Now).TotalSeconds, 5, 10);
            // Likewise, 3 paid hours against 2.5 h elapsed leaves the coin date about 30 minutes
            // ahead.
            Assert.InRange((wealth.PaidCoins.LastAccumulationCoinsDate - DateTime.Now).TotalMinutes, 29, 31);

            // Ten hours at 2 packs per 36 s would far exceed the limit, so this case shows that
            // refill stops at 12.
            Start(Saved(d =>
            {
                d.GameWealth.BlockEnergy.Amount = 10;
                d.GameWealth.BlockEnergy.UpdateDate = DateTime.Now.AddHours(-10);
            }));
            Assert.Contains("text EnergyText: 12", Game.Show());
            Assert.Contains("text EnergyTimer: Full", Game.Show());
        }

        [Fact]
        public void Economy_CoinsArePaidPerPeriodFromHarvestedStarsAndVipBoostsTheRate()
        {
            // DateTime.MinValue sets the last payout date as far back as possible. The 30 + 18 =
            // 48 harvested stars across two tiles go with the 2 per hour rate asserted below.
            Start(Saved(d =>
            {
                d.GameWealth.PaidCoins.LastAccumulationCoinsDate = DateTime.MinValue;
                Tile(d, 3, 2, s => s.StarsHarvestingAmount = 30);
                Tile(d, 3, 1, s => s.StarsHarvestingAmount = 18);
            }));
            string screen = Game.Show();
            // Only 2 coins are added to 500 despite the huge gap, so a far-past date doesn't pay
            // every elapsed hour.
            Assert.Contains("text CoinsText: 502", screen);
            Assert.Contains("text CoinsPerHourText: 2 / HOUR", screen);
            // The payout date is reset close to now, within one period, rather than kept at
            // MinValue.
            Assert.InRange((Stored.GameWealth.PaidCoins.LastAccumulationCoinsDate - DateTime.Now).TotalMinutes, -1, 61);

            // Buying the VIP subscription raises the rate from 2 to 2.4, a factor of 1.2.
            // CoinsPerMin stores the same 2.4 that the panel shows per hour.
            GameManager.instance.OnPurchaseCompleted(new Product(ColorGarden.Play.Scenes.VipSubscriptionId));
            Assert.Contains("text CoinsPerHourText: 2.4 / HOUR", Game.Show());
            Assert.Equal(2.4, Progress.GameWealth.PaidCoins.CoinsPerMin, 3);
        }

        [Fact]
        public void Stars_ProgressionCountsBaseLayersThenDecorationsAndHarvestSumsRewards()
        {
            Start(Saved());
            var model = GameLogic.instance.GameModel;
            TileState state = model.GetCurrentLevelState(new Vector2Int(3, 2));
            model.GetCurrentTileData(new Vector2Int(3, 2));
            // Before any block is drawn, progression is 0 and level 1 still has 5 blocks left to
            // draw.
            Assert.Equal(0f, model.CalculateStarProgression());
            Assert.Equal(5, model.GetAllRemainingBlocksForHeightLevel(1));

            // The base blocks are drawn first and the decorations after them, and progression is
            // read after each block. The checkpoints show it rising by thirds: a sixth at "2,0,2",
            // a third at "2,1,1" and two thirds at "0,2,1".
            foreach (string b in (Base32 + " " + Decorations32).Split(' '))
            {
                int[] c = b.Split(',').Select(int.Parse).ToArray();
                state.AddBlock(new Vector3Int(c[0], c[1], c[2]));
                float p = model.CalculateStarProgression();
                if (b == "2,0,2")
                {
                    Assert.Equal(.3333f / 2, p, 4);
                }
                if (b == "2,1,1")
                {
                    Assert.Equal(.3333f, p, 4);
                }
                if (b == "0,2,1")
                {
                    Assert.Equal(.6666f, p, 4);
                }
            }
            // Three thirds written as .3333 each sum to .9999, not 1, which is why the final check
            // uses that value.
            Assert.Equal(.9999f, model.CalculateStarProgression(), 4);
            Assert.Equal(0, model.GetAllRemainingBlocksForHeightLevel(2));

            // Earning 2 stars stores 15, and raising to 3 stars brings it to 35. The harvest
            // therefore adds 20 on top rather than replacing the earlier reward.
            // GetHarvestingAmount then reports the same total game-wide.
            model.UpdateEarnedStarsAndHarvesting(2);
            Assert.Equal(15, state.StarsHarvestingAmount);
            model.UpdateEarnedStarsAndHarvesting(3);
            Assert.Equal(35, state.StarsHarvestingAmount);
            Assert.Equal(3, state.EarnedStars);
            Assert.Equal(35, GameManager.instance.GetHarvestingAmount());
        }

        [Fact]
        public void Tiles_StateKeysMatchAndPersistThroughSavedProgress()
        {
            var state = new TileState { MapId = "m1", Coords = new Coords2D { x = 2, y = 3 } };
            // The tile key is "MapId,x,y". GetTileStateKey appends the drawn block count, so it
            // changes as blocks are added.
            Assert.Equal("m1,2,3", state.ToString());
            Assert.Equal(state.ToString(), TileState.ToStringKey("m1", new Vector2(2, 3)));
            Assert.Equal("m1,2,3,0", state.GetTileStateKey());
            state.AddBlock(new Vector3Int(1, 0, 2));
            Assert.Equal("m1,2,3,1", state.GetTileStateKey());
            Assert.True(state.ContainsBlock(new Vector3Int(1, 0, 2)));
            Assert.False(state.ContainsBlock(new Vector3Int(2, 0, 1)));

            var tiles = new TilesPersistency();
            tiles.AddTile(new TileState { MapId = "m1", Coords = new Coords2D { x = 2, y = 3 } });
            // Both states share the key "m1,2,3", so only one entry remains. The deserialized
            // entry carries the block from the state added second.
            tiles.AddTile(state);
            Assert.Single(tiles.TileEnumerable);
            var copy = JsonUtil.Deserialize<TilesPersistency>(JsonUtil.Serialize(tiles));
            Assert.Equal(1, copy.GetTileState("m1,2,3").BlocksAlreadyDrawn.Single().x);
            // The key is order-sensitive: swapping x and y finds nothing and returns null.
            Assert.Null(copy.GetTileState("m1,3,2"));

            Start(Saved(d => d.TilesPersistency = copy));
            Assert.True(GameLogic.instance.GameModel.GetTileState("m1", 2, 3).ContainsBlock(new Vector3Int(1, 0, 2)));
            // A "1_OutDoor" tile state exists after start even though the saved copy never held
            // it. Quitting writes it to the stored data.
            Assert.NotNull(GameLogic.instance.GameModel.GetTileState("1_OutDoor", 1, 1));
            Game.Execute("quit");
            Assert.True(Stored.TilesPersistency.ContainsTile("1_OutDoor,1,1"));
        }

        [Fact]
        public void Paint_OnlyTheSelectedTypeOnTheCurrentLayerColoursOnce()
        {
            Start(Saved(d => Tile(d, 0, 1, s => s.IsBoughtByEnergy = true)));
            // Clicking a block before choosing a type colours nothing.
            Do("click Tile 0,1", "wait 1", "click Block 0,0,0");
            Assert.Empty(State(0, 1).BlocksAlreadyDrawn);
            // After picking type 2, only the repeated 0,0,0 click lands, and only once. 0,0,2 and
            // 0,1,0 stay uncoloured.
            string screen = Do("click Block button 2", "click Block 0,0,2", "click Block 0,1,0", "click Block 0,0,0", "click Block 0,0,0");
            Assert.Equal("0,0,0", string.Join(";", State(0, 1).BlocksAlreadyDrawn.Select(b => $"{b.x},{b.y},{b.z}")));
            Assert.Contains("text Count#1: X4", screen);
            Assert.Contains("text Count#2: X4", screen);
            Assert.DoesNotContain("Block button 177", screen);
        }

        [Fact]
        public void Back_FromCompletedTileAndVipPopupReturnsWithoutRateUs()
        {
            // The tile is bought and fully drawn with every base and decoration block, and 9 stars
            // are collected. Opening it therefore shows the Purchase state rather than painting.
            Start(Saved(d =>
            {
                d.StarsCollected = 9;
                Tile(d, 3, 2, s =>
                {
                    s.IsBoughtByEnergy = true;
                    foreach (string b in (Base32 + " " + Decorations32).Split(' '))
                    {
                        int[] c = b.Split(',').Select(int.Parse).ToArray();
                        s.AddBlock(new Vector3Int(c[0], c[1], c[2]));
                    }
                });
            }));
            Assert.Contains("state Purchase", Do("click Tile 3,2", "wait 1"));
            Assert.Contains("state World", Do("click Back", "wait 1"));
            Assert.Contains(Logs, l => l.Contains("interstitial shown"));
            // Going back shows an interstitial ad, but the rate-us prompt is not shown.
            Assert.False(Progress.RateUsAppeared);

            // Tile 0,0 opens a VIP popup, and closing it must also land in World.
            Do("click Tile 0,0", "wait 1");
            Assert.Contains("state World", Do("click Close VIP", "wait 1"));
        }

        [Fact]
        public void Store_EachProductIdAddsItsCoinsOrPacks()
        {
            Start(Saved());
            var store = MainUI.instance.PurchaseStore;
            foreach (string kind in new[] { "coins", "packs" })
            {
                foreach (string size in new[] { "small", "medium", "large" })
                {
                    store.OnPurchaseCompleted(new Product($"colorgarden.{kind}.{size}"));
                    store.OnPurchaseCompleted(new Product($"colorgarden.{kind}.{size}.vip"));
                }
            }
            store.OnPurchaseCompleted(new Product("colorgarden.gems.small"));
            // Each size is bought twice, plain and ".vip", and both grant the same amount. The
            // leading 500 coins and 5 packs are the balances before any purchase. The unknown gems
            // id adds nothing.
            Assert.Equal(500 + 2 * (1000 + 5000 + 15000), Progress.GameWealth.PaidCoins.Amount);
            Assert.Equal(5 + 2 * (5 + 15 + 40), Progress.GameWealth.BlockEnergy.Amount);
            Assert.Contains(Logs, l => l.Contains("Did not find product with id colorgarden.gems.small"));
            // 500 + 2 x 21000 = 42500 coins, which the panel abbreviates to 42.5K.
            Assert.Contains("text CoinsText: 42.5K", Game.Show());
        }

        [Fact]
        public void Videos_LockLastsUntilItsSavedDate()
        {
            string[] openPopup = { "click Tile 3,1", "wait 1", "click Paint", "wait 1" };
            Start(Saved(d =>
            {
                d.GameWealth.BlockEnergy.Amount = 0;
                d.RewardVideoData.NextEnergyRVDate = DateTime.Now.AddHours(1);
            }));
            // While the saved unlock date lies an hour ahead, the energy video button stays
            // disabled.
            Assert.Contains("button Watch video (disabled)", Do(openPopup));

            Start(Saved(d =>
            {
                d.GameWealth.BlockEnergy.Amount = 0;
                d.RewardVideoData.EnergyRVCounter = 1;
                d.RewardVideoData.NextEnergyRVDate = DateTime.Now.AddMinutes(-1);
            }));
            // With the counter at 1 and the date a minute past, watching grants 1 pack. It then
            // pushes the next allowed watch more than 23 hours out.
            Do(openPopup.Concat(new[] { "click Watch video", "wait 1" }).ToArray());
            Assert.Equal(1, Progress.GameWealth.BlockEnergy.Amount);
            Assert.True(Progress.RewardVideoData.NextEnergyRVDate > DateTime.Now.AddHours(23));
        }
    }
}
