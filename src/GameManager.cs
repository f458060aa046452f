/*
 * Central singleton that reads and changes the player's saved progress: stars, subscription,
 * tiles, reward-video limits, the notification flag, coins and block energy. The setters write to
 * Progression, and most then call PlayerProgression.SavePlayerProgress; progress is saved again on
 * destroy, focus loss and pause. Start hooks static events from the star sender, game logic and
 * the purchase manager, then runs StartGame, which waits for the UI and game model before loading
 * the first world. OnHyperDestroy removes those hooks.
 */
using System;
using System.Collections;
using ColorGarden;
using Game.ElroTec.Scripts.Common;
using Game.Scripts.Data;
using Game.Scripts.UI.GameTopPanel;
using MideRel;
using UnityEngine;
using Assets.Game.Scripts.Data;
using UnityEngine.Purchasing;
using Assets.Core.HyperEngine.Scripts.Meta;
using Assets.Core.HyperEngine.Scripts.UnityObjects;
using Assets.Scripts;

public class GameManager: HyperBehaviour<BELBERELConfig>
{

    /// <summary>
    /// Assigned in OnHyperAwake. The popups and the offline economy controller reach saved progress
    /// through it.
    /// </summary>
    public static GameManager instance;

    public static event Action<int> CoinBalanceChanged;

    [SerializeField]
    private AtoBSender _a2bSender;

    [SerializeField]
    private TextAsset _gameData;

    [SerializeField]
    private Tutorial _tutorial;

    [SerializeField]
    private int _firstDayPlaysLimit = 10;

    [SerializeField]
    private int _NormalDayPlays = 5;

    
    public  bool IsTutorialFinished => Progression.DidTurorial;
    public  int  OverallStars       => Progression.StarsCollected;

    public bool IsVIPSubscribed => Progression.IsSubscribed;

    public int StarsCollected => Progression.StarsCollected;

    private void Start()
    {
        // These events are static, so the matching removals in OnHyperDestroy keep them from
        // calling a destroyed instance.
        AtoBSender.StarsAdded+=OnStarInTileArrived;
        GameLogic.StarsPrizeReached+=OnStarsPrizeReached;
        IAPManager.IsSubscribed += SetSubscription;

        StartCoroutine(StartGame());
    }

    public void SetSubscription(bool subscribed)
    {
        // Calls with the current value do nothing, so a second purchase while already subscribed
        // neither regrants resources nor reloads the scene.
        if (subscribed == Progression.IsSubscribed)
        {
            return;
        }
        // Order matters here. This check reads IsVIPSubscribed before the new value is stored, so
        // the coin boost is reset only when changing from subscribed to not subscribed.
        // TryToUpgradeGameResources runs after the store, so VIP energy packs and the coin boost
        // are granted only when changing to subscribed.
        TryToResetBoostCoinsPerMin(subscribed);

        Progression.IsSubscribed = subscribed;
        PlayerProgression.SavePlayerProgress();
        TryToUpgradeGameResources();
        StartCoroutine(DelayedReloadAfterPurchase());
    }

    private void TryToResetBoostCoinsPerMin(bool isNowSubscribed)
    {
        if (IsVIPSubscribed && !isNowSubscribed)
        {
            GameResourcesController.instance.ResetBoostCoinsPerMin();
        }
    }

    private void TryToUpgradeGameResources()
    {
        if (!IsVIPSubscribed)
        {
            return;
        }
        GameResourcesController.instance.AddVipEnergyPacksInstantly();
        GameResourcesController.instance.BoostCoinsPerMin();
    }

    private IEnumerator DelayedReloadAfterPurchase()
    {
        // Realtime wait, so a zero time scale does not hold back the scene reload.
        yield return new WaitForSecondsRealtime(2.6f);
        LoadGameScene.Instance.ReloadGameScene();
    }

