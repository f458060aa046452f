/*
 * Top-panel energy widget that shows the energy count and a countdown text and sends its add-more
 * button to the store. GameResourcesController writes the amount, the "Full" label through
 * TimeValue, and each tick's remaining time through UpdateNextEnergyTimer.
 */
using System;
using ColorGarden;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Game.Scripts.UI.GameTopPanel
{
    public class BlockBoxView : MonoBehaviour
    {
        [SerializeField] private Button _addMoreButton = null;
        [SerializeField] private TextMeshProUGUI _timer = null;
        [SerializeField] private TextMeshProUGUI _blockEnergyAmountTxt = null;

        private int _blockEnergyAmount;

        public event Action BlockEnergyTimerStopped;
        
        public string TimeValue
        {
            get => _timer.text;
            set => _timer.text = value;
        }
        
        /// <summary>
        /// The setter keeps the stored number and the label in step, and the getter returns the
        /// last value set here, not the saved game value.
        /// </summary>
        public int BlockEnergyAmount
        {
            get => _blockEnergyAmount;
            set
            {
                _blockEnergyAmount = value;
                _blockEnergyAmountTxt.text = value.ToString();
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
        
        public void UpdateNextEnergyTimer(TimeSpan timeSpan)
        {
            // Each tick replaces any "Full" text with the formatted remaining time.
            _timer.text = TimeSpanUtil.GetFormattedTime(timeSpan);
        }
    }
}
