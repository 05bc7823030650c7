// Stand-in for the HighlightingSystem asset's CompoundObjectController: on start it gives its
// object a HighlightableObject and keeps it flashing between flashingStartColor and
// flashingEndColor, following the colours when they change.
using UnityEngine;

public class CompoundObjectController : MonoBehaviour
{
    public Color flashingStartColor = Color.red;
    public Color flashingEndColor = Color.yellow;
    public float flashingFrequency = 2f;
    private HighlightableObject _ho;

    void Start()
    {
        _ho = gameObject.GetComponent<HighlightableObject>();
        if (_ho == null)
        {
            _ho = gameObject.AddComponent<HighlightableObject>();
        }
        _ho.FlashingOn(flashingStartColor, flashingEndColor, flashingFrequency);
    }

    void Update()
    {
        if (_ho != null)
        {
            _ho.flashingStartColor = flashingStartColor;
            _ho.flashingEndColor = flashingEndColor;
        }
    }

    void OnDestroy()
    {
        if (_ho != null)
        {
            _ho.FlashingOff();
        }
    }
}
