/*
 * Shows one popup at a time over a fade overlay. Each Open method instantiates its prefab,
 * configures it and passes it to OpenPopup. OpenPopup first closes and destroys whatever popup is
 * open, parents the new view under the container, resets its transform, subscribes to its close
 * event and then tells the popup it is open. When the popup raises its close event, ClosePopup
 * unsubscribes, destroys the view and hides the overlay.
 */
using System.Collections;
using Assets.Scripts;
using ColorGarden;
using DefaultNamespace;
using Game.Scripts.Data;
using UnityEngine;
using UnityEngine.UI;

namespace Game.Scripts.Game.Popups
{
    public class PopupManager : MonoSingleton<PopupManager>
    {
        [Header("Popup Prefabs")]
        public SpendEnergyForColorTilePopup SpentEnergeForColorTilePopupPrefub;

        public OutOfCoinsPopup OutOfCoinsPopupPrefub;
        public CheatPopup      CheatPopupPrefub;
        [SerializeField] private OutOfEnergyPopup _outOfEnergyPopupPrefab;
        [SerializeField] private Color FadeColor;
        [SerializeField] private Transform PopupContainer;

        /// <summary>
        /// Image on this object used as the fade overlay; it is enabled only while a popup is open.
        /// </summary>
        private Image _fadeOutImage;
        /// <summary>
        /// The popup currently shown, or null when none is open.
        /// </summary>
        private IPopup _currentPopup;

        private void Start()
        {
            // Needs an Image on the same object; the overlay starts tinted with FadeColor and
            // hidden.
            _fadeOutImage       = this.GetComponent<Image>();
            _fadeOutImage.color = FadeColor;
            _fadeOutImage.enabled = false;
        }

        public void OpenPopup( IPopup popup )
        {   
            ClosePopup();
            _currentPopup = popup;

            _fadeOutImage.enabled = true;
            _currentPopup.GetPopupView.transform.SetParent( PopupContainer );
            // Removed again in ClosePopup, so a destroyed popup keeps no handler on this manager.
            _currentPopup.CloseHandler += OnPopupClosed;

            // view can be prefab we must reset scale.
            ResetPopupScaleAndPosition();
            _currentPopup.OnPopupOpened();
        }

        private void ResetPopupScaleAndPosition()
        {
            // After parenting, the view gets unit scale and is centred in the container.
            _currentPopup.GetPopupView.transform.localScale = Vector3.one;
            _currentPopup.GetPopupView.transform.localPosition = Vector3.zero;
        }

        private void OnPopupClosed( IPopup popup )
        {
            ClosePopup();
        }

        IEnumerator FadeInCoroutine()
        {
            yield return null;
        }
        
        IEnumerator FadeOutCoroutine()
        {
            yield return null;
        }

        public void ClosePopup()
        {
            if( _currentPopup != null )
            {
                _currentPopup.CloseHandler -= OnPopupClosed;
                Destroy( _currentPopup.GetPopupView );
                _currentPopup = null;
            }
            // The overlay is hidden even when nothing was open.
            _fadeOutImage.enabled = false;
        }

        protected override void InternalInit()
        {
        }

        protected override void InternalOnDestroy()
        {
        }

        public SpendEnergyForColorTilePopup OpenSpendEnergyForColorTilePopup( Vector2Int coords )
        {
            // The energy cost comes from the current map's tile data at these coordinates and the
            // preview from the tile image cache; the popup is returned so the caller can handle
            // its submit event.
            var mapData = GameLogic.instance.GameModel.CurrentMapData;
            SpendEnergyForColorTilePopup popup = Instantiate( instance.SpentEnergeForColorTilePopupPrefub );
            popup.SetEnergyCount( GameLogic.instance.GameModel.GetTileMapData(mapData.Name , coords.x, coords.y).EnergyCost );
            popup.SetPreviewTileImage( TileImageProvider.instance.GetTileImage( mapData.Name ,coords ) );
            popup.SetTileCoord( coords );
            
            OpenPopup( popup );

            return popup;
        }

        public OutOfEnergyPopup OpenOutOfEnergyPopup()
        {
            OutOfEnergyPopup popup = Instantiate( _outOfEnergyPopupPrefab );
            OpenPopup( popup );
            return popup;
        }
        
        public CheatPopup OpenCheatPopup( GameResourcesConfig gameResourcesConfig )
        {
            CheatPopup popup = Instantiate( CheatPopupPrefub );
            popup.SetConfig( gameResourcesConfig );
            OpenPopup( popup );

            return popup;
        }
        
        public OutOfCoinsPopup OpenOutOfCoinsPopup()
        {
            OutOfCoinsPopup popup = Instantiate( OutOfCoinsPopupPrefub );
            OpenPopup( popup );

            return popup;
        }
    }
}
