/*
 * Exposes clicks on three lobby buttons as static callbacks, so listeners need no reference to
 * this component. After each click, the collection button is locked for two seconds to block
 * repeat triggers.
 */
using UnityEngine;
using System;
using System.Collections;
using UnityEngine.UI;

public class LobbyButtons : MonoBehaviour
{
    [SerializeField] Button _collectionButton;
    [SerializeField] Button _settingsButton;
    [SerializeField] Button _storeButton;
    public static Action GalleryClicked;
    public static Action StoreClicked;
    /// <summary>
    /// Unlike the two plain fields above, this is an event, so outside code can only subscribe or
    /// unsubscribe, not invoke or overwrite it.
    /// </summary>
    public static event Action SettingsClicked;


    private void Start()
    {
        _collectionButton.onClick.AddListener(OnCollection);
        _settingsButton.onClick.AddListener(OnSettingsClicked);
        _storeButton.onClick.AddListener(OnStoreClicked);
    }

    void OnSettingsClicked()
    {
        SettingsClicked?.Invoke();
    }

    void OnCollection()
    {
        AnimationUtils.SafeInvoke(GalleryClicked);
        // If this object is deactivated before the coroutine finishes, the button stays disabled.
        _collectionButton.interactable = false;
        StartCoroutine(ReEnableCollection());
    }

    void OnStoreClicked()
    {
        StoreClicked?.Invoke();
    }

    IEnumerator ReEnableCollection()
    {
        // A realtime wait lets the lock expire even when Time.timeScale is zero.
        yield return new WaitForSecondsRealtime(2f);
        _collectionButton.interactable = true;
    }

}
