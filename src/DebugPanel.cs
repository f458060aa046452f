/*
 * Debug overlay wired up in Start. A toggle button shows or hides the inner panel, and other
 * buttons add 1000 paid coins, add 10 energy up to the resource controller's maximum, or flip
 * whether the ad manager delivers ads. Public methods, bound in the inspector, clear saved
 * preferences, grant VIP, add 10 stars or open the economy cheat popup.
 */
using Assets.Core.HyperEngine.Scripts.Meta;
using Assets.Scripts.UI;
using Game.Scripts.UI.GameTopPanel;
using UnityEngine;
using UnityEngine.UI;

#pragma warning disable 649
public class DebugPanel : MonoBehaviour
{
    [SerializeField] private GameObject _panel;
    [SerializeField] private Button _toggleButton;
    [SerializeField] private Button _adsButton;
    [SerializeField] private TextAdapter _adsBtnText;
    [SerializeField] private Button _addCoins;
    [SerializeField] private Button _addEnergy;

    private bool isOpened;

    private void Start()
    {
        _toggleButton.onClick.AddListener(OnTogglePanel);
        _addCoins.onClick.AddListener(OnAddCoinsClicked);
        _addEnergy.onClick.AddListener(OnAddEnergyClicked);

        // A missing configuration instance keeps the panel, so it stays usable in scenes that have
        // none.
        if (GameConfiguration.instance != null &&
            !GameConfiguration.DebugMode)
        {
            Destroy(gameObject);
        }

        if (IronSourceManager.instance == null)
        {
            // Without an ad manager the ads button is removed rather than left without a listener.
            Destroy(_adsButton.gameObject);
        }
        else
        {
            _adsButton.onClick.AddListener(OnToggleAds);
            _adsBtnText.text = IronSourceManager.instance.Deliver ? "Ads On" : "Ads Off";
        }
    }

    private void OnAddEnergyClicked()
    {
        BlockEnergy blockEnergy = GameManager.instance.GetBlockEnergy();
        int energyAmount = blockEnergy.Amount + 10;
        // Example: 95 energy with a maximum of 100 gives 105, which is clamped to 100. The lower
        // bound 0 matters only for negative amounts.
        int clampedNewAmount = Mathf.Clamp(energyAmount, 0,
            GameResourcesController.instance.MaxEnergyAmount);
        GameResourcesController.instance.UpdateEnergyAmount(clampedNewAmount);
    }

    private void OnAddCoinsClicked()
    {
        PaidCoins paidCoins = GameManager.instance.GetPaidCoins();

        paidCoins.Amount += 1000;

        GameResourcesController.instance.UpdateCoinsAmount(paidCoins.Amount);
    }

    public void DeletePlayerProgression()
    {
        PlayerPrefs.DeleteAll();
        PlayerProgression.SavePlayerProgress();
    }

    private void OnToggleAds()
    {
        bool newStatus = !IronSourceManager.instance.Deliver;
        IronSourceManager.instance.Deliver = newStatus;
        // The label is written from the new value, so it matches what was just set.
        _adsBtnText.text = newStatus ? "Ads On" : "Ads Off";
    }

    public void VIPPressed()
    {
        GameManager.instance.SetSubscription(true);
    }

    public void OnAddStarsPressed()
    {
        GameManager.instance.AddStars(10);
    }

    public void OpenEconomicCheatPopup()
    {
        GameResourcesController.instance.OpenCheatPanel();
        gameObject.SetActive(false);
    }

    private void OnTogglePanel()
    {
        isOpened = !isOpened;
        _panel.SetActive(isOpened);
    }

    private void Update()
    {
    }
}
