/*
 * Collects interface objects to hide later: AfterMotionAdd adds each object once, skipping ones
 * already held, and InvaliAfterMotion deactivates them all and empties the list so the next batch
 * starts fresh.
 */
using System.Collections;
using UnityEngine;

public class UGUI_Control : MonoBehaviour
{
    private ArrayList _toBeInvalid = new ArrayList();
    public void AfterMotionAdd(System.Collections.ArrayList al)
    {
        for (int i = 0; i < al.Count; i++)
        {
            if (_toBeInvalid.IndexOf((GameObject)al[i]) == -1)
            {
                _toBeInvalid.Add((GameObject)al[i]);
            }
        }
    }
    public void InvaliAfterMotion()
    {
        for (int i = 0; i < _toBeInvalid.Count; i++)
        {
            ((GameObject)_toBeInvalid[i]).SetActive(false);
        }
        _toBeInvalid.Clear();
    }
}
