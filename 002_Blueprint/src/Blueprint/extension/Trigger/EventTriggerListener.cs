/*
 * UGUI event helper: Get adds (or finds) the listener on an object, and each UI event the
 * EventSystem sends to that object raises the matching delegate, for example onClick on a click.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Blueprint.extension.Trigger
{
    /// <summary>
    /// Forwards each of seventeen UGUI event interfaces to a delegate that takes no arguments and
    /// drops the event data, so callers can attach plain actions to an object's pointer, drag,
    /// selection and navigation events. Get reuses an existing listener, so repeated calls on one
    /// object share one instance and its delegates.
    /// </summary>
    public class EventTriggerListener : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler,
        IPointerEnterHandler, IPointerExitHandler, IInitializePotentialDragHandler, IBeginDragHandler, IDragHandler,
        IEndDragHandler, IDropHandler, IScrollHandler, IUpdateSelectedHandler, ISelectHandler, IDeselectHandler,
        IMoveHandler, ISubmitHandler, ICancelHandler
    {
        /// <summary>
        /// Having no parameters means handlers get no pointer position, button or drag delta.
        /// </summary>
        public delegate void VoidDelegate();

        /// <summary>
        /// These are public fields, not events: assigning with = replaces every handler set earlier
        /// by other code, while += adds to the chain.
        /// </summary>
        public VoidDelegate onDown;
        public VoidDelegate onUp;
        public VoidDelegate onClick;
        public VoidDelegate onEnter;
        public VoidDelegate onExit;
        public VoidDelegate onInitializePotentialDrag;
        public VoidDelegate onBeginDrag;
        public VoidDelegate onDrag;
        public VoidDelegate onEndDrag;
        public VoidDelegate onDrop;
        public VoidDelegate onScroll;
        public VoidDelegate onUpdateSelect;
        public VoidDelegate onSelect;
        public VoidDelegate onDeselect;
        public VoidDelegate onMove;
        public VoidDelegate onSubmit;
        public VoidDelegate onCancel;

        /// <summary>
        /// A null go throws, because GetComponent is called on it directly.
        /// </summary>
        public static EventTriggerListener Get(GameObject go)
        {
            EventTriggerListener listener = go.GetComponent<EventTriggerListener>();
            if (listener == null)
            {
                listener = go.AddComponent<EventTriggerListener>();
            }
            return listener;
        }

        /// <summary>
        /// Each handler checks for null first, because invoking an unset delegate field would
        /// throw.
        /// </summary>
        public void OnPointerDown(PointerEventData eventData) { if (onDown != null) onDown(); }
        public void OnPointerUp(PointerEventData eventData) { if (onUp != null) onUp(); }
        public void OnPointerClick(PointerEventData eventData) { if (onClick != null) onClick(); }
        public void OnPointerEnter(PointerEventData eventData) { if (onEnter != null) onEnter(); }
        public void OnPointerExit(PointerEventData eventData) { if (onExit != null) onExit(); }
        /// <summary>
        /// Sent when a drag may start, before OnBeginDrag, so it can fire on a press that never
        /// becomes a drag.
        /// </summary>
        public void OnInitializePotentialDrag(PointerEventData eventData) { if (onInitializePotentialDrag != null) onInitializePotentialDrag(); }
        public void OnBeginDrag(PointerEventData eventData) { if (onBeginDrag != null) onBeginDrag(); }
        public void OnDrag(PointerEventData eventData) { if (onDrag != null) onDrag(); }
        public void OnEndDrag(PointerEventData eventData) { if (onEndDrag != null) onEndDrag(); }
        public void OnDrop(PointerEventData eventData) { if (onDrop != null) onDrop(); }
        public void OnScroll(PointerEventData eventData) { if (onScroll != null) onScroll(); }
        /// <summary>
        /// The EventSystem sends UpdateSelected every frame while this object is selected, so
        /// onUpdateSelect runs every frame, not once.
        /// </summary>
        public void OnUpdateSelected(BaseEventData eventData) { if (onUpdateSelect != null) onUpdateSelect(); }
        public void OnSelect(BaseEventData eventData) { if (onSelect != null) onSelect(); }
        public void OnDeselect(BaseEventData eventData) { if (onDeselect != null) onDeselect(); }
        /// <summary>
        /// The direction in AxisEventData is dropped, so onMove cannot tell one direction from
        /// another.
        /// </summary>
        public void OnMove(AxisEventData eventData) { if (onMove != null) onMove(); }
        public void OnSubmit(BaseEventData eventData) { if (onSubmit != null) onSubmit(); }
        public void OnCancel(BaseEventData eventData) { if (onCancel != null) onCancel(); }
    }
}
