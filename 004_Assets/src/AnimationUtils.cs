using System;

public static class AnimationUtils
{
    /// <summary>
    /// Invokes the action unless it has no subscribers.
    /// </summary>
    public static void SafeInvoke(Action action)
    {
        action?.Invoke();
    }

    public static void SafeInvoke<T>(Action<T> action, T parameter)
    {
        action?.Invoke(parameter);
    }
}
