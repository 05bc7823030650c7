/*
 * Lets a UI image be dragged under the pointer and, when released, scores whether it landed close
 * to its target. SetVariables must run first to turn dragging on and record the home position.
 * OnEndDrag then adds a pass or fail to the static result list on UIMappingTrigger, tints the
 * image green or red, and snaps it back home.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class Test_DragUI : MonoBehaviour, IDragHandler, IEndDragHandler {
    private GameObject _targetUI;
    private float _distanceRange;
    private Vector3 _originPos;
    private bool _canDrag;

    /// <summary>
    /// Records the current position as the home spot that OnEndDrag returns to, so call it while
    /// the image is at rest.
    /// </summary>
    public void SetVariables(GameObject tmpOBJ, float tmpDistance) {
        _originPos = gameObject.transform.position;
        _targetUI = tmpOBJ;
        _distanceRange = tmpDistance;
        _canDrag = true;
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (_canDrag) {
            SetDraggedPosition(eventData);
        }
    }

    public void OnEndDrag(PointerEventData eventData) {
        if (!_canDrag) {
            return;
        }
        // Distance is in world units between the two transform positions, so with a range of 50 a
        // drop 40 units away passes.
        float tempDis = (_targetUI.transform.position - gameObject.transform.position).magnitude;
        if (tempDis <= _distanceRange) {
            (gameObject.GetComponent<Image>() as Graphic).color = Color.green;
            UIMappingTrigger._resultList.Add(true);
        }
        else {
            (gameObject.GetComponent<Image>() as Graphic).color = Color.red;
            UIMappingTrigger._resultList.Add(false);
        }
        // Later drags no longer move the image until SetVariables turns dragging back on.
        _canDrag = false;
        gameObject.transform.position = _originPos;
    }

    private void SetDraggedPosition(PointerEventData eventData) {
        var rt = gameObject.GetComponent<RectTransform>();
        Vector3 globalMousePos;
        // Projects the screen point onto the image's plane through the press camera; if the
        // conversion fails, the image stays where it was.
        if (RectTransformUtility.ScreenPointToWorldPointInRectangle(rt, eventData.position,
            eventData.pressEventCamera, out globalMousePos)) {
            rt.position = globalMousePos;
        }
    }
}
