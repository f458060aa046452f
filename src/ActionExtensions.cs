/*
 * Invokes delegates of zero to four parameters and does nothing when the delegate is null. Each
 * typed overload packs its arguments into an object array for one shared routine, which either
 * calls the whole delegate at once or calls each subscriber separately, so a failing handler is
 * logged and the rest still run.
 */
using System;
using UnityEngine;

public static class ActionExtensions
{
    public static void SafeInvoke(this Action action, bool useTryCatch = true)
    {
        SafeInvokeLogic(action, useTryCatch);
    }

    public static void SafeInvoke<T>(this Action<T> action, T parameter, bool useTryCatch = true)
    {
        SafeInvokeLogic(action, useTryCatch, parameter);
    }

    public static void SafeInvoke<T, J>(this Action<T, J> action, T parameter1, J parameter2, bool useTryCatch = true)
    {
        SafeInvokeLogic(action, useTryCatch, parameter1, parameter2);
    }

    public static void SafeInvoke<T, J, K>(this Action<T, J, K> action, T parameter1, J parameter2, K parameter3, bool useTryCatch = true)
    {
        SafeInvokeLogic(action, useTryCatch, parameter1, parameter2, parameter3);
    }

    public static void SafeInvoke<T, J, K, Q>(this Action<T, J, K, Q> action, T parameter1, J parameter2, K parameter3, Q parameter4, bool useTryCatch = true)
    {
        SafeInvokeLogic(action, useTryCatch, parameter1, parameter2, parameter3, parameter4);
    }

    /// <summary>
    /// Arguments reach DynamicInvoke by reflection, so value-type parameters are boxed on every
    /// call.
    /// </summary>
    private static void SafeInvokeLogic(Delegate action, bool useTryCatch, params object[] actionParameters)
    {
        if(action == null)
        {
            return;
        }

        if(!useTryCatch)
        {
            // Without the guard, an exception from any subscriber propagates and the subscribers
            // after it are not called.
            action.DynamicInvoke(actionParameters);
        }
        else
        {
            // Walking the invocation list gives each subscriber of a multicast delegate its own
            // try block.
            foreach(var del in action.GetInvocationList())
            {
                try
                {
                    del.DynamicInvoke(actionParameters);
                }
                catch(Exception ex)
                {
                    // For a static handler the target is null, which String.Format renders as
                    // empty text.
                    Debug.LogError(String.Format("SafeInvokeLogic encountered an exception at '{0}.{1}:\n\n{2}", del.Target, del.Method, ex));
                }
            }
        }
    }
}
