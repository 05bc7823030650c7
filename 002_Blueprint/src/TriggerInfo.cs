/*
 * Base contract for trigger steps: InfoGet starts a task from a row, SingleTrigger services it,
 * and AfterMotionInvalid ends it.
 */
using Blueprint.Data;
using UnityEngine;

public abstract class TriggerInfo : MonoBehaviour {
    public abstract void InfoGet(string triggerKeyStr, BlueTableRow data_row);
    public abstract void AfterMotionInvalid(bool triggerFinish);
    public abstract void SingleTrigger(Event e);
}
