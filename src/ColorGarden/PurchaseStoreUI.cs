/*
 * Builds a store panel that sells coin and pack bundles through Unity IAP and pays out the goods
 * when a purchase completes. Init fills the VIP banner text from the subscription config, then
 * caches each bundle size, picking VIP or regular amounts from the store config, and writes them
 * into the item labels. OnPurchaseCompleted matches the product id and grants the cached amount
 * for that tier, so Init must run before any purchase is handled. Each purchase result notifies
 * the UI manager and hides the panel.
 */
using Game.Scripts.UI.GameTopPanel;
using TMPro;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

namespace ColorGarden
{
    public class PurchaseStoreUI : MonoBehaviour
    {
        private const string VIP_INSTANT_FORMAT = "{0} PACKS INSTANTLY";
        private const string VIP_DESCRIPTION_FORMAT = "{0}% More packs per day | unlock all vip scenery | {1}% More coins per hour | up to {2}% more on each store purchase | remove all ads";
        private const string COINS_AMOUNT_FORMAT = "{0} COINS";
        private const string PACKS_AMOUNT_FORMAT = "{0} PACKS";

        /// <summary>
        /// Each tier has a regular id and a VIP id, and both grant the same cached amount.
        /// </summary>
        private const string SMALL_COINS_ID = "colorgarden.coins.small";
        private const string MEDIUM_COINS_ID = "colorgarden.coins.medium";
        private const string LARGE_COINS_ID = "colorgarden.coins.large";

        private const string SMALL_PACKS_ID = "colorgarden.packs.small";
        private const string MEDIUM_PACKS_ID = "colorgarden.packs.medium";
        private const string LARGE_PACKS_ID = "colorgarden.packs.large";

        private const string VIP_SMALL_COINS_ID = "colorgarden.coins.small.vip";
        private const string VIP_MEDIUM_COINS_ID = "colorgarden.coins.medium.vip";
        private const string VIP_LARGE_COINS_ID = "colorgarden.coins.large.vip";

        private const string VIP_SMALL_PACKS_ID = "colorgarden.packs.small.vip";
        private const string VIP_MEDIUM_PACKS_ID = "colorgarden.packs.medium.vip";
        private const string VIP_LARGE_PACKS_ID = "colorgarden.packs.large.vip";

        [SerializeField] private TextMeshProUGUI _vipPacksInstantLable;
        [SerializeField] private TextMeshProUGUI _vipDescriptionLable;
        [SerializeField] private Button _vipButton;
        [SerializeField] private Button _closeButton;

        [SerializeField] private VipSubscriptionConfig _vipSubscriptionConfig;
        [SerializeField] private PurchaseStoreConfig _purchaseConfig;

        [SerializeField] private PurchaseStoreItem _smallCoinsPackage;
        [SerializeField] private PurchaseStoreItem _mediumCoinsPackage;
        [SerializeField] private PurchaseStoreItem _largeCoinsPackage;

        [SerializeField] private PurchaseStoreItem _smallPacksPackage;
        [SerializeField] private PurchaseStoreItem _mediumPacksPackage;
        [SerializeField] private PurchaseStoreItem _largePacksPackage;

        /// <summary>
        /// These are cached by InitializeProductsAmounts and stay at their default of zero until
        /// Init runs.
        /// </summary>
        private long _smallCoinsAmount;
        private long _mediumCoinsAmount;
        private long _largeCoinsAmount;

        private long _smallPacksAmount;
        private long _mediumPacksAmount;
        private long _largePacksAmount;



        /// <summary>
        /// Awake runs once per instance, so Close is registered once even if the panel is opened
        /// many times.
        /// </summary>
        private void Awake()
        {
            _closeButton.onClick.AddListener(Close);
        }

        /// <summary>
        /// Safe to call again each time the panel opens, because the amounts are recomputed from
        /// the current VIP status.
        /// </summary>
        public void Init()
        {
            if (_vipPacksInstantLable != null)
            {
                _vipPacksInstantLable.text = string.Format(VIP_INSTANT_FORMAT, _vipSubscriptionConfig.EnergyInstantly);
            }

            if( _vipDescriptionLable != null)
            {
                // With multipliers of 2, 1.25 and 1.5, the three numbers are 100 / 2 = 50,
                // Round(125) - 100 = 25 and Floor(50) = "50".
                _vipDescriptionLable.text = string.Format(VIP_DESCRIPTION_FORMAT,
                    100 /_vipSubscriptionConfig.VipEnergyPerDurationMultiplier,
                    Mathf.Round(_vipSubscriptionConfig.BoostCoinsPerMinMultiplier * 100f) - 100f,
                    Mathf.FloorToInt((_vipSubscriptionConfig.StoreRewardMultiplier - 1f) * 100).ToString());
            }

            InitializeProductsAmounts();

            // "N0" adds group separators with no decimals in the current culture, so 12500 shows
            // as "12,500" in English.
            _smallCoinsPackage.SetAmount(string.Format(COINS_AMOUNT_FORMAT, _smallCoinsAmount.ToString("N0")));
            _mediumCoinsPackage.SetAmount(string.Format(COINS_AMOUNT_FORMAT, _mediumCoinsAmount.ToString("N0")));
            _largeCoinsPackage.SetAmount(string.Format(COINS_AMOUNT_FORMAT, _largeCoinsAmount.ToString("N0")));

            _smallPacksPackage.SetAmount(string.Format(PACKS_AMOUNT_FORMAT, _smallPacksAmount.ToString("N0")));
            _mediumPacksPackage.SetAmount(string.Format(PACKS_AMOUNT_FORMAT, _mediumPacksAmount.ToString("N0")));
            _largePacksPackage.SetAmount(string.Format(PACKS_AMOUNT_FORMAT, _largePacksAmount.ToString("N0")));
        }

