// The analytics service is not rebuilt: its events are only logged.
using UnityEngine;

public static class AnalyticsManager
{
    public static void SendPopupOpenedEvent(string triggeredBy, bool isPushed)
    {
        Debug.Log(string.Format("[Analytics] Popup opened, triggered by '{0}', pushed: {1}", triggeredBy, isPushed));
    }

    public static void SendPopupClosedEvent()
    {
        Debug.Log("[Analytics] Popup closed");
    }
}
