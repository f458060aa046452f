/*
 * Deactivates its object at start when running on the chosen platform, and always in the Windows
 * editor.
 */
using UnityEngine;

#pragma warning disable 649
public class HideForPlatform : MonoBehaviour
{
    [SerializeField] private RuntimePlatform _platform;

    private void Start()
    {
        if (_platform == Application.platform
            || Application.platform == RuntimePlatform.WindowsEditor)
        {
            gameObject.SetActive(false);
        }
    }
}
