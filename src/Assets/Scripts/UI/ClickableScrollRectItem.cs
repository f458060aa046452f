/*
 * Forwards pointer clicks on this UI object to a UnityEvent set up in the inspector, so a scroll
 * list item can react to taps without a script of its own.
 */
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

        public void OnPointerClick(PointerEventData eventData)
        {
            _onPointerClicked.Invoke();
        }
    } 
}
