/*
 * A base for components reached through a static instance: the latest Awake takes over instance,
 * and OnDestroy clears it only if it still points here.
 */
using UnityEngine;

public abstract class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
{
    public static T instance;

    protected virtual void Awake()
    {
        instance = (T)this;
        InternalInit();
    }

    protected virtual void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
        InternalOnDestroy();
    }

    protected abstract void InternalInit();

    protected abstract void InternalOnDestroy();
}
