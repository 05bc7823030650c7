/*
 * Picks at random between a choose-the-name trigger and a pick-by-name trigger for the current
 * selection unit. It builds a blueprint row for the chosen trigger and forwards all later calls to
 * it.
 */
using UnityEngine;
using Blueprint.Data;

public class RandomSelectionTrigger : TriggerInfo {

    private int currentType = 1;
    private SelectionTrigger selectionTrigger = new SelectionTrigger();
    private SelectObjByNameTrigger selectObjByNameTrigger = new SelectObjByNameTrigger();
    public RandomSelectionTrigger() { }

    public override void InfoGet(string triggerKeyStr, BlueTableRow tmpDataRow)
    {
        // Integer Range excludes its upper bound, so this gives 1 or 2.
        currentType = UnityEngine.Random.Range(1, 3);
        SelectionUnit slectUnit = SelectionManager.GetSlectionTrigger();

        if (currentType == 1)
        {
            // Candidates are joined with commas, and the list needs at least one entry.
            string tmpCandidataString = slectUnit.optionalComponentNames[0];
            for (int i = 1; i < slectUnit.optionalComponentNames.Count; i++)
            {
                tmpCandidataString = tmpCandidataString + "," + slectUnit.optionalComponentNames[i];
            }
            // With the inner triggers' offset of one, column 4 holds the highlighted object, 5 the
            // prompt and 6 the candidate list.
            string[] columnData = new string[] { string.Empty, string.Empty, "SELECTION", string.Empty, slectUnit.objName, "请根据高亮物体选择正确的物体名", tmpCandidataString };
            BlueTableRow row = new BlueTableRow(columnData);
            selectionTrigger.InfoGet("SELECTION", row);
        }
        else if (currentType == 2)
        {
            // Here column 4 is the group name and column 5 the object that must be clicked.
            string[] columnData = new string[] { string.Empty, string.Empty, "SELECTOBJBYNAME", string.Empty, slectUnit.componentName, slectUnit.objName};
            BlueTableRow row = new BlueTableRow(columnData);
            selectObjByNameTrigger.InfoGet("SELECTOBJBYNAME", row);
        }
    }

    public override void SingleTrigger(Event current_event)
    {
        // currentType changes only in InfoGet, so these calls reach the same trigger that was set
        // up.
        if(currentType == 1)
        {
            selectionTrigger.SingleTrigger(current_event);
        }
        else if (currentType == 2)
        {
            selectObjByNameTrigger.SingleTrigger(current_event);
        }
    }
	public override void AfterMotionInvalid(bool triggerFinish)
	{
        if (currentType == 1)
        {
            selectionTrigger.AfterMotionInvalid(triggerFinish);
        }
        else if (currentType == 2)
        {
            selectObjByNameTrigger.AfterMotionInvalid(triggerFinish);
        }
    }
}
