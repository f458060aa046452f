/*
 * Credits block energy and paid coins earned while the game was not running.
 * CalculateAddedOfflineGameResources runs the energy part first and the coin part second. Each
 * part reads its stored date from GameManager, counts the timer periods that have passed, writes a
 * new timer date for the unfinished period, and adds the earned amount through GameManager, which
 * saves progress on every update.
 */
using System;
using Assets.Core.HyperEngine.Scripts.Meta;
using Game.Scripts.Data;
using MideRel;
using Game.Scripts.UI.GameTopPanel;
using UnityEngine;

namespace Game.Scripts.Game
{
    public class OfflineGameWealthEconomyController
    {
        private readonly GameResourcesConfig _gameResourcesConfig;
        private readonly VipSubscriptionConfig _vipConfig;
        private readonly double _timerPeriodDuration;
        private readonly double _accumulationCoinsPeriodDuration;

        private const int MillisecondsInHour = 3600000;
        private const int MinutesInHour = 60;


        public OfflineGameWealthEconomyController(GameResourcesConfig gameResourcesConfig,
            VipSubscriptionConfig vipConfig)
        {
            _vipConfig = vipConfig;
            _gameResourcesConfig = gameResourcesConfig;
            _timerPeriodDuration = gameResourcesConfig.TimerHourDuration * MillisecondsInHour;
            _accumulationCoinsPeriodDuration = gameResourcesConfig.HarvestingCoinsUpdateUIPeriod * MinutesInHour;
        }

        public void CalculateAddedOfflineGameResources()
        {
            CalculateAddedOfflineBlockEnergies();
            CalculateAddedOfflinePaidCoins();
        }

        private void CalculateAddedOfflineBlockEnergies()
        {
            var lastUpdateDate = GameManager.instance.GetBlockEnergy().UpdateDate;
            // MinValue means no date has been stored yet. A date ahead of now is the end of a
            // period still running, as written by HandleCurrentTimerProgress, so nothing is
            // credited until it passes.
            if (lastUpdateDate == DateTime.MinValue || lastUpdateDate > DateTime.Now)
            {
                return;
            }

            var passedTimerPeriods = CalculateAmountPassedTimerPeriods(lastUpdateDate);
            AddedOfflineBlockEnergies(passedTimerPeriods);
        }

        private void CalculateAddedOfflinePaidCoins()
        {
            var lastUpdateOfCoinsDate = GameManager.instance.GetPaidCoins().LastAccumulationCoinsDate;
            if (lastUpdateOfCoinsDate == DateTime.MinValue || lastUpdateOfCoinsDate > DateTime.Now)
            {
                return;
            }

            var passedTimerPeriods = CalculateAmountPassedCoinsTimerPeriods(lastUpdateOfCoinsDate);
            AddedOfflinePaidCoins(passedTimerPeriods);
        }

        /// <summary>
        /// Same counting as CalculateAmountPassedTimerPeriods, using HarvestingCoinsUpdateUIPeriod
        /// read as hours.
        /// </summary>
        private int CalculateAmountPassedCoinsTimerPeriods(DateTime lastUpdateDate)
        {
            var dateDifference = DateTime.Now - lastUpdateDate;
            var periodTimeSpan =
                TimeSpan.FromHours(_gameResourcesConfig.HarvestingCoinsUpdateUIPeriod);
            var fullTimerPeriods = 1;
            while (dateDifference > periodTimeSpan)
            {
                fullTimerPeriods++;
                dateDifference -= TimeSpan.FromHours(_gameResourcesConfig.HarvestingCoinsUpdateUIPeriod);

                // The count stops at 1001 coin periods; any further elapsed time stays in
                // dateDifference.
                if (fullTimerPeriods > 1000) // protection against mistakes
                {
                    break;
                }
            }

            HandleCurrentCoinsTimerProgress(dateDifference.TotalHours);
            return fullTimerPeriods;
        }

