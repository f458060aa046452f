// Stand-in for the IronSource ads SDK: no ads network; a rewarded video is always available, plays for a second of frames
// and is always watched to its end, which raises the rewarded event; showing an ad logs it.
using System;
using UnityEngine;

public class IronSource
{
    private const float RewardedVideoSeconds = 1f;

    private bool _interstitialLoaded;
    private float _rewardedVideoEnd;

    public static IronSource Agent { get; } = new IronSource();

    public bool isRewardedVideoAvailable() => true;

    public void showRewardedVideo()
    {
        Debug.Log("IronSource: rewarded video shown");
        _rewardedVideoEnd = Time.unscaledTime + RewardedVideoSeconds;
        Engine.Ticked -= PlayRewardedVideo;
        Engine.Ticked += PlayRewardedVideo;
    }

    private void PlayRewardedVideo()
    {
        if (Time.unscaledTime < _rewardedVideoEnd)
        {
            return;
        }
        Engine.Ticked -= PlayRewardedVideo;
        IronSourceEvents.RaiseRewardedVideoAdRewarded(new IronSourcePlacement());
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

// The placement a reward was given for; the callers read nothing of it.
public class IronSourcePlacement
{
}

public static class IronSourceEvents
{
    public static event Action<IronSourcePlacement> onRewardedVideoAdRewardedEvent;

    internal static void RaiseRewardedVideoAdRewarded(IronSourcePlacement placement) => onRewardedVideoAdRewardedEvent?.Invoke(placement);
}
