// Stand-in for the UTNotifications plugin: no system notifications; scheduled ones are kept in a list and logged.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UTNotifications
{
    public class ReceivedNotification
    {
        public readonly string text;
        public readonly int id;

        public ReceivedNotification(string text, int id)
        {
            this.text = text;
            this.id = id;
        }
    }

    public class ScheduledNotification
    {
        public DateTime TriggerDateTime;
        public string Title;
        public string Text;
        public int Id;
        public IDictionary<string, string> UserData;
    }

    public class Manager
    {
        public delegate void OnNotificationClickHandler(ReceivedNotification notification);

        public static Manager Instance { get; } = new Manager();

        public readonly List<ScheduledNotification> Scheduled = new List<ScheduledNotification>();

        /// <summary>
        /// Nothing here raises this; the plugin raises it when the user taps a notification.
        /// </summary>
        public event OnNotificationClickHandler OnNotificationClicked;

        private Manager()
        {
            Engine.Resetting += Scheduled.Clear;
        }

        public bool Initialize(bool willHandleReceivedNotifications)
        {
            return true;
        }

        public void ScheduleNotification(DateTime triggerDateTime, string title, string text, int id, IDictionary<string, string> userData)
        {
            Scheduled.Add(new ScheduledNotification { TriggerDateTime = triggerDateTime, Title = title, Text = text, Id = id, UserData = userData });
            Debug.Log("Notification " + id + " scheduled for " + triggerDateTime + ": " + title + " / " + text);
        }

        public void CancelAllNotifications()
        {
            Scheduled.Clear();
        }
    }
}
