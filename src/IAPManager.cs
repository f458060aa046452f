using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// Asks the store whether the VIP subscription is active and reports the answer through
/// IsSubscribed.
/// </summary>
public class IAPManager : MonoBehaviour
{
    public static event Action<bool> IsSubscribed;

    [SerializeField] private string _vipSubscriptionId = "vip_subscription";

    public void InitIAP()
    {
        StartCoroutine(ReportSubscription());
    }

    // The store answers once it has initialised, a frame later, when every Start has subscribed.
    private IEnumerator ReportSubscription()
    {
        yield return null;
        IsSubscribed?.Invoke(StoreStandIn.IsSubscribed(_vipSubscriptionId));
    }
}
