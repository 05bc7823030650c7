// Stand-in for the HighlightingSystem asset's HighlightableObject: holds an object's highlight state
// (flashing between two colours at a frequency) and works out its current highlight colour each
// frame; nothing is drawn.
using UnityEngine;

public class HighlightableObject : MonoBehaviour
{
    public bool flashing;
    public Color flashingStartColor;
    public Color flashingEndColor;
    public float flashingFreq = 2f;
    /// <summary>The colour the highlight has this frame.</summary>
    public Color currentColor;

    public void FlashingOn(Color start, Color end, float freq)
    {
        flashingStartColor = start;
        flashingEndColor = end;
        flashingFreq = freq;
        flashing = true;
        currentColor = start;
    }

    public void FlashingOff()
    {
        flashing = false;
    }

    void Update()
    {
        if (flashing)
        {
            float t = Mathf.PingPong(Time.time * flashingFreq, 1f);
            currentColor = Color.Lerp(flashingStartColor, flashingEndColor, t);
        }
    }
}
