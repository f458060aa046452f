/*
 * Forwards clicks on an assigned UI button to the Tutorial singleton with its serialized step and
 * itself; Deactivate hides the whole GameObject.
 */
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
            // Registered once in Awake, so _button must be assigned in the Inspector.
            _button.onClick.AddListener(() =>
            {
                Tutorial.instance.PressedTutorialStep(_tutorialStep, this);
            });
        }

        public void Deactivate()
        {
            gameObject.SetActive(false);
        }
    }
}
