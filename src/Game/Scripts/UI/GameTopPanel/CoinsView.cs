/*
 * Top-panel coin widget that shows the balance and the income rate, plays a hit-scale pulse on
 * every update and opens the store from its add button. Both properties are write-only, and
 * GameResourcesController pushes values into them.
 */
using Assets.Game.Scripts.UI;
using ColorGarden;
using Game.Scripts.Utilities;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Game.Scripts.UI.GameTopPanel
{
    public class CoinsView : MonoBehaviour
    {
        [SerializeField] private Button _addMoreButton = null;
        [SerializeField] private TextMeshProUGUI _coinAmountLabel = null;
        [SerializeField] private TextMeshProUGUI _infoCoinPerMin = null;
        [SerializeField] private HitScaler _coinScaler = null;
        [SerializeField] private HitScaler _coinPerMinScaler = null;

        private const string CoinsPerMinFormat = "{0} / HOUR";

        public double CoinAmount
        {
            set
            {
                // The pulse plays on every assignment, even when the value has not changed.
                _coinScaler.Hit(1f);
                _coinAmountLabel.text = value.ToShortenedString();
            }
        }

        public double CoinPerMin
        {
            set
            {
                _coinPerMinScaler.Hit(1f);
                // Rates below 1 are shown as hundredths with a C suffix.
                if (value < 1)
                {
                    // For example, 0.25 becomes "25C / HOUR".
                    _infoCoinPerMin.text = string.Format(CoinsPerMinFormat, ((value * 100) + "C"));
                }
                else
                {
                    // A value of exactly 1 takes this branch, and 3 shows as "3 / HOUR".
                    _infoCoinPerMin.text = string.Format(CoinsPerMinFormat, value);
                }
            }
        }
        
        private void Awake()
        {
            _addMoreButton.onClick.AddListener(HandleOnAddMoreClicked);
        }

        private void HandleOnAddMoreClicked()
        {
            MainUI.instance.OpenStore();
        }
    }
}
