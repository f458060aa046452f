/*
 * Keeps one interstitial loaded through the IronSource agent and shows it on request when delivery
 * is on and an ad is ready, then loads the next one.
 */
using UnityEngine;

/// <summary>
/// Shows interstitial ads through the IronSource agent while ad delivery is on.
/// </summary>
public class IronSourceManager : MonoBehaviour
{
    public static IronSourceManager instance;

    [SerializeField] private bool _deliver = true;

    public bool Deliver
    {
        get => _deliver;
        set => _deliver = value;
    }

    private void Awake()
    {
        instance = this;
        IronSource.Agent.loadInterstitial();
    }

    private void OnDestroy()
    {
        // Only the registered instance clears the static reference, so a newer instance set in its
        // own Awake is kept.
        if (instance == this)
        {
            instance = null;
        }
    }

    public void ShowInterstitial()
    {
        if (!_deliver || !IronSource.Agent.isInterstitialReady())
        {
            return;
        }

        IronSource.Agent.showInterstitial();
        IronSource.Agent.loadInterstitial();
    }
}
