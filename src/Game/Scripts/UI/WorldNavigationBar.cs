/*
 * Reports left and right presses of a world switcher together with the current IsGallery flag, and
 * exposes the title text and the bar's visibility as properties.
 */
using System;
using Game.ElroTec.Scripts.Common;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Game.Scripts.UI
{
    /// <summary>
    /// The world title between left and right buttons; a button press reports its side and
    /// whether the gallery is showing.
    /// </summary>
    public class WorldNavigationBar : MonoBehaviour
    {
        [SerializeField] private Button _leftButton;
        [SerializeField] private Button _rightButton;
        [SerializeField] private TextMeshProUGUI _worldTitle;

        public event Action<bool, NavigationButtonSign> NavigationButtonClicked;

        /// <summary>
        /// The lambdas read this when a button is pressed, not when they are added, so changing it
        /// affects every later click.
        /// </summary>
        public bool IsGallery { get; set; }

        public bool IsVisibleNavBar
        {
            get => gameObject.activeSelf;
            // Deactivating the bar's object also stops its buttons from receiving clicks.
            set => gameObject.SetActive(value);
        }

        public string WorldTitle
        {
            get => _worldTitle.text;
            set => _worldTitle.text = value;
        }

        private void Awake()
        {
            _leftButton.onClick.AddListener(() => NavigationButtonClicked?.Invoke(IsGallery, NavigationButtonSign.Left));
            _rightButton.onClick.AddListener(() => NavigationButtonClicked?.Invoke(IsGallery, NavigationButtonSign.Right));
        }
    }
}
