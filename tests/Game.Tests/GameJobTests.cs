/*
 * Runs the game end to end through its own scenes, once for each of the player's jobs, and checks
 * what the screen shows and what gets saved. Most tests build a save with Saved, optionally edited
 * by a lambda and the per-tile helper Tile, and boot it with Start, which returns the first screen
 * as text. They then feed text commands such as click, key, wait, pan, pinch and quit to Do, and
 * search the returned text for lines like "text Name: value", "button Name" or "state Name".
 * Refused returns the message for a click that something covers, and Game.Show reads the screen
 * again without giving any input. Apart from the screen, tests read Stored for saved data,
 * Progress and the game's singletons for live state, and Logs for what the game wrote out; state
 * carries over from one Do call to the next within a test.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Assets.Core.HyperEngine.Scripts.Engine.Config;
using Assets.Core.HyperEngine.Scripts.Meta;
using Assets.Game.Scripts.Data;
using Assets.Scripts;
using ColorGarden;
using ColorGarden.JsonBuilder;
using ColorGarden.Play;
using Game.ElroTec.Scripts.EtoE2Migration;
using Game.Scripts.Game.Popups;
using Game.Scripts.UI.GameTopPanel;
using MideRel.Utils;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;
using UnityEngine.UI;
using UTNotifications;
using Xunit;

namespace GameTests
{
    // The game's jobs (G1-G23), run as the player runs them: its scenes, its click/key/wait input.
    public class GameJobTests : GameTest
    {
        [Fact]
        public void G1_Start_TermsThenWorldOutDoorWithItsTilesAndTopBar()
        {
            // With approve: false the terms screen stays open, so no world is drawn yet. The three
            // seconds after Approve let the world come up before its title, its twelve tiles and
            // the starting 5 energy, 500 coins and 0 stars are read.
            string lobby = Start(Saved(), approve: false);
            Assert.Contains("text TermsTitle: Terms of use", lobby);
            Assert.Contains("button Approve", lobby);
            Assert.DoesNotContain("WorldTitle", lobby);

            string world = Do("click Approve", "wait 3");
            Assert.Contains("state World", world);
            Assert.Contains("text WorldTitle: 1_OutDoor", world);
            Assert.Equal(12, Tiles(world));
            Assert.Contains("text EnergyText: 5", world);
            Assert.Contains("text CoinsText: 500", world);
            Assert.Contains("text StarsText: 0", world);
            Assert.DoesNotContain("Approve", world);
        }

        [Fact]
        public void G2_FirstLaunch_StartingWealthIsSavedAndComesBackNextStart()
        {
            // Start with no save is a first launch, which opens the tutorial level (see G3). One
            // block is painted before quitting so the save has something to show.
            string first = Start();
            Assert.Contains("text EnergyText: 5", first);
            Assert.Contains("text CoinsText: 500", first);
            Do("click Choose block", "click Block 0,0,0", "quit");
            // Stored is read after quit: the energy update date and the coin accumulation date
            // both lie ahead of now, and the tutorial flag is already set after a single block.
            var stored = Stored;
            Assert.Equal(5, stored.GameWealth.BlockEnergy.Amount);
            Assert.Equal(500, stored.GameWealth.PaidCoins.Amount);
            Assert.True(stored.GameWealth.BlockEnergy.UpdateDate > DateTime.Now);
            Assert.True(stored.GameWealth.PaidCoins.LastAccumulationCoinsDate > DateTime.Now);
            Assert.True(stored.DidTurorial);
            Assert.Single(stored.TilesPersistency.GetTileState("1_OutDoor,3,2").BlocksAlreadyDrawn);

            // The second launch skips the tutorial and opens the world. The tile's picture name
            // ends in 1, matching the one block painted above.
            string second = Start();
            Assert.Contains("state World", second);
            Assert.Contains("text EnergyText: 5", second);
            Assert.Contains("text CoinsText: 500", second);
            Assert.Equal("1_OutDoor,3,2,1", Find<Image>("Tile 3,2").sprite.name);
        }

        [Fact]
        public void G3_Tutorial_LeadsFromFirstTileThroughGalleryToTheNextLevel()
        {
            string screen = Start();
            Assert.Contains("state Game", screen);
            Assert.Contains("hand Hand ChooseBlock", screen);
            // During the tutorial, Escape keeps the game open and the other block button is
            // covered. Game.Show returning the same text as before shows that the refused click
            // changed nothing.
            Assert.Contains("state Game", Do("key Escape"));
            Assert.Equal("Block button 1 is covered by First blocker", Refused("click Block button 1"));
            Assert.Equal(screen, Game.Show());

            Assert.Contains("hand Hand FinishFirstStar", Do("click Choose block"));
            Do(Paint(Base32));
            // Each wait lets the tutorial's next hand appear: six seconds after the base layer and
            // four after the decorations. By the first of these, block button 176 is offered for
            // the decoration step.
            screen = Do("wait 6");
            Assert.Contains("hand Hand ChooseDecoration", screen);
            Assert.Contains("button Block button 176", screen);

            Assert.Contains("hand Hand PaintDecoration", Do("click Choose decoration"));
            Do(Paint(Decorations32));
            screen = Do("wait 4");
            Assert.Contains("hand Hand ExitLevel", screen);
            Assert.Contains("button Back", screen);

            Assert.Contains("hand Hand Gallery", Do("click Back", "wait 1"));
            // At this step the gallery button is itself covered, so the way on is the hand's Open
            // gallery button.
            Assert.Equal("Gallery is covered by First blocker", Refused("click Gallery"));
            Assert.Contains("hand Hand LevelSelect", Do("click Open gallery", "wait 1"));
            screen = Do("click Select level", "wait 1");
            // Going to the next level through the tutorial takes energy from 5 to 3 and leaves
            // tile 3,1 bought. The three stars from the first tile are all that Progress counts.
            Assert.Contains("state Game", screen);
            Assert.Contains("text EnergyText: 3", screen);
            Assert.False(Tutorial.instance.IsInTutorial);
            Assert.True(State(3, 1).IsBoughtByEnergy);
            Assert.Equal(3, Progress.StarsCollected);
        }

        [Fact]
        public void G4_OpenTile_SpendsEnergyAndLoadsTile()
        {
            // Tile 3,1 is saved as already bought, so opening it costs nothing and energy stays at
            // 5.
            Start(Saved(d => Tile(d, 3, 1, s => s.IsBoughtByEnergy = true)));
            string screen = Do("click Tile 3,1", "wait 1");
            Assert.Contains("state Game", screen);
            Assert.Contains("text EnergyText: 5", screen);

            // Tile 0,0 opens the VIP popup instead of showing a price. Tile 0,1 shows a price of 3
            // packs, and paying it takes energy from 5 to 2, which is saved at once.
            Assert.Contains("state VIPPopup", Do("click Back", "wait 1", "click Tile 0,0", "wait 1"));
            screen = Do("click Close VIP", "wait 1", "click Tile 0,1", "wait 1");
            Assert.Contains("text EnergyCost: x3", screen);
            Assert.Contains("button Paint", screen);
            screen = Do("click Paint", "wait 1");
            Assert.Contains("state Game", screen);
            Assert.Contains("text EnergyText: 2", screen);
            Assert.Equal(2, Stored.GameWealth.BlockEnergy.Amount);
            Assert.True(State(0, 1).IsBoughtByEnergy);

            // With 2 packs left, paying for tile 0,2 is refused: the out-of-packs popup opens over
            // the world and energy stays unchanged. Its Refill button leads to the coin offers.
            screen = Do("click Back", "wait 1", "click Tile 0,2", "wait 1", "click Paint", "wait 1");
            Assert.Contains("text OutOfEnergyTitle: Out of packs", screen);
            Assert.Contains("state World", screen);
            Assert.Contains("text EnergyText: 2", screen);
            Assert.Contains("button Buy small coins", Do("click Refill", "wait 1"));
        }

        [Fact]
        public void G5_PaintTile_LayersGiveStarsCoinsCelebrationsAndSharePanel()
        {
            Start(Saved(d => Tile(d, 3, 2, s => s.IsBoughtByEnergy = true)));
            Do("click Tile 3,2", "wait 1", "click Block button 1");
            // The static StarsPrizeReached event and the two instance events are counted from here
            // on, so the totals cover only this painting.
            int prizes = 0, bases = 0, decorations = 0;
            Action<int, TileBlockView> onPrize = (stars, block) => prizes++;
            GameLogic.StarsPrizeReached += onPrize;
            GameLogic.instance.BaseLevelCompleted += () => bases++;
            GameLogic.instance.DecorationsCompleted += () => decorations++;
            // The base painting is split around index 53, whose character is skipped, so star
            // progress can be read at 0.17 between the two halves.
            Do(Paint(Base32.Substring(0, 53)));
            Assert.Contains("bar StarProgress: 0.17", Game.Show());
            string screen = Do(Paint(Base32.Substring(54)).Concat(new[] { "wait 1" }).ToArray());
            Assert.Contains("text LevelUp: Level complete!", screen);
            // Four seconds after the base layer completes, the first star is counted and
            // decoration block 176 is offered.
            screen = Do("wait 4");
            Assert.Contains("text StarsText: 1", screen);
            Assert.Contains("text CoinsPerHourText: 21C / HOUR", screen);
            Assert.Contains("button Block button 176", screen);
            Assert.Contains("state Game", screen);

            screen = Do(new[] { "click Block button 176" }.Concat(Paint(Decorations32)).Concat(new[] { "wait 5" }).ToArray());
            // StarsPrizeReached is static, so its handler is removed before the asserts; otherwise
            // it would stay attached for later tests.
            GameLogic.StarsPrizeReached -= onPrize;
            // The counts are three star prizes, one base completion and one decorations
            // completion. The base gives the first star and the decorations give the other two,
            // matching StarsText going from 1 to 3.
            Assert.Equal((3, 1, 1), (prizes, bases, decorations));
            Assert.Contains("text StarsText: 3", screen);
            Assert.Contains("button Share", screen);
            Assert.Equal(3, Stored.StarsCollected);
            var tile = Stored.TilesPersistency.GetTileState("1_OutDoor,3,2");
            Assert.Equal(3, tile.EarnedStars);
            Assert.Equal(35, tile.StarsHarvestingAmount);
            Assert.Equal(16, tile.BlocksAlreadyDrawn.Count);
            Assert.Equal(3, tile.CompletedHight);
        }

        [Fact]
        public void G6_Back_LeavesEachScreenWithAdsAndRateUsPastTheirStars()
        {
            // Nine saved stars are enough for both the interstitial and the rating prompt on the
            // first Escape out of a level. Both show in Logs, and the rate-us flag is kept in
            // Progress.
            Start(Saved(d =>
            {
                d.StarsCollected = 9;
                Tile(d, 3, 1, s => s.IsBoughtByEnergy = true);
            }));
            string screen = Do("click Tile 3,1", "wait 1", "key Escape", "wait 1");
            Assert.Contains("state World", screen);
            Assert.Contains(Logs, l => l.Contains("IronSource: interstitial shown"));
            Assert.Contains(Logs, l => l.Contains("[RateGame] Rating prompt"));
            Assert.True(Progress.RateUsAppeared);

            // Escape also closes the gallery and the VIP popup, each time going back to the world
            // with its Gallery button.
            Assert.Contains("button Close gallery", Do("click Gallery", "wait 1"));
            Assert.DoesNotContain("Close gallery", Do("key Escape", "wait 1"));
            Assert.Contains("state VIPPopup", Do("click VIP", "wait 1"));
            screen = Do("key Escape", "wait 1");
            Assert.Contains("state World", screen);
            Assert.Contains("button Gallery", screen);
        }

        [Fact]
        public void G7_Gallery_ListsLevelsByStarsThenOrderAndOpensTheChosenOne()
        {
            Start(Saved(d =>
            {
                Tile(d, 2, 2, s => { s.EarnedStars = 2; s.IsBoughtByEnergy = true; });
                Tile(d, 1, 2, s => { s.EarnedStars = 1; s.IsBoughtByEnergy = true; });
            }));
            string gallery = Do("click Gallery", "wait 2");
            // Each level button's label starts with its tile coordinates, and the regex collects
            // them in screen order. Only tiles 2,2 and 1,2 have stars, so they lead the list. Then
            // come 3,2 and 3,1, then the grid order from 0,0 to 3,0.
            Assert.Equal(new[] { "2,2", "1,2", "3,2", "3,1", "0,0", "0,1", "0,2", "1,0", "1,1", "2,0", "2,1", "3,0" },
                Regex.Matches(gallery, @"button Level\(Clone\)#\d+ \(tile (\d,\d)").Select(m => m.Groups[1].Value));
            Assert.Contains("button Level(Clone)#1 (tile 2,2, 2 stars, bought)", gallery);
            Assert.Contains("button Level(Clone)#5 (tile 0,0, 0 stars, VIP lock)", gallery);
            Assert.Contains("text LevelPrice#1: x1", gallery);
            // The first child of Levels is the top entry, tile 2,2. Its thumbnail name ends in 0
            // because no blocks are drawn there.
            Assert.Equal("1_OutDoor,2,2,0", Find<Transform>("Levels").GetChild(0).Find("Thumbnail").GetComponent<Image>().sprite.name);

            // Entry #4 is tile 3,1 in the order above. Opening it from the gallery costs 2 packs,
            // taking energy from 5 to 3.
            string screen = Do("click Level(Clone)#4", "wait 1");
            Assert.Contains("state Game", screen);
            Assert.Contains("tile 3,1: stars 0", screen);
            Assert.Contains("text EnergyText: 3", screen);
        }

        [Fact]
        public void G8_Worlds_SwitchLeftAndRightAndLockUntilEnoughStars()
        {
            // Four stars are not enough for the second world, whose lock reads 4/9. Its six tiles
            // are drawn but covered by the lock.
            Start(Saved(d => d.StarsCollected = 4));
            string screen = Do("click Right", "wait 2");
            Assert.Contains("text WorldTitle: 2_Winter", screen);
            Assert.Contains("text LockStars: 4/9", screen);
            Assert.Equal(6, Tiles(screen));
            Assert.Equal("Tile 0,0 is covered by Lock", Refused("click Tile 0,0"));
            Assert.Equal(screen, Game.Show());
            screen = Do("click Left", "wait 2");
            Assert.Contains("text WorldTitle: 1_OutDoor", screen);
            Assert.DoesNotContain("LockStars", screen);

            // Switching worlds in the gallery keeps it open, with the gallery's lock; a switch before
            // all the levels are listed lists only the new world's.
            Do("click Gallery", "wait 0.1", "click Left", "wait 2");
            // Left from the first world also reaches 2_Winter, as Right did above. The six level
            // entries are the winter tiles, and they sit behind the gallery's own lock.
            Assert.Contains("text WorldTitle: 2_Winter", Game.Show());
            Assert.Equal(6, Regex.Matches(Game.Show(), @"button Level\(Clone\)#").Count);
            Assert.Equal("Level(Clone)#1 is covered by Gallery lock", Refused("click Level(Clone)#1"));
            Assert.Contains("button Close gallery", Game.Show());
        }

        [Fact]
        public void G9_Energy_RefillsToTheCapThenCountsDownAfterSpending()
        {
            // Eleven packs with an update date long past fill up to the cap of 12 at start, and
            // the timer reads Full.
            Start(Saved(d =>
            {
                d.GameWealth.BlockEnergy.Amount = 11;
                d.GameWealth.BlockEnergy.UpdateDate = DateTime.MinValue;
                Tile(d, 3, 2, s => s.StarsHarvestingAmount = 48);
            }));
            string screen = Game.Show();
            Assert.Contains("text EnergyText: 12", screen);
            Assert.Contains("text EnergyTimer: Full", screen);
            Assert.Contains("text CoinsPerHourText: 2 / HOUR", screen);

            // Opening tile 3,1 takes energy from 12 to 10, the same 2 packs as in G7. Once energy
            // is below the cap the timer runs: after 1.5 s it shows thirty-odd seconds left, and
            // the saved update date agrees within 30 to 37 s.
            screen = Do("click Tile 3,1", "wait 1", "click Paint", "wait 1.5");
            Assert.Contains("text EnergyText: 10", screen);
            Assert.Matches(@"text EnergyTimer: 00:00:3\d", screen);
            Assert.InRange((Stored.GameWealth.BlockEnergy.UpdateDate - DateTime.Now).TotalSeconds, 30, 37);
        }

        [Fact]
        public void G10_Store_ShowsAmountsAnswersUnpaidAndAddsWhatWasBought()
        {
            Start(Saved());
            // With nothing marked bought in StoreStandIn, the purchase fails, the offer closes and
            // coins stay at 500.
            string screen = Do("click Store", "wait 1");
            Assert.Contains("text Small coins amount: 1,000 COINS", screen);
            Assert.Contains("text Large packs amount: 40 PACKS", screen);
            screen = Do("click Buy small coins", "wait 1");
            Assert.Contains("text PurchaseFailedText: Purchase failed", screen);
            Assert.DoesNotContain("Buy small coins", screen);
            Assert.Contains("text CoinsText: 500", screen);

            // SetBought lets the medium packs purchase succeed, after which energy shows and saves
            // as 20, up from 5.
            StoreStandIn.SetBought("colorgarden.packs.medium");
            screen = Do("wait 4", "click More energy", "wait 1", "click Buy medium packs", "wait 1");
            Assert.Contains("text PurchaseCompletedText: Purchase completed!", screen);
            Assert.Contains("text EnergyText: 20", screen);
            Assert.Equal(20, Stored.GameWealth.BlockEnergy.Amount);

            // Decorations are paid in coins: 200 out of 500 leaves 300, so 301 is refused and the
            // balance stays at 300.
            Assert.True(GameResourcesController.instance.TryToBuyDecoration(200));
            Assert.False(GameResourcesController.instance.TryToBuyDecoration(301));
            Assert.Contains("text CoinsText: 300", Game.Show());
        }

        [Fact]
        public void G11_Vip_StaysLockedUnpaidAndSubscribingBoostsAndReloads()
        {
            // The save claims a subscription, yet after four seconds Progress reports not
            // subscribed, so the saved flag alone does not unlock VIP.
            Start(Saved(d => d.IsSubscribed = true));
            Do("wait 4");
            Assert.False(Progress.IsSubscribed);
            string screen = Do("click VIP", "wait 1", "click Subscribe", "wait 1");
            Assert.Contains("text PurchaseFailedText: Purchase failed", screen);
            Assert.Contains("state VIPPopup", screen);

            // Once the subscription id is marked bought, subscribing sets the flag and lifts
            // energy to 10. Four seconds later the game has reloaded with a new GameManager.
            StoreStandIn.SetBought(Scenes.VipSubscriptionId);
            var oldManager = GameManager.instance;
            Do("click Subscribe", "wait 1");
            Assert.True(Progress.IsSubscribed);
            Assert.Equal(10, Progress.GameWealth.BlockEnergy.Amount);
            screen = Do("wait 4");
            Assert.NotSame(oldManager, GameManager.instance);
            Assert.Contains("state World", screen);
            // The (?m)^...\r?$ patterns must match a whole line, with or without a carriage
            // return. So the VIP check fails only on a line that is exactly "button VIP", not on a
            // longer line.
            Assert.All(new[] { "Gallery", "Settings", "Store" }, b => Assert.Matches($"(?m)^button {b}\\r?$", screen));
            Assert.DoesNotMatch("(?m)^button VIP\\r?$", screen);
            // With VIP, the numbers are twice what G9 and G10 show without it: a cap of 24 packs
            // instead of 12, and 2,000 small coins instead of 1,000.
            Assert.Equal(24, GameResourcesController.instance.MaxEnergyAmount);
            Assert.Contains("text Small coins amount: 2,000 COINS", Do("click More coins", "wait 1"));
            Assert.True(Stored.IsSubscribed);
        }

        [Fact]
        public void G12_RewardedVideos_PayUpToTheDailyLimitThenLockAndNotifyMeSchedules()
        {
            Start(Saved(d => d.GameWealth.BlockEnergy.Amount = 0));
            // openPopup opens tile 3,1 with no packs left, which brings up the popup with the
            // video offer.
            string[] openPopup = { "click Tile 3,1", "wait 1", "click Paint", "wait 1" };
            string screen = Do(openPopup);
            Assert.Contains("button Watch video", screen);
            Assert.Contains("text VideoReward: Get 1 pack", screen);
            // The pack comes once the video has been watched to its end.
            Assert.Contains("text EnergyText: 0", Do("click Watch video"));
            Assert.Contains("text EnergyText: 1", Do("wait 1"));
            // A second video gives the second pack. After that, the next energy video is more than
            // 23 hours away and the button on the next popup is disabled.
            Assert.Contains("text EnergyText: 2", Do(openPopup.Concat(new[] { "click Watch video", "wait 1" }).ToArray()));
            Assert.True(Progress.RewardVideoData.NextEnergyRVDate > DateTime.Now.AddHours(23));
            Assert.Contains("button Watch video (disabled)", Do("click Tile 0,2", "wait 1", "click Paint", "wait 1"));

            // Notify me saves its flag and schedules the packs-ready notification.
            Do("click Notify me");
            Assert.True(Stored.IsNotifyMe);
            Assert.Contains(Manager.Instance.Scheduled, n => n.Text.Contains("Your packs are ready!!!"));

            Do("click Close", "wait 1");
            // The out-of-coins popup is opened directly. Its video pays 100 coins, taking 500 to
            // 600, and the coins video counter goes to one.
            PopupManager.instance.OpenOutOfCoinsPopup();
            Assert.Contains("text VideoReward: Free 100 coins", Do("wait 1"));
            Assert.Contains("text CoinsText: 600", Do("click Watch video", "wait 1"));
            Assert.Equal(1, Progress.RewardVideoData.CoinsRVCounter);
        }

        [Fact]
        public void G13_Settings_SoundOffIsSavedAndRateUsOpensTheStore()
        {
            Start(Saved());
            // Sound sets the listener volume to 0 and swaps the button sprite to Sound off.
            string screen = Do("click Settings", "wait 1", "click Sound");
            Assert.Equal(0f, AudioListener.volume);
            Assert.Equal("Sound off", Find<Button>("Sound").image.sprite.name);
            // Rate us writes the store's market link to the log and closes the settings popup.
            screen = Do("click Rate us", "wait 1");
            Assert.Contains(Logs, l => l.Contains("market://details?id=com.colorgarden"));
            Assert.DoesNotContain("button Sound", screen);

            Do("quit");
            // The saved setting is applied when the settings open, as SettingsPopup.Start does.
            Start(Saved());
            Do("click Settings", "wait 1");
            Assert.Equal(0f, AudioListener.volume);
            Assert.Equal("Sound off", Find<Button>("Sound").image.sprite.name);
            // Turning sound back on restores volume 1, and Close settings removes the popup.
            Do("click Sound", "click Close settings", "wait 1");
            Assert.Equal(1f, AudioListener.volume);
            Assert.DoesNotContain("button Sound", Game.Show());
        }

        [Fact]
        public void G14_Share_SavesPictureSharesItPaysCoinsAndHidesOnceShared()
        {
            // The tile is saved as finished: bought, 3 stars, height 3 and every base and
            // decoration block. Opening it therefore shows the Purchase state with the share
            // offer.
            Start(Saved(d => Tile(d, 3, 2, s =>
            {
                s.IsBoughtByEnergy = true;
                s.EarnedStars = 3;
                s.CompletedHight = 3;
                foreach (string b in (Base32 + " " + Decorations32).Split(' '))
                {
                    int[] c = b.Split(',').Select(int.Parse).ToArray();
                    s.AddBlock(new Vector3Int(c[0], c[1], c[2]));
                }
            })));
            string screen = Do("click Tile 3,2", "wait 1");
            Assert.Contains("state Purchase", screen);
            Assert.Contains("text SharePrice: + 100", screen);
            screen = Do("click Share", "wait 1");
            // The shared picture is written to Icons/share.png under the test's Folder, and that
            // same path is passed to NativeShare, as the log shows. Sharing pays 100 coins, taking
            // 500 to 600.
            string picture = Path.Combine(Folder, "Icons", "share.png");
            Assert.True(File.Exists(picture));
            Assert.Contains(Logs, l => l.Contains("NativeShare") && l.Contains(picture));
            Assert.Contains("text CoinsText: 600", screen);
            Assert.True(State(3, 2).DidShare);
            // Once DidShare is set, reopening the tile no longer offers Share.
            Assert.DoesNotContain("button Share", Do("click Back", "wait 1", "click Tile 3,2", "wait 1"));
        }

        [Fact]
        public void G15_Notifications_PauseSchedulesTheReturnReminders()
        {
            Start(Saved());
            // Pausing the app schedules three reminders, ids 1, 2 and 7, sorted here by id. The
            // last is due seven days out, with a window of 0.01 day either side to allow for run
            // time.
            Engine.SendApplicationPause(true);
            var reminders = Manager.Instance.Scheduled.OrderBy(n => n.Id).ToList();
            Assert.Equal(new[] { 1, 2, 7 }, reminders.Select(n => n.Id));
            Assert.Equal("☝️ Your garden misses you! Come back and colour ☝️", reminders[0].Text);
            Assert.InRange((reminders[2].TriggerDateTime - DateTime.Now).TotalDays, 6.99, 7.01);
        }

        [Fact]
        public void G16_Localisation_ChineseSystemGetsCnTextsAndLogo()
        {
            // The default culture gives the English texts and the EN logo.
            string english = Start(Saved(), approve: false);
            Assert.Contains("text TermsTitle: Terms of use", english);
            Assert.True(Active("Logo EN"));
            Assert.False(Active("Logo CN"));

            // A Chinese device: the system language follows the culture (LANG=zh_CN.UTF-8).
            CultureInfo.CurrentUICulture = new CultureInfo("zh-CN");
            // Starting again after the culture change picks the CN language and the CN logo.
            string screen = Start(Saved(), approve: false);
            Assert.Equal(SystemLanguage.ChineseSimplified, Application.systemLanguage);
            Assert.Equal("CN", LocalizationManager.instance.CurrentLanguage);
            Assert.True(Active("Logo CN"));
            // The expected title is read from the CN localization asset itself, so the check holds
            // whatever that text is.
            string cnTitle = (string)JObject.Parse(LocalizationManager.instance.CN.text)["items"].First(i => (string)i["key"] == "TermsTitle")["value"];
            Assert.Contains("text TermsTitle: " + cnTitle, screen);
        }

        [Fact]
        public void G17_DebugPanel_IsRemovedWithDebugModeOff()
        {
            // With debug mode off, the Debug panel object is gone from the engine's objects, not
            // just hidden.
            string screen = Start(Saved());
            Assert.False(GameConfiguration.DebugMode);
            Assert.DoesNotContain("button Debug", screen);
            Assert.DoesNotContain(Engine.AllGameObjects, g => g.name == "Debug panel");
        }

        [Fact]
        public void G18_Sounds_ButtonPressesPlayTheUiSetAndOneShotsPlay()
        {
            Start(Saved());
            // The source is stopped first so that isPlaying can only come from the Gallery click,
            // which plays the click clip at volume 0.7.
            var source = Find<AudioSource>("SoundPlayer");
            source.Stop();
            Do("click Gallery");
            Assert.True(source.isPlaying);
            Assert.Equal("click", source.clip.name);
            Assert.Contains("[Audio] click volume 0.7", Logs);

            // A 2D clip played at 0.4 goes through a OneShotAudioSource, which is found here by
            // its volume.
            SoundManager.instance.Play2DClip(source.clip, .4f);
            Assert.Contains(UnityEngine.Object.FindObjectsOfType<Assets.Scripts.Sound.OneShotAudioSource>(), s => s.AudioSource.isPlaying && s.AudioSource.volume == .4f);
        }

        [Fact]
        public void G19_Board_PansWithGlideAndLimitZoomsAndFitsTheScreen()
        {
            Start(Saved(d => Tile(d, 3, 2, s => s.IsBoughtByEnergy = true)), approve: false);
            // The screen size is set after Start but before Approve, so the level opens at 1536 by
            // 2048, at position 0,0 and scale 1.
            Screen.width = 1536;
            Screen.height = 2048;
            Assert.Contains("board 0,0 scale 1", Do("click Approve", "wait 3", "click Tile 3,2", "wait 1"));
            var board = Find<Transform>("Board");
            // Dragged 100 px, then the glide carries it on: 20 times the last frame's 20 px.
            Do("pan 100 0");
            Assert.InRange(board.localPosition.x, 100, 300);
            Do("wait 2");
            Assert.InRange(board.localPosition.x, 490, 501);
            // A 5000 px pan stops at 1400. Pinching then scales up while that position holds, and
            // a pinch of 0.1 stops at scale 0.5.
            Assert.Contains("board 1400,0 scale 1", Do("pan 5000 0", "wait 1"));
            Assert.Contains("board 1400,0 scale 1.21", Do("pinch 1.1"));
            Assert.Contains("scale 0.5", Do("pinch 0.1"));

            // The board's localScale is checked to three decimal places at 0.65, while the screen
            // text above reads scale 0.5.
            Assert.Equal(.65f, board.localScale.x, 3);
        }

        [Fact]
        public void G20_TileThumbnails_AreCachedByStateKeyAndRemadeWhenItChanges()
        {
            Start(Saved(d => Tile(d, 3, 2, s => s.IsBoughtByEnergy = true)));
            // The sprite name is the world, x, y and a last number, which is 0 before any
            // painting. The provider returns the very sprite the tile shows.
            Sprite before = Find<Image>("Tile 3,2").sprite;
            Sprite other = Find<Image>("Tile 3,1").sprite;
            Assert.Equal("1_OutDoor,3,2,0", before.name);
            Assert.Same(before, TileImageProvider.instance.GetTileImage("1_OutDoor", new Vector2Int(3, 2)));

            // Painting one block changes the last number to 1 and brings a new sprite, while tile
            // 3,1 keeps the same sprite.
            Do("click Tile 3,2", "wait 1", "click Block button 1", "click Block 0,0,0", "click Back", "wait 1");
            Sprite after = Find<Image>("Tile 3,2").sprite;
            Assert.Equal("1_OutDoor,3,2,1", after.name);
            Assert.NotSame(before, after);
            Assert.Same(other, Find<Image>("Tile 3,1").sprite);
        }

        [Fact]
        public void G21_EditorTools_BlocksLibImportsAndJsonBuilderCountsPerLayer()
        {
            // The JSON holds three blocks, and only Flower's image path has a space after the
            // slash. After FindNull, the log holds Error: 176, which is Flower's Id.
            var lib = ScriptableObject.CreateInstance<BlocksLib>();
            lib.FromJson = new TextAsset("{\"_blocks\":{\"a\":{\"Id\":1,\"Name\":\"Grass\",\"ImageFileNamesJSON\":[\"Tiles/Grass.png\"]}," +
                "\"b\":{\"Id\":176,\"Name\":\"Flower\",\"ImageFileNamesJSON\":[\"Tiles/ Flower.png\"]}," +
                "\"c\":{\"Id\":4,\"Name\":\"Snow\",\"ImageFileNamesJSON\":[\"Tiles/Snow.png\"]}}}");
            lib.DeserializeFromJson();
            lib.FindNull();
            Assert.Equal(new[] { "Grass", "Flower", "Snow" }, lib.BlockList.Select(b => b.Name));
            Assert.Contains(Logs, l => l == "Error: 176");

            // The shipped maps, as the editor tool reads them.
            Scenes.Register();
            var builder = new GameObject("Builder").AddComponent<JsonBlocksBuilder>();
            builder._blocksLib = lib;
            builder._mapToBuild = Resources.Load<TextAsset>("1_OutDoor");
            builder.Do();
            // Logs.Last with a leading brace takes the JSON from the latest Do. AllBlocksForMap1
            // is indexed by layer, and AllLevelsBlocks has as many entries as the world has tiles:
            // 12 for 1_OutDoor, as G1 counts, and 6 for 2_Winter, as G8 counts.
            var output = JObject.Parse(Logs.Last(l => l.StartsWith("{")));
            Assert.Equal(56, (int)output["AllBlocksForMap1"][0]["Blocks"]["Grass"]);
            Assert.Equal(9, (int)output["AllBlocksForMap1"][2]["Blocks"]["Flower"]);
            Assert.Equal(12, output["AllLevelsBlocks"].Count());
            Assert.Equal(2, (int)output["AllLevelsBlocks"][11][2]["Blocks"]["Flower"]);

            builder._mapToBuild = Resources.Load<TextAsset>("2_Winter");
            builder.Do();
            output = JObject.Parse(Logs.Last(l => l.StartsWith("{")));
            Assert.Equal(39, (int)output["AllBlocksForMap1"][0]["Blocks"]["Snow"]);
            Assert.Equal(6, output["AllLevelsBlocks"].Count());
        }

        [Fact]
        public void G22_ReceiptKeys_StayScrambledTheObfuscatorRefuses()
        {
            // IsPopulated is true, yet both Data calls throw NotSupportedException, so the key
            // bytes are never returned here.
            Assert.True(GooglePlayTangle.IsPopulated);
            Assert.Throws<NotSupportedException>(() => GooglePlayTangle.Data());
            Assert.Throws<NotSupportedException>(() => AppleTangle.Data());
        }

        [Fact]
        public void G23_EngineConfig_ConfigManagerLoadsHyperEngineConfigFromResources()
        {
            Start(Saved(), approve: false);
            // The config that ConfigManager hands out is the same object as the Configuration of
            // the HyperEngineConfig resource, not a copy. It carries 1000 as its bonus currency
            // amount and 100 as its daily reward.
            var config = ConfigManager.GetLoadedConfig<BELBERELConfig>();
            Assert.Same(Resources.Load<HyperEngineConfig>(HyperEngineConfig.Filename).Configuration, config);
            Assert.Equal(1000, config.BonusCurrencyAmount);
            Assert.Equal(100, config.DailyReward);
        }
    }
}
