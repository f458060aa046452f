/*
 * Turns a force from 0 to 1 into device feedback: a haptic impact on iOS, a vibration on Android,
 * and nothing on other platforms.
 */
using ToolShed.Android.OS;
using UnityEngine;

public static class DeviceVibration
{
    // should be between 0-1
    public static void Vibrate(float force)
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            TriggerHaptic(force);
        }
        if (Application.platform == RuntimePlatform.Android)
        {
            TriggerAndroidVibration(force);
        }
    }

    private static void TriggerHaptic(float force)
    {
        var hapticType = iOSHapticFeedback.iOSFeedbackType.ImpactLight;
        // Light below 0.33, medium below 0.66, heavy otherwise. For example, 0.5 gives medium and
        // 0.8 gives heavy.
        if (force < 0.33f)
        {
            hapticType = iOSHapticFeedback.iOSFeedbackType.ImpactLight;
        }
        else if (force < 0.66f)
        {
            hapticType = iOSHapticFeedback.iOSFeedbackType.ImpactMedium;
        }
        else
        {
            hapticType = iOSHapticFeedback.iOSFeedbackType.ImpactHeavy;
        }
        iOSHapticFeedback.Instance.Trigger(hapticType);
    }

    private static void TriggerAndroidVibration(float force)
    {
        // The second argument scales force to 0–255. For example, 0.5 gives 127.5, which
        // RoundToInt rounds to the even value 128.
        Vibrator.Vibrate(1, Mathf.RoundToInt(force * 255));
    }
}
