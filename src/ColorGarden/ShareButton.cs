/*
 * Share button that, on click, saves a photo through PhotoshootHelper and opens the native share
 * sheet with the product name, title, text and that file, then credits a coin prize and raises
 * DidShare. The button stays disabled from the click until the coroutine finishes, so a second
 * share cannot start while one is pending. The platform icon and the "+ N" prize label are set
 * once in Start.
 */
using Assets.Scripts.UI;
using Game.Scripts.UI.GameTopPanel;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace ColorGarden
{
    [RequireComponent(typeof(Button))]
    public class ShareButton : MonoBehaviour
    {
        private Button _button;
        [SerializeField] private Image _iconImage;
        [SerializeField] private PhotoshootHelper _photoshootHelper;
        [SerializeField] private Sprite _iOSBtnSprite;
        [SerializeField] private Sprite _androidBtnSprite;
        [SerializeField] private string _shareTitle;
        [SerializeField] private TextAdapter _priceText;
        [SerializeField] private string _prefedText;

        [SerializeField]
        private int _currencyPrize = 100;

        public static event Action DidShare;

        private void Start()
        {
            _button = GetComponent<Button>();
            _button.onClick.AddListener(OnButtonClick);
            // Android gets the Android sprite; every other platform, the editor included, gets the
            // iOS sprite.
            _iconImage.sprite = Application.platform == RuntimePlatform.Android
            ? _androidBtnSprite
            : _iOSBtnSprite;

            // N0 adds group separators and no decimals, so a prize of 1000 shows as "+ 1,000" in a
            // culture that groups with commas.
            _priceText.text = "+ " + _currencyPrize.ToString("N0");
        }

        private void OnButtonClick()
        {
            NativeShare share = new NativeShare();
            share.SetSubject(Application.productName);
            share.SetTitle(_shareTitle);
            share.SetText(_prefedText);

            string savedPhotoPath = _photoshootHelper.SavePhotoForSharing();
            share.AddFile(savedPhotoPath, null);

            // The button is disabled in the same frame as the click, before the coroutine resumes.
            StartCoroutine(ImageShareCor(share));
            _button.interactable = false;
        }

        private IEnumerator ImageShareCor(NativeShare share)
        {
            // The native share is called only after this frame ends, one frame after the click.
            yield return new WaitForEndOfFrame();
            share.Share();
            print("Sharing");
            // The prize goes onto the current paid balance, for example 250 + 100 = 350, and is
            // written through GameResourcesController so the coin label updates as well as the
            // saved value.
            double currentCoinsAmount = GameManager.instance.GetPaidCoinsAmount();
            double updatedCoinsAmount = currentCoinsAmount + _currencyPrize;
            GameResourcesController.instance.UpdateCoinsAmount(updatedCoinsAmount);
            _button.interactable = true;
            DidShare.SafeInvoke();
        }
    }
}
