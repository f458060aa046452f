/*
 * Singleton that sends store requests from lobby and top-panel buttons to one of two store panels,
 * choosing the VIP store when GameManager reports a subscription. It subscribes to
 * LobbyButtons.StoreClicked in InternalInit and to GameUIManager's scene changes in Start, and
 * removes both handlers on destroy.
 */
using UnityEngine;

namespace ColorGarden
{
    public class MainUI : MonoSingleton<MainUI>
    {
        public TutorialScreenBlocker TutorialBlocker;
        [SerializeField] private PurchaseStoreUI _purchaseStore = null;
        [SerializeField] private PurchaseStoreUI _purchaseVIPStore = null;
        
        /// <summary>
        /// The store is chosen on each access, so a subscription change takes effect the next time
        /// the store opens.
        /// </summary>
        public PurchaseStoreUI PurchaseStore => GameManager.instance.IsVIPSubscribed ? _purchaseVIPStore : _purchaseStore;

        protected override void InternalInit()
        {
            LobbyButtons.StoreClicked += OpenStore;
        }

        private void Start()
        {
            GameUIManager.instance.GameSceneChanged += OnGameSceneChanged;
        }

        protected override void InternalOnDestroy()
        {
            LobbyButtons.StoreClicked -= OpenStore;
            // Unsubscribing is skipped when GameUIManager.instance is null, which can happen if
            // that object was torn down first.
            if (GameUIManager.instance != null)
            {
                GameUIManager.instance.GameSceneChanged -= OnGameSceneChanged;
            }
        }

        private void OnGameSceneChanged(ScreenStates unused)
        {
            if (this == null)
            {
                return;
            }
        }
        
        
        /// <summary>
        /// Opens market
        /// </summary>
        public void OpenStore()
        {
            PurchaseStore.Open();
        }
    }
}
