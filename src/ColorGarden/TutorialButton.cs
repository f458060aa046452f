using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace ColorGarden
{
    public class TutorialButton : MonoBehaviour
    {
        [SerializeField] private TutorialStepType _tutorialStep;

        [SerializeField] private Button _button;

        private void Awake()
        {
            // Added in Awake, so it registers once, even when the object is toggled off and on.
            _button.onClick.AddListener(() =>
            {
                // Passes itself so the tutorial can hide this button later.
                Tutorial.instance.PressedTutorialStep(_tutorialStep, this);
            });
        }

        public void Deactivate()
        {
            gameObject.SetActive(false);
        }
    }
}
