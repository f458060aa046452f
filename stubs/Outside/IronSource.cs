// Stand-in for the IronSource ads SDK: no ads network; a rewarded video is always available and showing an ad logs it.
using UnityEngine;

public class IronSource
{
    private bool _interstitialLoaded;

    public static IronSource Agent { get; } = new IronSource();

    public bool isRewardedVideoAvailable() => true;

    // The callers grant the reward themselves right after this call.
    public void showRewardedVideo()
    {
        Debug.Log("IronSource: rewarded video shown");
    }

    public void loadInterstitial()
    {
        _interstitialLoaded = true;
    }

    public bool isInterstitialReady() => _interstitialLoaded;

    public void showInterstitial()
    {
        _interstitialLoaded = false;
        Debug.Log("IronSource: interstitial shown");
    }
}