    public void OnPurchaseCompleted(Product product)
    {
        // Any completed product is treated as the subscription. The UI is notified even when
        // SetSubscription returns early.
        SetSubscription(true);
        GameUIManager.instance.NotifyPurchase(true);
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
    {
        Debug.LogError("Purchase failed cause: " + reason.ToString());
        GameUIManager.instance.NotifyPurchase(false);
    }

    public void TutorialFinished()
    {
        Progression.DidTurorial = true;
        PlayerProgression.SavePlayerProgress();
    }

    IEnumerator StartGame()
    {
        // Each wait polls once per frame until the shared UI and the game model exist, so tutorial
        // and store setup never see them null.
        yield return new WaitUntil(() => SharedUi.instance != null);
        yield return new WaitUntil(() => GameLogic.instance.GameModel != null);
        Tutorial.instance.InitializeTutorial();
        MainUI.instance.PurchaseStore.Init();
        if (Tutorial.instance.IsInTutorial)
        {
            // Declared as null first so the lambda can refer to itself and remove itself from
            // LevelLoaded after its first run.
            System.Action loadTutorial = null;
            loadTutorial = ()=>
            {
                GameLogic.instance.LoadTile(new Vector2Int(3, 2));
                TileManager.instance.LevelLoaded-=loadTutorial;
                var state = GameLogic.instance.GameModel.GetTileState("1_OutDoor", 3, 2);
                state.IsBoughtByEnergy = true;
            };
            // Attached before LoadWorld so it is in place when the level-loaded event fires. It
            // then loads tile (3, 2) and marks that tile as bought by energy without deducting any
            // energy.
            TileManager.instance.LevelLoaded+=loadTutorial;
            GameLogic.instance.LoadWorld("1_OutDoor", true);
        }
        else
        {
            GameLogic.instance.LoadWorld("1_OutDoor", true);
        }
    }

    public void OnStarInTileArrived(int amount)
    {
        // The current level's earned stars are reported to game logic only when a level state
        // exists; the arrived amount is added to the saved total either way.
        if (GameLogic.instance.GameModel.CurrentLevelState != null) GameLogic.instance.StarsCompleted(GameLogic.instance.GameModel.CurrentLevelState.EarnedStars);
        AddStars(amount);
    }

    public void AddStars(int amount)
    {
        Progression.StarsCollected+=amount;
        GameResourcesController.instance.SetStars(Progression.StarsCollected);
        PlayerProgression.SavePlayerProgress();
    }

    void OnStarsPrizeReached(int stars,TileBlockView tile)
    {
        GameUIManager.instance.DisableBackButtons();
        GrantStars(stars, tile.transform);
    }

    void GrantStars(int amount, Transform origin)
    {
        // Configures the star effect to start at the given tile. StarsAdded from this sender is
        // handled by OnStarInTileArrived.
        _a2bSender.Count = amount;
        _a2bSender._inputPointA.Point = origin;
        _a2bSender.StartFx(GameLogic.instance.GameModel.CurrentLevelState.EarnedStars);
    }


    public bool IsTileBoughtByEnergy(Vector2Int levelPlacement)
    {
        var currentState = GameLogic.instance.GameModel.GetCurrentLevelState(levelPlacement);
        return currentState.IsBoughtByEnergy;
    }
    public void BuyTileMap(Vector2Int levelPlacement, int tileCost)
    {
        var currentState = GameLogic.instance.GameModel.GetCurrentLevelState(levelPlacement);
        currentState.IsBoughtByEnergy = true;
        // The cost is subtracted from the stored energy directly, and SaveTile's save persists
        // this change along with the tile.
        Progression.GameWealth.BlockEnergy.Amount -= tileCost;
        SaveTile(currentState);
    }

    public void SaveTile(TileState tileState)
    {
        Progression.TilesPersistency.AddTile(tileState);
        PlayerProgression.SavePlayerProgress();
    }

    #region GameWealth

    public int GetCoinsRVCounter()
    {
        return Progression.RewardVideoData.CoinsRVCounter;
    }

    public DateTime GetNextRVCoinsDate()
    {
        return Progression.RewardVideoData.NextCoinsRVDate;
    }

    public void UpdateCoinsRVCounter(int coinsRVCounter)
    {
        Progression.RewardVideoData.CoinsRVCounter = coinsRVCounter;
        PlayerProgression.SavePlayerProgress();
    }

    public void UpdateNextCoinsRVDate(DateTime nextCoinsRVDate)
    {
        // A new lock-out date restarts the counter at zero. ResetCoinsCounter saves once, and the
        // date change saves again.
        ResetCoinsCounter();
        Progression.RewardVideoData.NextCoinsRVDate = nextCoinsRVDate;
        PlayerProgression.SavePlayerProgress();
    }

    public int GetEnergyRVCounter()
    {
        return Progression.RewardVideoData.EnergyRVCounter;
    }

    public DateTime GetNextRVEnergyDate()
    {
        return Progression.RewardVideoData.NextEnergyRVDate;
    }

    public void UpdateEnergyRVCounter(int energyRVCounter)
    {
        Progression.RewardVideoData.EnergyRVCounter = energyRVCounter;
        PlayerProgression.SavePlayerProgress();
    }

    public void UpdateNextEnergyRVDate(DateTime nextEnergyRVDate)
    {
        ResetEnergyCounter();
        Progression.RewardVideoData.NextEnergyRVDate = nextEnergyRVDate;
        PlayerProgression.SavePlayerProgress();
    }

    public bool IsCoinsRVAvailable()
    {
        // MinValue means no lock-out date has ever been set, so the video is offered.
        return Progression.RewardVideoData.NextCoinsRVDate == DateTime.MinValue
               || Progression.RewardVideoData.NextCoinsRVDate <= DateTime.Now;
    }

    public bool IsEnergyRVAvailable()
    {
        return Progression.RewardVideoData.NextEnergyRVDate == DateTime.MinValue
               || Progression.RewardVideoData.NextEnergyRVDate <= DateTime.Now;
    }

    public bool NeedToShowRateUsPopup()
    {
        // Becomes false for good once SaveRateUsStatus has run.
        return !Progression.RateUsAppeared && Progression.StarsCollected >= 6;
    }

    public void SaveRateUsStatus()
    {
        Progression.RateUsAppeared = true;
        PlayerProgression.SavePlayerProgress();
    }
    
    private void ResetCoinsCounter()
    {
        UpdateCoinsRVCounter(0);
    }
    private void ResetEnergyCounter()
    {
        UpdateEnergyRVCounter(0);
    }

    public bool GetIsNotifyMe()
    {
        return Progression.IsNotifyMe;
    }

    public void UpdateIsNotifyMe(bool isNotify)
    {
        Progression.IsNotifyMe = isNotify;
        PlayerProgression.SavePlayerProgress();
    }

    public GameWealth GetGameWealth()
    {
        return Progression.GameWealth;
    }

    public PaidCoins GetPaidCoins()
    {
        return Progression.GameWealth.PaidCoins;
    }

    public double GetPaidCoinsAmount()
    {
        return Progression.GameWealth.PaidCoins.Amount;
    }

    public double GetCoinsPerMin()
    {
        return Progression.GameWealth.PaidCoins.CoinsPerMin;
    }

    public void UpdateLastAccumulationCoinsDate(DateTime lastAccumulationDate)
    {
        Progression.GameWealth.PaidCoins.LastAccumulationCoinsDate = lastAccumulationDate;
        PlayerProgression.SavePlayerProgress();
    }

    public void UpdateCoinsAmount(double amount)
    {
        Progression.GameWealth.PaidCoins.Amount = amount;
        PlayerProgression.SavePlayerProgress();
    }

    public void RewardCoinsAmount(double reward)
    {
        Progression.GameWealth.PaidCoins.Amount += reward;
        PlayerProgression.SavePlayerProgress();
    }

    public void UpdateCoinsPerMin(double coinsPerMin)
    {
        Progression.GameWealth.PaidCoins.CoinsPerMin = coinsPerMin;
        PlayerProgression.SavePlayerProgress();
    }

    public BlockEnergy GetBlockEnergy()
    {
        return Progression.GameWealth.BlockEnergy;
    }

    public void UpdateBlockEnergyAmount(int amount)
    {
        Progression.GameWealth.BlockEnergy.Amount = amount;
        PlayerProgression.SavePlayerProgress();
    }
    
    public void UpdateBlockEnergyTimer(DateTime nextUpdateTime)
    {
        Progression.GameWealth.BlockEnergy.UpdateDate = nextUpdateTime;
        PlayerProgression.SavePlayerProgress();
    }

    public void SaveGameWealth(GameWealth gameWealth)
    {
        Progression.GameWealth = gameWealth;
        PlayerProgression.SavePlayerProgress();
    }

    #endregion

    public int GetHarvestingAmount()
    {
        int amount = 0;
        // Sums the harvesting amount over every persisted tile; the result is zero when none are
        // stored.
        foreach (var state in Progression.TilesPersistency.TileEnumerable)
        {
            amount += state.StarsHarvestingAmount;
        }
        return amount;
    }
    
    private void SendLevelCompletedEvent(TileState state)
    {
    }

    public int GetAllStars()
    {
        return Progression.StarsCollected;
    }

    public void SaveBlockState(TileState state, TileBlockView block, int completedRows)
    {
        // Unlike most setters, this does not save progress. The change is written at the next
        // save, such as on pause, focus loss, destroy, or another setter's call.
        Progression.TilesPersistency.AddTile(state);
        var vec = block.Coord;
        // The block coordinate is added only once, so repeated calls for the same block do not
        // duplicate it.
        if (!state.ContainsBlock(vec))
        {
            state.AddBlock(vec);
        }
        
        state.CompletedHight = completedRows;
    }

    public int GetWalletCoins()
    {
        return Progression.Currency;
    }

    public void AddCurrency(int amount)
    {
        // Also not saved immediately; it is persisted by the next save.
        Progression.Currency+=amount;
    }
    protected override void OnHyperDestroy()
    {
        AtoBSender.StarsAdded-=OnStarInTileArrived;
        GameLogic.StarsPrizeReached-=OnStarsPrizeReached;
        IAPManager.IsSubscribed -= SetSubscription;
        if (TileManager.instance == null) return;
    }
    
    protected override void OnHyperAwake()
    {
        instance = this;
    }
    
    protected override void OnDestroy()
    {
        base.OnDestroy();
        PlayerProgression.SavePlayerProgress();
    }

    /// <summary>
    /// Both focus loss and pause save, since a mobile app may be stopped after either without any
    /// further callback.
    /// </summary>
    void OnApplicationFocus(bool focus)
    {
        if (!focus)
        {
            PlayerProgression.SavePlayerProgress();
        }
    }

    void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            PlayerProgression.SavePlayerProgress();
        }
    }


}