        /// <summary>
        /// Counting starts at 1 because a date written by this class already marks the end of one
        /// period. Each further whole period is then subtracted from the elapsed time. Example with
        /// TimerHourDuration 2 and 5 hours elapsed: 5 &gt; 2 gives 2 periods with 3 left, then 3
        /// &gt; 2 gives 3 periods with 1 left, so 3 is returned and 1 hour is passed on as
        /// progress.
        /// </summary>
        private int CalculateAmountPassedTimerPeriods(DateTime lastUpdateDate)
        {
            var dateDifference = DateTime.Now - lastUpdateDate;
            var periodTimeSpan = TimeSpan.FromHours(_gameResourcesConfig.TimerHourDuration);
            var fullTimerPeriods = 1;
            while (dateDifference > periodTimeSpan)
            {
                fullTimerPeriods++;
                dateDifference -= TimeSpan.FromHours(_gameResourcesConfig.TimerHourDuration);

                // The loop stops at 101 periods and leaves any extra elapsed time in
                // dateDifference. A zero period length would otherwise never end the loop, since
                // subtracting zero never shrinks the difference.
                if (fullTimerPeriods > 100) // protection against mistakes
                {
                    break;
                }
            }

            HandleCurrentTimerProgress(dateDifference.TotalHours);
            return fullTimerPeriods;
        }

        private void HandleCurrentTimerProgress(double totalHours)
        {
            // Sets the next tick to the time left in the unfinished period. With a 2-hour period
            // and 1 hour already used, the new date is one hour from now.
            var newTimerDate = DateTime.Now +
                               TimeSpan.FromHours(_gameResourcesConfig.TimerHourDuration - totalHours);
            GameManager.instance.UpdateBlockEnergyTimer(newTimerDate);
        }

        private void HandleCurrentCoinsTimerProgress(double totalHours)
        {
            var newTimerDate = DateTime.Now +
                               TimeSpan.FromHours(_gameResourcesConfig.HarvestingCoinsUpdateUIPeriod -
                                                  totalHours);
            GameManager.instance.UpdateLastAccumulationCoinsDate(newTimerDate);
        }

        private DateTime GetLastTimerUpdateDate(double fullTimerPeriods, float timerDuration)
        {
            var restPeriodsPart = fullTimerPeriods % 1;
            var restPeriodDuration = restPeriodsPart * timerDuration;
            return DateTime.Now.AddHours(restPeriodDuration == 0 ? timerDuration : restPeriodDuration);
        }

        private void AddedOfflinePaidCoins(int passedTimerPeriods)
        {
            if (passedTimerPeriods == 0)
            {
                return;
            }

            // Example: 3 periods × 2 coins per minute × multiplier 1.5 gives 9. A VIP multiplier
            // of 1.2 turns that into 10.8, and Ceiling makes it 11.
            var coinsPerPeriod = passedTimerPeriods * GameManager.instance.GetCoinsPerMin() *
                                 _gameResourcesConfig.OfflinePaidCoinsMultiplier;
            if (GameManager.instance.IsVIPSubscribed)
            {
                coinsPerPeriod = Math.Ceiling(_vipConfig.BoostCoinsPerMinMultiplier * coinsPerPeriod);
            }

            // Ceiling runs only on the VIP result. Floor then drops any fraction left in the plain
            // product before it is added to the current balance.
            var resultCoins = Math.Floor(coinsPerPeriod) + GameManager.instance.GetPaidCoinsAmount();

            GameManager.instance.UpdateCoinsAmount(resultCoins);
        }

        private void AddedOfflineBlockEnergies(int passedTimerPeriods)
        {
            if (passedTimerPeriods == 0)
            {
                return;
            }

            // The earned energy is added on top of the current amount before clamping.
            var energyPerPeriod = passedTimerPeriods * GameResourcesController.instance.EnergyPerDuration +
                                  GameManager.instance.GetBlockEnergy().Amount;
            // Keeps the result no lower than the current amount and no higher than
            // MaxEnergyAmount. Example: current 3 plus 2 periods × 5 gives 13, and a max of 10
            // yields 10.
            var resultEnergy = Mathf.Clamp(energyPerPeriod, GameManager.instance.GetBlockEnergy().Amount,
                GameResourcesController.instance.MaxEnergyAmount);

            GameManager.instance.UpdateBlockEnergyAmount(resultEnergy);
        }
    }
}
