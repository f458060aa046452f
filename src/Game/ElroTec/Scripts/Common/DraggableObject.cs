/*
 * Forwards pointer input on a UI object to click and press events and to the shared Panner
 * singleton, so that dragging across this object pans the view. Begin-drag stops any running
 * Panner drag coroutine, each drag step pans by the pointer delta, and end-drag hands the event to
 * Panner for a smooth finish. The protected flags track an active drag and whether the pointer is
 * over an area where dragging is blocked; this class only ever clears the latter.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Game.ElroTec.Scripts.Common
{
    public class DraggableObject : MonoBehaviour, IPointerClickHandler, IPointerEnterHandler, IDragHandler, IEndDragHandler, IBeginDragHandler
    {
        public event Action<DraggableObject> Clicked;
        public event Action<DraggableObject> PointerDown;

        protected bool _isInDrag;
        protected bool _pointerOverNotDraggableArea;

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            Clicked.SafeInvoke(this);
        }

        public virtual void OnPointerEnter(PointerEventData eventData)
        {
            // Because of this check, PointerDown fires on enter only while the left mouse button
            // is held, so sweeping a pressed pointer across several objects reports each one.
            if (!Input.GetMouseButton(0))
            {
                return;
            }

            PointerDown.SafeInvoke(this);
        }

        public virtual void OnBeginDrag(PointerEventData eventData)
        {
            if (Panner.instance != null)
            {
                Panner.instance.StopDragCoroutine();
            }
        }

        public virtual void OnDrag(PointerEventData eventData)
        {
            if (Panner.instance == null || _pointerOverNotDraggableArea)
            {
                return;
            }
            _isInDrag = true;
            Panner.instance.Pan(eventData.delta);
        }

        public virtual void OnEndDrag(PointerEventData eventData)
        {
            // When Panner reports overflowing its maximum distance, this returns early and both
            // flags keep their values.
            if (Panner.instance == null || Panner.instance.IsOverflowMaxDistance)
            {
                return;
            }
            if (!_pointerOverNotDraggableArea)
            {
                Panner.instance.SmoothlyEndDrag(eventData);
            }
            _isInDrag = false;
            _pointerOverNotDraggableArea = false;
        }

        protected virtual void Show(bool value)
        { }

        private void OnDestroy()
        {
            // Clearing the events on destroy drops this object's references to its subscribers.
            Clicked = null;
            PointerDown = null;
        }
    }
}
