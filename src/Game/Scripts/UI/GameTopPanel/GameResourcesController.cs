/*
 * Runs the energy and coin economy behind the top panel. Start computes the energy caps from
 * config and VIP state, adds offline gains, sets up new users and first-launch energy, and then
 * hooks an EconomyController whose coin, energy and timer events write back through GameManager
 * and refresh the views. Update ticks energy regeneration only below the cap and always ticks coin
 * harvesting. Tiles are entered through TryGoToTile, which leads either to a confirmation popup or
 * to AttemptAcquireTileAccess. GameManager holds the saved amounts and dates, and an energy timer
 * of DateTime.MinValue marks energy as full.
 */
using System;
using Assets.Core.HyperEngine.Scripts.Meta;
using Assets.Scripts;
using ColorGarden;
using DefaultNamespace;
using Game.ElroTec.Scripts.Common;
using Game.ElroTec.Scripts.Data;
using Game.Scripts.Data;
using Game.Scripts.Game;
using Game.Scripts.Game.Popups;
using UnityEngine;

namespace Game.Scripts.UI.GameTopPanel
{
    public class GameResourcesController : MonoSingleton<GameResourcesController>
    {
        [SerializeField] private GameResourcesConfig _gameResourcesConfig = null;
        [SerializeField] private VipSubscriptionConfig _vipSubscriptionConfig = null;

        [Header("Game resources views")]
        [SerializeField] private BlockBoxView _blockBoxView = null;
        [SerializeField] private CoinsView _coinsView = null;
        [SerializeField] private StarsView _starsView = null;
        [SerializeField] private UIAppearance _currencyAppearance = null;
        [SerializeField] private LockMapView _lockMapView;
        [SerializeField] private LockMapView _galleryLockMapView;

        private LockMapView _currentLockMapView;

        /// <summary>
        /// Holds the cap recomputed by InitializeGameResourcesConfigs; it must be set before any
        /// comparison against it, so Start computes it first.
        /// </summary>
        public int MaxEnergyAmount { get; private set; }
        public int EnergyPerDuration { get; private set; }

        private OfflineGameWealthEconomyController _offlineGameWealthEconomyController = null;
        private EconomyController _economyController = null;

        /// <summary>
        /// Set only at the end of Start; until then Update returns early, so the economy controller
        /// does not tick before it is given the saved dates.
        /// </summary>
        private bool _isConfigsInitialized;

        public string BlockBoxTimerValue => _blockBoxView.TimeValue;

        /// <summary>
        /// Both controllers are built in Awake from the serialized configs, so they exist before
        /// Start uses them.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();

            _offlineGameWealthEconomyController =
                new OfflineGameWealthEconomyController(_gameResourcesConfig, _vipSubscriptionConfig);

            _economyController = new EconomyController(_vipSubscriptionConfig, _gameResourcesConfig);
        }

        private void Start()
        {
            InitializeGameResourcesConfigs();
            // Caps are computed before this step and before the first-launch energy check, which
            // compares the amount against MaxEnergyAmount.
            _offlineGameWealthEconomyController.CalculateAddedOfflineGameResources();

            InitNewUserSetup();

            InitializeFirstLaunchBlockEnergyAmount();
            InitializeBlockEnergyTimer();

            InitializeCoinsPerMin();
            InitializeCoinsAmount();

            TileManager.instance.TileClicked += HandleOnTileClicked;
            // The controller resumes from the saved last-harvest date and energy update date; the
            // reward and timer handlers are attached after this call.
            _economyController.Initialize(
                GameManager.instance.GetPaidCoins().LastAccumulationCoinsDate,
                GameManager.instance.GetBlockEnergy().UpdateDate);
            _economyController.RewardCoins += OnCoinsRewarded;
            _economyController.RewardEnergy += OnEnergyRewarded;
            _economyController.EnergyTimerTick += OnEnergyTimerTick;
            _economyController.SetEnergyUpdateDate(GameManager.instance.GetBlockEnergy().UpdateDate);
            _isConfigsInitialized = true;
        }

        private void Update()
        {
            if (!_isConfigsInitialized)
            {
                return;
            }

            // At or above the cap, regeneration does not advance, so no energy ticks or rewards
            // come from it.
            if (GameManager.instance.GetBlockEnergy().Amount < MaxEnergyAmount)
            {
                _economyController.UpdateEnergy(Time.deltaTime);
            }

            _economyController.UpdateHarvesting(Time.deltaTime);
        }

