using TMPro;
using UnityEngine;

namespace Game.Scripts.UI.GameTopPanel
{
    /// <summary>
    /// The lock over a world that needs more stars than the player has.
    /// </summary>
    public class LockMapView : MonoBehaviour
    {
        [SerializeField] private TextMeshProUGUI _starsAmountText;

        public bool IsActive
        {
            get => gameObject.activeSelf;
            set => gameObject.SetActive(value);
        }

        public void SetStarsAmount(int availableStars, int requiredStars)
        {
            _starsAmountText.text = availableStars + "/" + requiredStars;
        }
    }
}
