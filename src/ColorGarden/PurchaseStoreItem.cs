/*
 * Holds a store item's amount and price labels; callers set only the amount text, through
 * SetAmount.
 */
using TMPro;
using UnityEngine;

namespace ColorGarden
{
    public class PurchaseStoreItem : MonoBehaviour
    {
        [SerializeField] private TextMeshProUGUI _amountLabel = null;
        [SerializeField] private TextMeshProUGUI _priceLabel = null;

        public void SetAmount(string amountText)
        {
            _amountLabel.text = amountText;
        }
    }
}
