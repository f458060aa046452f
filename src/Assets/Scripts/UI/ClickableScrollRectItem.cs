using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace Assets.Scripts.UI
{
    public class ClickableScrollRectItem : MonoBehaviour, IPointerClickHandler
    {
        #region Cache

        [SerializeField] private UnityEvent _onPointerClicked;

        #endregion

        /// <summary>
        /// Called by the EventSystem on click; forwards it to the handlers assigned in the
        /// inspector.
        /// </summary>
        public void OnPointerClick(PointerEventData eventData)
        {
            _onPointerClicked.Invoke();
        }
    } 
}
