/*
 * UGUIDragControl lets a RectTransform be dragged with the pointer. OnPointerDown records the
 * panel's local position and the pointer's screen position. OnDrag sets the panel to the recorded
 * position plus the screen-space pointer delta, with no scale conversion. When IsLimited is set,
 * Clamping then pulls the panel back toward the parent's rect.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Blueprint.framework.impl
{
    public class UGUIDragControl : MonoBehaviour, IPointerDownHandler, IDragHandler
    {
        private RectTransform _trans;
        private RectTransform _parentTrans;

        private Vector2 _originalPanelPos = Vector2.zero;
        private Vector2 _originalPointerPos = Vector2.zero;

        private Vector2 _offsetPos = Vector2.zero;

        public bool IsLimited = true;
        void Start()
        {
            _trans = transform as RectTransform;
            if (_trans.parent != null)
            {
                _parentTrans = _trans.parent as RectTransform;
            }
            else
            {
                // With no parent there is no rect to clamp against, so limiting is switched off.
                IsLimited = false;
            }

        }
        public void OnPointerDown(PointerEventData eventData)
        {
            _originalPanelPos = _trans.localPosition;
            _originalPointerPos = eventData.position;
        }
        void IDragHandler.OnDrag(PointerEventData eventData)
        {
            _offsetPos = eventData.position - _originalPointerPos;
            _trans.localPosition = _originalPanelPos + _offsetPos;
            if (IsLimited)
            {
                Clamping();
            }
        }

        /// <summary>
        /// The limits are the parent/panel rect differences, widened by half the panel size.
        /// Example with centered pivots, a parent of 800x600 and a panel of 200x100: min_offset.x
        /// is -400-(-100) = -300, so x stays within [-300-100, 300+100] = [-400, 400] and y within
        /// [-300, 300]. The panel's center therefore stays inside the parent, while up to half of
        /// the panel may hang outside.
        /// </summary>
        void Clamping()
        {
            Vector3 temp_localPosition = _trans.localPosition;
            Vector3 min_offset = _parentTrans.rect.min - _trans.rect.min;
            Vector3 max_offset = _parentTrans.rect.max - _trans.rect.max;

            float half_width = _trans.rect.width / 2;
            float half_height = _trans.rect.height / 2;
            temp_localPosition.x = Mathf.Clamp(_trans.localPosition.x, min_offset.x - half_width, max_offset.x + half_width);
            temp_localPosition.y = Mathf.Clamp(_trans.localPosition.y, min_offset.y - half_height, max_offset.y + half_height);
            _trans.localPosition = temp_localPosition;
        }

    }
}
