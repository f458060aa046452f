/*
 * Tutorial hint hand that registers itself with the Tutorial singleton under its step in Start,
 * then starts hidden until SetTipActive shows it.
 */
using UnityEngine;

namespace ColorGarden
{
    public class TutorialTipHand : MonoBehaviour
    {
        [SerializeField] public TutorialStepType _tutorialStep;

        private void Start()
        {
            Tutorial.instance.RegisterTipHand(_tutorialStep, this);

            SetTipActive(false);
        }

        public void SetTipActive(bool active)
        {
            gameObject.SetActive(active);
        }
    }
}
