/*
 * One notification to schedule, with a trigger time, title, text, id number and optional image
 * URL.
 */
using System;

public class NotificationData
{
    public int Number { get; private set; }

    public DateTime TriggerWhen { get; private set; }
    public string Title { get; private set; }
    public string Text { get; private set; }

    public string ImageUrl { get; set; }

    public NotificationData(DateTime triggerWhen, string title, string text, int number)
    {
        TriggerWhen = triggerWhen;
        Title = title;
        Text = text;
        Number = number;
    }

    public NotificationData(TimeSpan triggerWhen, string title, string text, int number)
    {
        // A delay is added to local now, so TimeSpan.FromDays(1) means this time tomorrow.
        TriggerWhen = DateTime.Now.Add(triggerWhen);
        Title = title;
        Text = text;
        Number = number;
    }

    public void MergeNotifications(NotificationData notificationData)
    {
        // Appends the other text on a new line and leaves title and time unchanged.
        Text += "\n" + notificationData.Text;
    }
}
