/*
 * Raises OnPostUpdate on every Update of this component and drops all subscribers when destroyed.
 */
using System;
using Assets.Scripts.Utils;
using UnityEngine;

public class PostUpdateManager : MonoBehaviour
{
    public event Action OnPostUpdate;

    private void Update()
    {
        OnPostUpdate.SafeInvoke(false);
    }

    void OnDestroy()
    {
        OnPostUpdate = null;
    }
}
