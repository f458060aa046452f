/*
 * Shows the star count as plain text; GameResourcesController.SetStars calls it before it
 * recomputes the coin rate.
 */
using TMPro;
using UnityEngine;

namespace Game.Scripts.UI.GameTopPanel
{
    public class StarsView : MonoBehaviour
    {
        [SerializeField] private TextMeshProUGUI _starsText = null;

        public void SetStars(int amount)
        {
            _starsText.text = amount.ToString();
        }
    }
}
