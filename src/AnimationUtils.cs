/*
 * Static wrappers that hand an action, with or without one argument, to SafeInvoke.
 */
using System;

public static class AnimationUtils
{
    public static void SafeInvoke(Action action)
    {
        action.SafeInvoke();
    }

    public static void SafeInvoke<T>(Action<T> action, T parameter)
    {
        action.SafeInvoke(parameter);
    }
}
