/*
 * Top panel that shows its game-state group only on the Purchase and Game screens and passes star
 * counts and progress on to its star widgets.
 */
using UnityEngine;

namespace Game.Scripts.UI
{
    public class TopPanel : MonoBehaviour
    {
        [SerializeField] private GameObject _gameState;
        [SerializeField] private StarComponent _starComponent;
        [SerializeField] private StarProgression _starsProgress;

        public void SetState(ScreenStates state)
        {
            // Hiding first means World and any state not listed leave the group off.
            _gameState.SetActive(false);
            
            switch (state)
            {
                case ScreenStates.Purchase:
                case ScreenStates.Game:
                    _gameState.SetActive(true);
                    break;
                case ScreenStates.World:
                    break;
            } 
        }

        public void AddStars(int amount, bool animate = false)
        {
            _starComponent.SetActiveStars(amount, animate);
        }

        public void setStarsProgress(float value) 
        {
            // The value is passed unchanged to StarProgression.
            _starsProgress.SetProgress(value);
        }
    }
}
