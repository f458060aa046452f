/*
 * Raises OnPreUpdate on every Update of this component and drops all subscribers when destroyed.
 */
using System;
using Assets.Scripts.Utils;
using UnityEngine;

public class PreUpdateManager : MonoBehaviour
{
    public event Action OnPreUpdate;

    private void Update()
    {
        OnPreUpdate.SafeInvoke(false);
    }

    void OnDestroy()
    {
        OnPreUpdate = null;
    }
}
