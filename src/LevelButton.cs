using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One tile button in the level grid; clicks report the tile coordinates through LevelSelected
/// unless the VIP lock is showing.
/// </summary>
public class LevelButton : MonoBehaviour
{
    [SerializeField] private GameObject _tutorialFade;
    [SerializeField] private Button _button = null;
    [SerializeField] private Image _thumbnail = null;

    [SerializeField] private Image _subTilePrefab = null;

    /// <summary>
    /// Game object for those levels which are locked by VIP subscription.
    /// </summary>
    [SerializeField] private GameObject _lock;

    /// <summary>
    /// Component showing the amount of stars for this level.
    /// </summary>
    [SerializeField] private StarComponent _starComponent;

    /// <summary>
    /// Shows the state of the level to acquire, either Locked by price or Unlocked. 
    /// </summary>
    [SerializeField] private Image _acquiredIcon;

    /// <summary>
    /// Icon to show when the level is Unlocked.
    /// </summary>
    [SerializeField] private Sprite _acquiredSprite;

    /// <summary>
    /// Icon to show when the level is Locked by price.
    /// </summary>
    [SerializeField] private Sprite _purchaseRequiredSprite;

    /// <summary>
    /// Text showing the price of the level.
    /// </summary>
    [SerializeField] private TextMeshProUGUI _priceLabel = null;

    /// <summary>
    /// coordinates of tiles in LevelData
    /// </summary>
    private Vector2Int _tileCoords;

    private bool _IsPremiumLocked;

    public event Action<Vector2Int> LevelSelected;

    private void Awake ()
    {
        _tutorialFade.SetActive(false);
    }

    private void Start ()
    {
        _button.onClick.AddListener(OnClick);        
    }

    private void OnClick ()
    {
        if (_lock.activeSelf)
        {
            GameUIManager.instance.OpenVIPPopup("Pressed premium level", true);
            return;
        }
        
        LevelSelected.SafeInvoke(_tileCoords);
    }

    public void SetTutorialFade()
    {
        _tutorialFade.SetActive( true);
    }

    public void Create (Sprite thumbnail, Vector2Int tileCoords, bool showVIPLock, bool isAcquired,
        int energyPrice)
    {
        _tileCoords = tileCoords;
        _thumbnail.sprite = thumbnail;
        _thumbnail.enabled = true;
        
        _lock.SetActive(showVIPLock);
        _IsPremiumLocked = showVIPLock;

        _acquiredIcon.sprite = isAcquired
            ? _acquiredSprite
            : _purchaseRequiredSprite;

        _priceLabel.text = "x" + energyPrice;
        _priceLabel.gameObject.SetActive(!isAcquired);
    }
    public void SetStarProgression(int amount)
    {
        _starComponent.SetActiveStars(amount, false);
    }

    private void OnDestroy ()
    {
        // Drops all subscribers so a destroyed button does not keep listeners alive.
        LevelSelected = null;
    }
}