        private void InitNewUserSetup()
        {
            GameWealth gameWealth = GameManager.instance.GetGameWealth();
            if (gameWealth.IsFirstRun())
            {
                // On first run the last accumulation date is set HarvestingCoinsUpdateUIPeriod
                // hours ahead of now, and the starting coins go through UpdateCoinsAmount so the
                // label and the saved value both change.
                GameManager.instance.UpdateLastAccumulationCoinsDate(DateTime.Now.AddHours(_gameResourcesConfig
                .HarvestingCoinsUpdateUIPeriod));

                UpdateCoinsAmount(_gameResourcesConfig.StartCoinsForNewUsers);
            }
        }

        private void InitializeGameResourcesConfigs()
        {
            // The VIP multiplier scales both the cap and the per-duration gain; for example, a
            // base cap of 10 with a multiplier of 2 gives 20 for VIP players.
            MaxEnergyAmount = GameManager.instance.IsVIPSubscribed
                ? _gameResourcesConfig.MaxEnergyAmount * _vipSubscriptionConfig.VipEnergyPerDurationMultiplier
                : _gameResourcesConfig.MaxEnergyAmount;

            EnergyPerDuration = GameManager.instance.IsVIPSubscribed
                ? _gameResourcesConfig.EnergyPerDuration * _vipSubscriptionConfig.VipEnergyPerDurationMultiplier
                : _gameResourcesConfig.EnergyPerDuration;

        }

        public void AddVipEnergyPacksInstantly()
        {
            int currentEnergyAmount = GameManager.instance.GetBlockEnergy().Amount;
            // The instant pack is added without clamping, so the amount can exceed the cap.
            int updatedEnergyAmount = currentEnergyAmount + _vipSubscriptionConfig.EnergyInstantly;

            GameManager.instance.UpdateBlockEnergyAmount(updatedEnergyAmount);

            // Caps are recomputed here so the comparison below uses the current VIP state.
            InitializeGameResourcesConfigs();

            // For example, 5 + 20 = 25 against a cap of 20 shows "Full" and clears the timer;
            // below the cap, a fresh countdown of TimerHourDuration hours is saved and passed to
            // the economy controller.
            if (updatedEnergyAmount >= MaxEnergyAmount)
            {
                UpdateEnergyView();
            }
            else
            {
                GameManager.instance.UpdateBlockEnergyTimer(DateTime.Now.AddHours(_gameResourcesConfig.TimerHourDuration));
                _economyController.SetEnergyUpdateDate(GameManager.instance.GetBlockEnergy().UpdateDate);
            }
        }

        public void BoostCoinsPerMin()
        {
            // Both the boost and its reset recompute the rate from the economy controller and push
            // it to the label and GameManager.
            UpdateCoinsPerTimeData();
        }

        public void ResetBoostCoinsPerMin()
        {
            UpdateCoinsPerTimeData();
        }

        private void InitializeCoinsAmount()
        {
            _coinsView.CoinAmount = GameManager.instance.GetPaidCoinsAmount();
        }

        private void InitializeCoinsPerMin()
        {
            UpdateCoinsPerTimeData();
        }

        public bool TryGoToTile( Vector2Int coords, bool shouldOpenPopup = true)
        {
            // The checks run in order: an owned tile loads at once, an unowned VIP tile without a
            // subscription opens the VIP popup, and otherwise the player either confirms in a
            // popup or energy is spent directly.
            bool isTileBoughtByEnergy = GameManager.instance.IsTileBoughtByEnergy(coords);
            TileMapData currentTileMapData = GameLogic.instance.GameModel.GetCurrentTileData(coords);

            if (isTileBoughtByEnergy)
            {
                GameLogic.instance.LoadTile( coords);
            }
            else if (currentTileMapData.IsVIP && !GameManager.instance.IsVIPSubscribed)
            {
                GameUIManager.instance.OpenVIPPopup("Pressed premium level", true);
            }
            else if (shouldOpenPopup)
            {
                OpenSpendEnergyForColorTilePopup(coords);
            }
            else
            {
                AttemptAcquireTileAccess(coords);
            }

            // The result is true only when the tile was already owned before this call, not when
            // it is bought here.
            return isTileBoughtByEnergy;
        }

        private void OpenSpendEnergyForColorTilePopup(Vector2Int coords)
        {
            SpendEnergyForColorTilePopup spendEnergyPopup = PopupManager.instance.OpenSpendEnergyForColorTilePopup(coords);
            // Confirming in the popup leads to OnPaintTileClicked.
            spendEnergyPopup.SubmitHandler += OnPaintTileClicked;
        }

