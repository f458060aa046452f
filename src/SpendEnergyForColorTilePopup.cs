/*
 * A popup asking whether to spend energy on painting a tile, showing the cost and a preview of the
 * tile. Its buttons are wired when the manager opens it: the close button raises CloseHandler,
 * which the manager uses to destroy it, and the paint button raises SubmitHandler for whoever
 * holds the returned popup.
 */
using System;
using DefaultNamespace;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class SpendEnergyForColorTilePopup : MonoBehaviour, IPopup
{
    [SerializeField] private Button _closeButton;
    [SerializeField] private Button _paintButton;
    [SerializeField] private TextMeshProUGUI _energyCount;
    [SerializeField] private Image _tilePreviewImage;
    public Vector2Int TileCoord;

    public event Action<IPopup> CloseHandler;
    public event Action<IPopup> SubmitHandler;

    public void SetEnergyCount( int count )
    {
        // A cost of 5 shows as "x5".
        _energyCount.text = "x" + count;
    }

    public void SetPreviewTileImage( Sprite sprite )
    {
        _tilePreviewImage.sprite = sprite;
        // Resizes the image to the sprite's own pixel size.
        _tilePreviewImage.SetNativeSize();
    }

    public void SetTileCoord( Vector2Int coord )
    {
        // Stored so submit handlers can read which tile the popup is for.
        TileCoord = coord;
    }
    
    public GameObject GetPopupView => gameObject;

    private void onCloseButtonClick()
    {
        CloseHandler.Invoke(this);
    }

    private void onPaintButtonClick()
    {
        SubmitHandler.Invoke(this);
    }

    public void OnPopupOpened()
    {
        _closeButton.onClick.AddListener( onCloseButtonClick );
        _paintButton.onClick.AddListener( onPaintButtonClick );
    }
}
