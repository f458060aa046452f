/*
 * Settings popup with close, rate-us and sound-toggle buttons. The sound state is an int stored in
 * PlayerPrefs under "SoundSettings", read in Start and reapplied on each toggle; it sets the
 * global AudioListener volume and picks the button sprite by index. Showing and hiding go through
 * IsActive, which toggles the GameObject and plays the body's appearance.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Game.Scripts.UI
{
    public class SettingsPopup : MonoBehaviour
    {
        [Header("Buttons")]
        [SerializeField] private Button _exitButton;
        [SerializeField] private UIAppearance _body;
        [SerializeField] private Button _rateUsButton;
        [SerializeField] private Button _soundButton;
        [SerializeField] private string _facebookPageURL;
        [SerializeField] private Image _soundButtonImage;
        [SerializeField] private List<Sprite> _soundBtnStates;

        /// <summary>
        /// 1 - sound on, 0 - off
        /// </summary>
        private int _sound = 1;

        public bool IsActive
        {
            get { return gameObject.activeInHierarchy; }
            set
            {
                gameObject.SetActive(value);
                // Hiding deactivates the GameObject before the body's hide call.
                _body.Show(value, true);
            }
        }

        private void Awake()
        {
            _exitButton.onClick.AddListener(OnExitClicked);
            _rateUsButton.onClick.AddListener(OnRateUsClicked);
            _soundButton.onClick.AddListener(OnSoundClicked);
        }

        private void Start()
        {
            // Defaults to 1, sound on, when nothing is saved.
            _sound = PlayerPrefs.GetInt("SoundSettings", 1);
            ApplySoundChange();
        }

        private void OnSoundClicked()
        {
            // Any nonzero value becomes 0 and 0 becomes 1.
            _sound = _sound == 0 ? 1 : 0;
            ApplySoundChange();
        }

        private void ApplySoundChange()
        {
            // The volume is 0 or 1, and each change is saved at once.
            AudioListener.volume = _sound;
            PlayerPrefs.SetInt("SoundSettings", _sound);
            // The state is used as an index, so _soundBtnStates needs the off sprite at 0 and the
            // on sprite at 1.
            _soundButtonImage.sprite = _soundBtnStates[_sound];
        }

        private void OnRateUsClicked()
        {
            ShowRateUsPopup();
        }
        public void ShowRateUsPopup()
        {
            // When RateGame exists the popup closes and the rating is triggered; otherwise
            // _facebookPageURL opens in the browser.
            if (RateGame.instance != null)
            {
                OnExitClicked();
                RateGame.instance.TriggerRating(true);
            }
            else
            {
                Application.OpenURL(_facebookPageURL);
            }
        }

        public void Close()
        {
            IsActive = false;
        }
        
        private void OnExitClicked()
        {
            Close();
        }
    }
}
