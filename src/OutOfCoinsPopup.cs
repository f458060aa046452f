/*
 * Coins popup with close, refill and rewarded-video buttons; the video grants AddCoinsPerRV coins.
 * The owner listens to SubmitHandler and CloseHandler. OnPopupOpened sets the reward label, hooks
 * the buttons, reapplies the stored notification setting, and enables the video button only once
 * the daily lock-out has passed. A video counts against CoinsRVLimitPerDay when the button is
 * pressed, not when the reward arrives.
 */
using System;
using DefaultNamespace;
using Game.Scripts.Data;
using Game.Scripts.UI.GameTopPanel;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class OutOfCoinsPopup : MonoBehaviour, IPopup
{
    public event Action<IPopup> CloseHandler;
    public event Action<IPopup> SubmitHandler;
    [SerializeField] private Button _closeButton;
    [SerializeField] private Button _refillButton;
    [SerializeField] private Button _getADsRewardButton;
    [SerializeField] private GameResourcesConfig _resourcesConfig;
    [SerializeField] private TextMeshProUGUI _rewardRVLabel;
    public readonly string RewardRVTxtFormat = "Free {0} coins";

    public GameObject GetPopupView
    {
        get => gameObject;
    }

    public void InitRewardRvText()
    {
        _rewardRVLabel.text = String.Format(RewardRVTxtFormat, _resourcesConfig.AddCoinsPerRV);
    }

    public bool IsInteractableADsRewardButton
    {
        get => _getADsRewardButton.interactable;
        set => _getADsRewardButton.interactable = value;
    }

    public void OnPopupOpened()
    {
        InitRewardRvText();
        _closeButton.onClick.AddListener(HandleCloseButtonClick);
        _refillButton.onClick.AddListener(HandleRefillButtonClick);
        _getADsRewardButton.onClick.AddListener(HandleGetRewardButtonClick);
        // Feeds the stored flag back through HandleSwitch, so notifications are rescheduled on
        // every opening while the flag is on. This popup has no toggle of its own.
        HandleSwitch(GameManager.instance.GetIsNotifyMe());
        IsInteractableADsRewardButton = GameManager.instance.IsCoinsRVAvailable();
    }

    private void HandleSwitch(bool isOnNotifications)
    {
        TryScheduleNotification(isOnNotifications);
        GameManager.instance.UpdateIsNotifyMe(isOnNotifications);
    }

    private void TryScheduleNotification(bool isOnNotifications)
    {
        NotificationManager.IsNotifyMe = isOnNotifications;
        // The energy timer date is handed over before the flag check, so it is set even when
        // notifications are off.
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
        // Subscribed just before the video is shown. The handler unsubscribes itself, so each
        // press credits at most one reward.
        IronSourceEvents.onRewardedVideoAdRewardedEvent += HandleRewardedVideoAdRewarded;
        IronSource.Agent.showRewardedVideo();
        HandleRewardVideoLimits();
        // Invoking the close button's click runs HandleCloseButtonClick, which closes the popup
        // through CloseHandler.
        _closeButton.onClick.Invoke();
    }

    // The reward comes once the video has been watched to its end, after this popup has closed.
    private void HandleRewardedVideoAdRewarded(IronSourcePlacement placement)
    {
        IronSourceEvents.onRewardedVideoAdRewardedEvent -= HandleRewardedVideoAdRewarded;
        // Adds to the balance read when the reward arrives, so coins gained meanwhile are kept.
        var newCoinsAmount = GameManager.instance.GetPaidCoinsAmount() + _resourcesConfig.AddCoinsPerRV;
        GameResourcesController.instance.UpdateCoinsAmount(newCoinsAmount);
    }

    private void HandleRewardVideoLimits()
    {
        var counter = GameManager.instance.GetCoinsRVCounter();
        counter++;
        GameManager.instance.UpdateCoinsRVCounter(counter);
        // Example with a limit of 3: the third press reaches 3, so the next date is set 24 hours
        // ahead, which also resets the counter to 0. The button stays disabled until
        // IsCoinsRVAvailable is true again.
        if (counter < _resourcesConfig.CoinsRVLimitPerDay)
        {
            return;
        }

        GameManager.instance.UpdateNextCoinsRVDate(DateTime.Now.AddHours(24));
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
