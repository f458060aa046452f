using System;
using System.Collections.Generic;
using MideRel.Utils;
using ToolShed.Android.Content;
using UnityEngine;
using UnityEngine.SceneManagement;
using UTNotifications;

public static class NotificationManager
{
    public static event Action<string> OnInitialized;
    public static event Action<int, string> OpenedViaNotification;

    private static Dictionary<string, NotificationText> _localNotifications;
    public static bool IsNotifyMe;
    public static DateTime UpdateDate;
    
    private static UTNotifications.ReceivedNotification _cachedReceivedNotification;
    

    private static readonly Dictionary<NotificationTextKey, NotificationText> _localNotificationFallback = new Dictionary<NotificationTextKey, NotificationText>
    {
        {NotificationTextKey.Return1, new NotificationText{Title = "Help! Monsters are attacking the city!", Text = "🐲 Come back and save it 🐲"}},
        {NotificationTextKey.Return3, new NotificationText{Title = "The city needs you!", Text = "🔥 Save it now! 🔥"}},
        {NotificationTextKey.Return4, new NotificationText{Title = "Feeling monstrous?!", Text = "🐲 Turn the city to rubble. Destroy now! 🐲"}},
        {NotificationTextKey.ArmyChestReady, new NotificationText{Title = "{0} chest ready!", Text = "Your {0} chest is ready! Open now!"}},
        {NotificationTextKey.ArmyChestUnlock, new NotificationText{Title = "Uh-oh!", Text = "You forgot to unlock your chest! Unlock now!"}},
        {NotificationTextKey.FreeChestReady, new NotificationText{Title = "Free chest!", Text = "🎁 FREE Chest just for you! Open it now! 🎁"}},
        {NotificationTextKey.DailyChestReady, new NotificationText{Title = "{0} ready!", Text = "{0} is ready! Open now!"}},
        {NotificationTextKey.EnergyFull, new NotificationText{Title = "Full Energy!", Text = "You have full energy! Enter to join the battle!"}},
    };

    public enum NotificationTextKey
    {
        Return1,
        Return2,
        Return3,
        Return4,
        ArmyChestReady,
        ArmyChestUnlock,
        FreeChestReady,
        DailyChestReady,
        EnergyFull
    }

    static NotificationManager()
    {
        Debug.Log("Initializing NotificationManager");
        if (!IsActive)
        {
            return;
        }
        #if !UNITY_IOS
        SceneManager.activeSceneChanged += OnSceneManagerActiveSceneChanged;
        #endif
        UTNotifications.Manager.Instance.OnNotificationClicked += OnNotificationClicked;
        UTNotifications.Manager.Instance.Initialize(true);
        UTNotifications.Manager.Instance.CancelAllNotifications();

		JBMonoHelper.HelperGameObject.ApplicationPause += OnApplicationPause;
    }

    private static void OnSceneManagerActiveSceneChanged(Scene scene1, Scene scene2)
    {
        OnInitialized = null;
    }

    [RuntimeInitializeOnLoadMethod]
    public static void Initialize()
    {
    }

    private static void OnNotificationClicked(ReceivedNotification receivedNotification)
    {
        OpenedViaNotification.SafeInvoke(receivedNotification.id, receivedNotification.text);
    }

    private static bool IsActive
    {
        get
        {
            return Application.platform == RuntimePlatform.Android ||
                Application.platform == RuntimePlatform.IPhonePlayer;
        }
    }

    public static void ScheduleNotifications()
    {
       #if (UNITY_ANDROID || UNITY_IOS)
        ScheduleNotification(new NotificationData(UpdateDate, Application.productName, "☝️ " + "Your packs are ready!!!" + " ☝️", 3));
       #endif
    }

    private static void ScheduleNotification(NotificationData notificationData)
    {
        if (DateTime.Now > notificationData.TriggerWhen)
        {
            Debug.LogWarning("Attempted to register notification at the past!");
            return;
        }

        if (
           Application.platform == RuntimePlatform.Android ||
           Application.platform == RuntimePlatform.IPhonePlayer)
        {
            var optionalFields = new Dictionary<string, string>()
            {
                {"notification_group_summary","Hyper"}
            };

            if (!string.IsNullOrEmpty(notificationData.ImageUrl) && Application.platform == RuntimePlatform.Android)
            {
                optionalFields.Add("image_url", notificationData.ImageUrl);
            }

            UTNotifications.Manager.Instance.ScheduleNotification(notificationData.TriggerWhen,
                notificationData.Title,
                notificationData.Text,
                notificationData.Number,
                optionalFields);
        }
    }

	private static void OnApplicationPause(bool didPause)
	{
		if (!didPause)
		{
			return;
		}

		SetupLocalNotifications();
	}

    private static void SetupLocalNotifications()
    {
       #if UNITY_ANDROID
        if (!IsActive || LocalizationManager.instance == null)
        {
            return;
        }

        // Always clear previous notifications on app pause
        UTNotifications.Manager.Instance.CancelAllNotifications();

        var notifications = new List<NotificationData>
        {
            new NotificationData(TimeSpan.FromDays(1), Application.productName, "☝️ " + LocalizationManager.instance.GetLocalizedValue("Notification1")+ " ☝️", 1),
            new NotificationData(TimeSpan.FromDays(2), Application.productName, "☝️ " + LocalizationManager.instance.GetLocalizedValue("Notification2") + " ☝️", 2),
            new NotificationData(TimeSpan.FromDays(7), Application.productName, "☝️ " + LocalizationManager.instance.GetLocalizedValue("Notification3") + " ☝️", 7),
        };

        if (IsNotifyMe)
        {
            notifications.Add(new NotificationData(UpdateDate, Application.productName, "☝️ " + "Your packs are ready!!!" + " ☝️", 3));
        }

        foreach (var notification in notifications)
        {
            ScheduleNotification(notification);
        }
       #endif
    }
    
    public static NotificationText GetNotificationText(NotificationTextKey key)
    {
        if (_localNotifications != null && _localNotifications.TryGetValue(key.ToString(), out var text))
        {
            return text;
        }

        if (_localNotificationFallback.TryGetValue(key, out var textFallback))
        {
            return textFallback;
        }

        Debug.LogError("Couldn't find notification text for " + key);
        return default;
    }
}

public struct NotificationText
{
    public string Title;
    public string Text;
}