        private void OpenOutOfEnergyPopup()
        {
            OutOfEnergyPopup outOfEnergyPopup = PopupManager.instance.OpenOutOfEnergyPopup();
            outOfEnergyPopup.SubmitHandler += HandleOnRefillClicked;
        }

        public void ShowCurrencyBar( bool show)
        {
            _currencyAppearance.Show(show, true);
        }

        private void OnPaintTileClicked(IPopup popup)
        {
            SpendEnergyForColorTilePopup spendEnergyPopup = (SpendEnergyForColorTilePopup)popup;
            // The popup is closed before the purchase, and its TileCoord tells which tile to buy.
            PopupManager.instance.ClosePopup();
            AttemptAcquireTileAccess(spendEnergyPopup.TileCoord);
        }

        private void HandleOnRefillClicked(IPopup popup)
        {
            PopupManager.instance.ClosePopup();
            MainUI.instance.OpenStore();
        }

        private bool AttemptAcquireTileAccess(Vector2Int coords)
        {
            TileMapData currentTileMapData = GameLogic.instance.GameModel.GetCurrentTileData(coords);
            if (GameManager.instance.GetBlockEnergy().Amount < currentTileMapData.EnergyCost)
            {
                // When energy is short nothing is spent, and the refill popup can lead to the
                // store.
                OpenOutOfEnergyPopup();
                return false;
            }

            // The countdown only starts when this purchase takes energy from at or above the cap
            // to below it.
            if (GameManager.instance.GetBlockEnergy().Amount >= MaxEnergyAmount
                && GameManager.instance.GetBlockEnergy().Amount - currentTileMapData.EnergyCost < MaxEnergyAmount)
            {
                // For example, with a cap of 20, an amount of 20 and a cost of 5, the balance
                // drops to 15 and a new countdown starts; at 18 a countdown is already running and
                // is left alone.
                _economyController.SetEnergyUpdateDate(DateTime.Now.AddHours(
                    _gameResourcesConfig.TimerHourDuration));
            }

            GameManager.instance.BuyTileMap( coords, currentTileMapData.EnergyCost );
            // BuyTileMap has already deducted the cost, so this rewrites the same amount mainly to
            // refresh the view.
            UpdateEnergyAmount(GameManager.instance.GetBlockEnergy().Amount);

            GameLogic.instance.LoadTile( coords);

            return true;
        }

        private void InitializeFirstLaunchBlockEnergyAmount()
        {
            if (!PlayerProgression.FirstLaunch)
            {
                return;
            }
            // On first launch only, the starting energy is saved; the timer is MinValue when it
            // exactly equals the cap, and otherwise a countdown, so a start of 10 with a cap of 20
            // counts down TimerHourDuration hours.
            GameManager.instance.UpdateBlockEnergyAmount(_gameResourcesConfig.StartEnergy);
            GameManager.instance.UpdateBlockEnergyTimer(GameManager.instance.GetBlockEnergy().Amount == MaxEnergyAmount ?
                DateTime.MinValue : DateTime.Now.AddHours(_gameResourcesConfig.TimerHourDuration));
        }

        private void InitializeBlockEnergyTimer()
        {
            UpdateEnergyView();
        }

        private void HandleOnTileClicked(DraggableObject worldTile)
        {
            // Only TileView clicks are handled, and other draggable objects are ignored.
            TileView tileView = worldTile as TileView;
            if (tileView == null)
            {
                return;
            }

            TryGoToTile(tileView.Placement);
        }

         public void UpdateCoinsAmount(double coinsAmount)
        {
            // The label is set first and then the saved value, with no range check on the amount.
            _coinsView.CoinAmount = coinsAmount;
            GameManager.instance.UpdateCoinsAmount(coinsAmount);
        }

        /// <returns>true if succeeded</returns>
        public bool TryToBuyDecoration(float price)
        {
            double coins = GameManager.instance.GetPaidCoinsAmount();
            // A price equal to the balance is allowed and leaves 0; 150 coins with a price of 200
            // gives -50, so false is returned and nothing changes.
            double result = coins - price;

            if (result < 0)
            {
                return false;
            }

            GameManager.instance.UpdateCoinsAmount(result);
            _coinsView.CoinAmount = GameManager.instance.GetPaidCoinsAmount();
            return true;
        }

