/*
 * A popup whose text fields overwrite values in a GameResourcesConfig at run time. SetConfig must
 * supply the config before ApplyBtnHandler runs. ApplyBtnHandler parses each field through the
 * properties below, writes the results into the config and then raises CloseHandler. Closing
 * without applying only raises CloseHandler. Parsing uses int.Parse and float.Parse, so an empty
 * or non-numeric field throws.
 */
using System;

using UnityEngine;

using TMPro;
using DefaultNamespace;
using Game.Scripts.Data;

public class CheatPopup : MonoBehaviour, IPopup
{
    private GameResourcesConfig _gameResourcesConfig;
    
    [SerializeField] private TMP_InputField _respawnTI;
    [SerializeField] private TMP_InputField _energyRewardTI;
    [SerializeField] private TMP_InputField _energyCapTI;
    [SerializeField] private TMP_InputField _initHarvestingPerMinTI;
    [SerializeField] private TMP_InputField _harvestingPerStarTI;
    [SerializeField] private TMP_InputField _harvestingOfflineRateTi;
    [SerializeField] private TMP_InputField _harvestingUpdateUITI;
    [SerializeField] private TMP_InputField _harvestingPerDayPeriod;
    [SerializeField] private TMP_InputField _startNewUserCoinsTI;

    public event Action<IPopup> CloseHandler;
    public event Action<IPopup> SubmitHandler;

    public void SetConfig(GameResourcesConfig gameResourcesConfig)
    {
        _gameResourcesConfig = gameResourcesConfig;
    }

    public float EnergyRespawnTime
    {
        // Input is read in minutes and stored as hours.
        get => float.Parse(_respawnTI.text) / 60f;
    }
    public int EnergyRewardCount
    {
        get => int.Parse(_energyRewardTI.text);
    }
    public int EnergyCap
    {
        get => int.Parse(_energyCapTI.text);
    }
    public int InitHarvestingPerMin
    {
        get => int.Parse(_initHarvestingPerMinTI.text);
    }
    public int HarvestingPerStar
    {
        get => int.Parse(_harvestingPerStarTI.text);
    }
    public float HarvestingOfflineRate
    {
        get => float.Parse(_harvestingOfflineRateTi.text);
    }
    /// <summary>
    /// Read from _harvestingPerDayPeriod and written to HarvestingCoinsPeriod, which
    /// EconomyController uses as the divisor for its hourly coin rate.
    /// </summary>
    public float HarvestingRewardPeriod
    {
        get => float.Parse(_harvestingPerDayPeriod.text);
    }
    public float HarvestingUpdateUI
    {
        get => float.Parse(_harvestingUpdateUITI.text);
    }
    public int StartNewUserCoins
    {
        get => int.Parse(_startNewUserCoinsTI.text);
    }
    public GameObject GetPopupView => gameObject;

    #region PUBLIC_METHODS

    public void OnPopupOpened()
    {
        
    }

    /// <summary>
    /// The assignments run in order, so a parse failure part way through leaves the earlier values
    /// already written and skips the close.
    /// </summary>
    public void ApplyBtnHandler()
    {
        // EnergyRespawnTime already turns minutes into hours to match TimerHourDuration; for
        // example, 30 entered gives 0.5.
        _gameResourcesConfig.TimerHourDuration = EnergyRespawnTime;
        _gameResourcesConfig.EnergyPerDuration = EnergyRewardCount;
        _gameResourcesConfig.MaxEnergyAmount = EnergyCap;
        _gameResourcesConfig.HarvestingCoinsPeriod = HarvestingRewardPeriod;
        _gameResourcesConfig.HarvestingCoinsUpdateUIPeriod = HarvestingUpdateUI;
        _gameResourcesConfig.OfflinePaidCoinsMultiplier = HarvestingOfflineRate;
        _gameResourcesConfig.StartCoinsForNewUsers = StartNewUserCoins;
        _gameResourcesConfig.StartCoinsPerPeriod = InitHarvestingPerMin;
		
        // Invoked without a null check, so a subscriber must be attached before either button
        // handler runs.
        CloseHandler.Invoke(this);
    }
    
    public void CloseBtnHandler()
    {
        CloseHandler.Invoke(this);
    }

    #endregion
}
