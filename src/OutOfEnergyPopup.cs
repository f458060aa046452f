/*
 * Energy popup with close, refill, rewarded-video and notification-toggle buttons, plus a live
 * countdown. The video grants AddEnergyPerRV energy. The owner listens to SubmitHandler and
 * CloseHandler. OnPopupOpened sets the reward label, hooks the buttons, applies the stored
 * notification flag to both scheduling and the switch sprite, and enables the video button only
 * once the daily lock-out has passed. Presses are counted against EnergyRVLimitPerDay at click
 * time.
 */
using System;
using DefaultNamespace;
using Game.Scripts.Data;
using Game.Scripts.UI.GameTopPanel;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class OutOfEnergyPopup : MonoBehaviour, IPopup
{
    public event Action<IPopup> CloseHandler;
    public event Action<IPopup> SubmitHandler;
    [SerializeField] private Button _closeButton;
    [SerializeField] private Button _refillButton;
    [SerializeField] private Button _getRewardButton;
    [SerializeField] private TextMeshProUGUI _timerValue;
    [SerializeField] private Button _switchButton;
    [SerializeField] private GameResourcesConfig _resourcesConfig;
    [SerializeField] private Sprite[] _onOffSprites;
    [SerializeField] private TextMeshProUGUI _rewardRVLabel;
    public readonly string RewardRVTxtFormat = "Get {0} pack";

    private void Update()
    {
        // Copied every frame while the popup is active, so the countdown text follows the
        // resources controller.
        _timerValue.text = GameResourcesController.instance.BlockBoxTimerValue;
    }

    public GameObject GetPopupView
    {
        get => gameObject;
    }

    public void InitRewardRvText()
    {
        _rewardRVLabel.text = String.Format(RewardRVTxtFormat, _resourcesConfig.AddEnergyPerRV);
    }
    
    public bool IsInteractableADsRewardButton
    {
        get => _getRewardButton.interactable;
        set => _getRewardButton.interactable = value;
    }

    public void OnPopupOpened()
    {
        InitRewardRvText();
        _closeButton.onClick.AddListener(HandleCloseButtonClick);
        _refillButton.onClick.AddListener(HandleRefillButtonClick);
        _getRewardButton.onClick.AddListener(HandleGetRewardButtonClick);
        // The toggle flips the saved flag, so the choice persists across openings and is shared
        // with the coins popup.
        _switchButton.onClick.AddListener(ToggleIsNotification);
        HandleSwitch(GameManager.instance.GetIsNotifyMe());
        IsInteractableADsRewardButton = GameManager.instance.IsEnergyRVAvailable();
    }

    private void ToggleIsNotification()
    {
        HandleSwitch(!GameManager.instance.GetIsNotifyMe());
    }

    private void HandleSwitch(bool isOnNotifications)
    {
        TryScheduleNotification(isOnNotifications);
        // Sprite 0 shows the on state and sprite 1 the off state, so the array needs at least two
        // entries.
        _switchButton.image.sprite = isOnNotifications ? _onOffSprites[0] : _onOffSprites[1];
        GameManager.instance.UpdateIsNotifyMe(isOnNotifications);
    }

    private void TryScheduleNotification(bool isOnNotifications)
    {
        NotificationManager.IsNotifyMe = isOnNotifications;
        // The current energy timer date is passed on so any scheduled notification lines up with
        // the next energy tick.
        NotificationManager.UpdateDate = GameManager.instance.GetBlockEnergy().UpdateDate;
        if (!isOnNotifications)
        {
            return;
        }

        NotificationManager.ScheduleNotifications();
    }

    private void HandleGetRewardButtonClick()
    {
        if (!IronSource.Agent.isRewardedVideoAvailable())
        {
            return;
        }

        // Subscribed just before the video is shown. The handler removes itself on the first
        // reward, so a press credits at most one pack.
        IronSourceEvents.onRewardedVideoAdRewardedEvent += HandleRewardedVideoAdRewarded;
        IronSource.Agent.showRewardedVideo();
        HandleRewardVideoLimits();
        // Closes the popup through HandleCloseButtonClick and CloseHandler while the video plays.
        _closeButton.onClick.Invoke();
    }

    // The reward comes once the video has been watched to its end, after this popup has closed.
    private void HandleRewardedVideoAdRewarded(IronSourcePlacement placement)
    {
        IronSourceEvents.onRewardedVideoAdRewardedEvent -= HandleRewardedVideoAdRewarded;
        // Adds to the energy read when the reward arrives, so energy gained meanwhile is kept.
        var newBlockEnergyAmount = GameManager.instance.GetBlockEnergy().Amount + _resourcesConfig.AddEnergyPerRV;
        GameResourcesController.instance.UpdateEnergyAmount(newBlockEnergyAmount);
    }

    private void HandleRewardVideoLimits()
    {
        var counter = GameManager.instance.GetEnergyRVCounter();
        counter++;
        GameManager.instance.UpdateEnergyRVCounter(counter);
        // Example with a limit of 2: the second press reaches 2, so the next date is set 24 hours
        // ahead, which also resets the counter to 0. The button stays disabled until
        // IsEnergyRVAvailable is true again.
        if (counter < _resourcesConfig.EnergyRVLimitPerDay)
        {
            return;
        }

        GameManager.instance.UpdateNextEnergyRVDate(DateTime.Now.AddHours(24));
        IsInteractableADsRewardButton = false;
    }

    private void HandleRefillButtonClick()
    {
        SubmitHandler?.Invoke(this);
    }

    private void HandleCloseButtonClick()
    {
        CloseHandler?.Invoke(this);
    }
}