        public void UpdateEnergyAmount(int updatedEnergyAmount)
        {
            GameManager.instance.UpdateBlockEnergyAmount(updatedEnergyAmount);
            UpdateEnergyView();
        }

        private void UpdateEnergyView()
        {
            // At or above the cap the label shows "Full" and the timer is cleared; below it, the
            // timer text stays as OnEnergyTimerTick last wrote it.
            if (GameManager.instance.GetBlockEnergy().Amount >= MaxEnergyAmount)
            {
                _blockBoxView.TimeValue = "Full";
                GameManager.instance.UpdateBlockEnergyTimer(DateTime.MinValue);
            }

            _blockBoxView.BlockEnergyAmount = GameManager.instance.GetBlockEnergy().Amount;
        }

        private void AddBlockEnergy(int energy)
        {
            // The sum is clamped to 0..MaxEnergyAmount, so 18 + 5 with a cap of 20 saves 20 and
            // clears the timer, while 10 + 1 saves 11 and restarts the countdown.
            GameManager.instance.UpdateBlockEnergyAmount(Mathf.Clamp(
                GameManager.instance.GetBlockEnergy().Amount + energy,
                0,
                MaxEnergyAmount));

            GameManager.instance.UpdateBlockEnergyTimer(GameManager.instance.GetBlockEnergy().Amount >= MaxEnergyAmount ?
                DateTime.MinValue : DateTime.Now.AddHours(_gameResourcesConfig.TimerHourDuration));

            UpdateEnergyView();
        }
        
        public void SetStars(int amount)
        {
            _starsView.SetStars(amount);
            // The coin rate is recomputed after the star count changes.
            UpdateCoinsPerTimeData();
        }

        private void OnCoinsRewarded(double rewardCoins)
        {
            // The balance label is read back from GameManager after the reward, and the harvest
            // date is reset to now so the next period counts from here.
            GameManager.instance.RewardCoinsAmount(rewardCoins);

            _coinsView.CoinAmount = GameManager.instance.GetPaidCoins().Amount;
            UpdateCoinsPerTimeData();
            
            GameManager.instance.UpdateLastAccumulationCoinsDate(DateTime.Now);
        }

        private void OnEnergyRewarded(int energy)
        {
            AddBlockEnergy(energy);
        }

        private void OnEnergyTimerTick(TimeSpan timeToNextEnergy)
        {
            // Ticks at the cap are ignored, so "Full" and the MinValue timer are not overwritten.
            if (GameManager.instance.GetBlockEnergy().Amount < MaxEnergyAmount)
            {
                _blockBoxView.UpdateNextEnergyTimer(timeToNextEnergy);
                // The remaining time is saved as an absolute due time, now plus the remaining
                // span.
                GameManager.instance.UpdateBlockEnergyTimer(DateTime.Now + timeToNextEnergy);
            }
        }

        private void UpdateCoinsPerTimeData()
        {
            var coinsPerTime = _economyController.CalculateRewardCoinsPerPeriod();
            // The same value goes to the label and to GameManager.
            _coinsView.CoinPerMin = coinsPerTime;
            GameManager.instance.UpdateCoinsPerMin(coinsPerTime);
        }

        public void OpenCheatPanel()
        {
            PopupManager.instance.OpenCheatPopup(_gameResourcesConfig);
        }

        private void ShowLockMapView(int availableStars, int requiredStars)
        {
            // Both views are hidden first, so only the one matching gallery or map mode ends up
            // visible.
            HideLockMapViews();
            var view = GameUIManager.instance.IsGallery ? _galleryLockMapView : _lockMapView;
            view.SetStarsAmount(availableStars, requiredStars);
            view.IsActive = true;
        }

        private void HideLockMapViews()
        {
            _lockMapView.IsActive = false;
            _galleryLockMapView.IsActive = false;
        }

        public void HandleLockedMap()
        {
            // Equal counts unlock the map; with 30 stars required and 25 collected, the lock view
            // shows 25 of 30.
            if (GameLogic.instance.GameModel.CurrentMapData.RequiredStarsAmount >
                                    GameManager.instance.StarsCollected)
            {
                ShowLockMapView(GameManager.instance.StarsCollected, GameLogic.instance.GameModel.CurrentMapData.RequiredStarsAmount);
            }
            else
            {
                HideLockMapViews();
            }
        }

        protected override void InternalInit()
        {
            
        }

        protected override void InternalOnDestroy()
        {
            
        }
    }
}
