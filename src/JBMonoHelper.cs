using System;
using UnityEngine;

/// <summary>
/// A hidden object that survives scene loads, created on first use: static code runs its
/// coroutines here and hears application pauses through ApplicationPause.
/// </summary>
public class JBMonoHelper : MonoBehaviour
{
    private static JBMonoHelper _helperGameObject;

    public event Action<bool> ApplicationPause;

    public static JBMonoHelper HelperGameObject
    {
        get
        {
            if (_helperGameObject == null)
            {
                var helperObject = new GameObject("JBMonoHelper");
                helperObject.hideFlags = HideFlags.HideInHierarchy;
                DontDestroyOnLoad(helperObject);
                _helperGameObject = helperObject.AddComponent<JBMonoHelper>();
            }

            return _helperGameObject;
        }
    }

    private void OnApplicationPause(bool pause)
    {
        ApplicationPause?.Invoke(pause);
    }
}