        /// <summary>
        /// On iPhone, this fires the close button's listeners, which include Close, and then opens
        /// the VIP popup with the source "PurchaseShop". On any other platform, it forwards the
        /// press to the VIP button's own listeners.
        /// </summary>
        public void OnVIPButtonPressed()
        {
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                _closeButton.onClick.Invoke();
                GameUIManager.instance.OpenVIPPopup("PurchaseShop", false);
                return;
            }
            else if (_vipButton != null)
            {
                _vipButton.onClick.Invoke();
            }
        }

        /// <summary>
        /// GameManager's VIP flag is read here, so a status change is reflected only after the next
        /// Init.
        /// </summary>
        private void InitializeProductsAmounts()
        {
            _smallCoinsAmount = GameManager.instance.IsVIPSubscribed ? _purchaseConfig.VipSmallCoinsAmount : _purchaseConfig.SmallCoinsAmount;
            _mediumCoinsAmount = GameManager.instance.IsVIPSubscribed ? _purchaseConfig.VipMediumCoinsAmount : _purchaseConfig.MediumCoinsAmount;
            _largeCoinsAmount = GameManager.instance.IsVIPSubscribed ? _purchaseConfig.VipLargeCoinsAmount : _purchaseConfig.LargeCoinsAmount;

            _smallPacksAmount = GameManager.instance.IsVIPSubscribed ? _purchaseConfig.VipSmallPacksAmount : _purchaseConfig.SmallPacksAmount;
            _mediumPacksAmount = GameManager.instance.IsVIPSubscribed ? _purchaseConfig.VipMediumPacksAmount : _purchaseConfig.MediumPacksAmount;
            _largePacksAmount = GameManager.instance.IsVIPSubscribed ? _purchaseConfig.VipLargePacksAmount : _purchaseConfig.LargePacksAmount;
        }

        /// <summary>
        /// Hides the panel before granting, so the grant runs while the GameObject is inactive. The
        /// amount comes from the fields cached by the last Init, not from whether the id carries
        /// the VIP suffix.
        /// </summary>
        public void OnPurchaseCompleted(Product product)
        {
            GameUIManager.instance.NotifyPurchase(true);
            Close();

            switch (product.definition.id)
            {
                case VIP_SMALL_COINS_ID:
                case SMALL_COINS_ID:
                    AddCoins(_smallCoinsAmount);
                    break;

                case VIP_MEDIUM_COINS_ID:
                case MEDIUM_COINS_ID:
                    AddCoins(_mediumCoinsAmount);
                    break;

                case VIP_LARGE_COINS_ID:
                case LARGE_COINS_ID:
                    AddCoins(_largeCoinsAmount);
                    break;

                case VIP_SMALL_PACKS_ID:
                case SMALL_PACKS_ID:
                    AddEnergy((int)_smallPacksAmount);
                    break;

                case VIP_MEDIUM_PACKS_ID:
                case MEDIUM_PACKS_ID:
                    AddEnergy((int)_mediumPacksAmount);
                    break;

                case VIP_LARGE_PACKS_ID:
                case LARGE_PACKS_ID:
                    AddEnergy((int)_largePacksAmount);
                    break;

                // An unknown id only logs an error and grants nothing, although the purchase was
                // still reported as a success above.
                default:
                    Debug.LogError("Did not find product with id " + product.definition.id);
                    break;
            }
        }

        /// <summary>
        /// Adds the amount to the Amount of the object that GetPaidCoins returns, then passes the
        /// new total to the resources controller.
        /// </summary>
        private void AddCoins(long amount)
        {
            var coins = GameManager.instance.GetPaidCoins();
            coins.Amount += amount;
            GameResourcesController.instance.UpdateCoinsAmount(coins.Amount);
        }

        /// <summary>
        /// Unlike AddCoins, this leaves the energy object unchanged and hands the summed total to
        /// the resources controller. For example, with 3 energy and a grant of 10, it passes 13.
        /// </summary>
        private void AddEnergy(int amount)
        {
            var quantity = GameManager.instance.GetBlockEnergy().Amount + amount;
            GameResourcesController.instance.UpdateEnergyAmount(quantity);
        }

        /// <summary>
        /// Mirrors the success path by notifying with false and hiding the panel, but grants
        /// nothing.
        /// </summary>
        public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
        {
            GameUIManager.instance.NotifyPurchase(false);
            Debug.LogError("Failed purchase for reason : " + reason.ToString());
            Close();
        }

        /// <summary>
        /// Only toggles visibility, so the labels keep whatever the last Init wrote.
        /// </summary>
        public void Open()
        {
            gameObject.SetActive(true);
        }

        public void Close()
        {
            gameObject.SetActive(false);
        }
    }
}
