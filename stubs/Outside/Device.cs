// Stand-in for the device plugins (ToolShed, iOSHapticFeedback) and Unity's Java bridge: no device here; the vibrator logs, haptics and the Java VM throw.
using System;
using UnityEngine;

namespace ToolShed.Android.OS
{
    public static class Vibrator
    {
        public static void Vibrate(long milliseconds, int amplitude)
        {
            Debug.Log("Vibrate " + milliseconds + " ms, amplitude " + amplitude);
        }
    }
}

namespace ToolShed.Android.Content
{
    // Only here so the callers' using resolves.
    public static class Context { }
}

namespace ToolShed.Unity
{
    // Only here so the callers' using resolves.
    public static class UnityPlayer { }
}

public class iOSHapticFeedback
{
    public enum iOSFeedbackType { SelectionChange, ImpactLight, ImpactMedium, ImpactHeavy, Success, Warning, Failure, None }

    public static iOSHapticFeedback Instance { get; } = new iOSHapticFeedback();

    public void Trigger(iOSFeedbackType feedbackType)
    {
        throw new NotSupportedException("No iOS haptics in this build.");
    }
}

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        public AndroidJavaObject(string className, params object[] args)
        {
            throw new NotSupportedException("No Java VM in this build: " + className);
        }

        public T Call<T>(string methodName, params object[] args) => throw new NotSupportedException();
        public T CallStatic<T>(string methodName, params object[] args) => throw new NotSupportedException();
        public T GetStatic<T>(string fieldName) => throw new NotSupportedException();
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
