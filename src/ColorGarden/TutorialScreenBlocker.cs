/*
 * Switches a tutorial overlay between three mutually exclusive blocker objects and a separate
 * message label. Each Set…BlockerOn method enables one blocker and disables the other two, and
 * SetBlockerOff hides the whole overlay at once.
 */
using TMPro;
using UnityEngine;

namespace ColorGarden
{
    public class TutorialScreenBlocker : MonoBehaviour
    {
        [SerializeField] private GameObject _firstBlocker;
        [SerializeField] private GameObject _secondBlocker;
        [SerializeField] private GameObject _thirdBlocker;

        [SerializeField] private TextMeshProUGUI _tutorialMessage;

        public void SetBlockerOff()
        {
            // Deactivating the root hides every blocker and the message without changing their own
            // active flags, so they reappear as they were when the root is enabled again.
            gameObject.SetActive(false);
        }

        public void SetFirstBlockerOn()
        {
            gameObject.SetActive(true);

            _firstBlocker.SetActive(true);
            _secondBlocker.SetActive(false);
            _thirdBlocker.SetActive(false);
        }
        
        public void SetSecondBlockerOn()
        {
            gameObject.SetActive(true);

            _firstBlocker.SetActive(false);
            _secondBlocker.SetActive(true);
            _thirdBlocker.SetActive(false);
        }

        public void SetThirdBlockerOn()
        {
            _firstBlocker.SetActive(false);
            _secondBlocker.SetActive(false);
            _thirdBlocker.SetActive(true);
        }

        public void SetMessage(string message)
        {
            // The label is activated before its text is written, so a message set after
            // TurnMessageOff becomes visible again.
            _tutorialMessage.gameObject.SetActive(true);

            _tutorialMessage.text = message;
        }

        public void TurnMessageOff()
        {
            _tutorialMessage.gameObject.SetActive(false);
        }
    }
    
}
