/*
 * Forwards pointer enter and exit events on its GameObject to two optional callbacks and passes
 * them the id stored by SetID.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class EventEnterExit : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public delegate void VoidDelegate(string id);

    public VoidDelegate onEnter;
    public VoidDelegate onExit;

    /// <summary>
    /// Passed to both callbacks; it stays empty if SetID is never called.
    /// </summary>
    private string _id = string.Empty;

    public EventEnterExit()
    {
        
    }

    public void SetID(string ID)
    {
        _id = ID;
    }


    public void OnPointerEnter(PointerEventData eventData)
    {
        // The null check lets either callback stay unset, and the enter and exit callbacks are
        // handled independently.
        if (onEnter != null)
        {
            onEnter(_id);
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (onExit != null)
        {
            onExit(_id);
        }
    }
}
