/*
 * Times coin and energy payouts against wall-clock next-payout dates, driven by a caller that
 * passes frame delta time. UpdateEnergy checks the energy date and raises a countdown event once
 * per second. UpdateHarvesting pays coins when its date has passed. Each payout reschedules from
 * the current time, not from the missed date, so a long gap yields a single payout. Initialize
 * must run first to set dates and periods, and every event needs a subscriber because none is
 * null-checked.
 */
using System;
using Game.Scripts.Data;

namespace Game.Scripts.Game
{
    public class EconomyController
    {
        public event Action<TimeSpan> EnergyTimerTick; 
        public event Action<int> RewardEnergy; 
        public event Action<double> RewardCoins;

        GameResourcesConfig _gameResourcesConfig;
        VipSubscriptionConfig _vipSubscriptionConfig;
        
        private DateTime _harvestingNextPayOutDate;
        private DateTime _energyNextPayOutDate;
        
        private float _accumulationCoinsPeriod;
        private float _accumulationEnergyPeriod;
        private float _oneSecEnergyTimerCurrent=0;
        
        public EconomyController(VipSubscriptionConfig vipSubscriptionConfig, GameResourcesConfig gameResourcesConfig)
        {
            _vipSubscriptionConfig = vipSubscriptionConfig;
            _gameResourcesConfig = gameResourcesConfig;
        }

        /// <summary>
        /// Reads the periods from config once, so later config edits apply only after another
        /// Initialize call.
        /// </summary>
        public void Initialize(DateTime harvestingDate, DateTime energyDate)
        {
            _energyNextPayOutDate = energyDate;
            _harvestingNextPayOutDate = harvestingDate;
            _accumulationCoinsPeriod = _gameResourcesConfig.HarvestingCoinsUpdateUIPeriod;
            _accumulationEnergyPeriod = _gameResourcesConfig.TimerHourDuration;
        }

        public void SetEnergyUpdateDate(DateTime energyDate)
        {
            _energyNextPayOutDate = energyDate;
        }

        public void UpdateEnergy(float deltaTime)
        {
            UpdateEnergyTimer(deltaTime);
            UpdateEnergyTickTimer(deltaTime);
        }

        public void UpdateHarvesting(float deltaTime)
        {
            if (_harvestingNextPayOutDate <= DateTime.Now)
            {
                RewardCoins.Invoke(CalculateRewardCoinsPerPeriod());
                // Periods are in hours; with HarvestingCoinsUpdateUIPeriod at 1, the next payout
                // comes one hour after this check.
                _harvestingNextPayOutDate = DateTime.Now.AddHours(_accumulationCoinsPeriod);    
            }
        }
        
        public void UpdateEnergyTimer(float deltaTime)
        {
            if (_energyNextPayOutDate <= DateTime.Now)
            {
                // VIP adds VipEnergyPerDurationMultiplier as a flat amount, so the defaults 2 + 2
                // give 4 energy.
                RewardEnergy.Invoke(_gameResourcesConfig.EnergyPerDuration + GetVIPEnergy());
                _energyNextPayOutDate = DateTime.Now.AddHours(_accumulationEnergyPeriod);    
            }
        }

        public void UpdateEnergyTickTimer(float dt)
        {
            _oneSecEnergyTimerCurrent += dt;
            if (_oneSecEnergyTimerCurrent >= 1)
            {
                var timeLeft = _energyNextPayOutDate - DateTime.Now;
                EnergyTimerTick(timeLeft);
                // Subtracting 1 keeps the remainder, so 1.25 accumulated seconds leaves 0.25. At
                // most one tick fires per call even when more than two seconds have built up.
                _oneSecEnergyTimerCurrent = _oneSecEnergyTimerCurrent-1; 
            }
        }

        public double CalculateRewardCoinsPerPeriod()
        {
            // For example, a harvesting amount of 240 at non-VIP rate 1 over a 24-hour period
            // gives 10 per hour. Below 1 per hour, two decimals are kept, so 0.456 becomes 0.46;
            // otherwise one decimal is kept. StartCoinsPerPeriod is then added.
            float perHour = (GameManager.instance.GetHarvestingAmount() * GetVIPCoinsRate()) / _gameResourcesConfig.HarvestingCoinsPeriod;
            
            if (perHour < 1)
                return Math.Round(perHour, 2) + _gameResourcesConfig.StartCoinsPerPeriod;
            else
                return Math.Round(perHour, 1) + _gameResourcesConfig.StartCoinsPerPeriod;
        }

        private int GetVIPEnergy()
        {
            return GameManager.instance.IsVIPSubscribed ? _vipSubscriptionConfig.VipEnergyPerDurationMultiplier : 0;
        }

        private float GetVIPCoinsRate()
        {
            return GameManager.instance.IsVIPSubscribed ? _vipSubscriptionConfig.BoostCoinsPerMinMultiplier : 1;
        }
    }
}
