/*
 * Tracks whether a pointer is currently pressed on this UI object. The flag is set on pointer down
 * and cleared on pointer up or when the pointer leaves, so moving off the object while still
 * holding stops the repeat. NewUpdate just reports the flag.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class RepeatPressEventTrigger : MonoBehaviour, IPointerDownHandler, IPointerUpHandler,IPointerExitHandler
{
    private bool isPointDown;
    public bool NewUpdate()
    {
        if (isPointDown)
        {
            return true;
        }
        return false;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        isPointDown = true;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        isPointDown = false;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        isPointDown = false;
    }
}
