/*
 * Highlights an object with red-to-yellow flashing and opens a prompt asking the trainee to choose
 * its name from candidates. InfoGet sets up the highlight and the UI, and AfterMotionInvalid
 * removes the highlight components afterwards.
 */
using UnityEngine;
using System;

//众多子选择对象之间的高亮
public class SelectionTrigger : TriggerInfo
{
    private GameObject currentOBj;

    private TriggerUnit tempUnit = new TriggerUnit();

    public SelectionTrigger() { }

    public override void InfoGet(string triggerKeyStr, Blueprint.Data.BlueTableRow tmpDataRow)
    {
        int step = 1;
        tempUnit.ID = 0;
        //1、需要高亮的物体名称
        string objName = tmpDataRow[3 + step].ToString();
        if (objName != string.Empty)
        {
             currentOBj = GameObject.Find(objName);
            // The controller is added only when none exists, so an existing controller keeps its
            // own colours.
            if (currentOBj != null && currentOBj.GetComponent<CompoundObjectController>() == null)
            {
                currentOBj.AddComponent<CompoundObjectController>();
                currentOBj.GetComponent<CompoundObjectController>().flashingStartColor = Color.red;
                currentOBj.GetComponent<CompoundObjectController>().flashingEndColor = Color.yellow;
            }
        }
        //2、弹出窗口的提示语句


        string prompt = tmpDataRow[4 + step].ToString();
        // An empty prompt cell falls back to a default prompt.
        if (prompt == string.Empty)
        {
            prompt = "请根据高亮物体选择正确的物体名";
        }
        //3、判断语句
        string decide = tmpDataRow[5 + step].ToString();
        TriggerSelectUI.StartSelection(prompt, decide);
    }

    /// <summary>
    /// Per-event calls do nothing for this trigger.
    /// </summary>
    public override void SingleTrigger(Event current_event)
    {
    }

    public override void AfterMotionInvalid(bool triggerFinish)
    {
        // Removes the controller and HighlightableObject even if the controller existed before
        // InfoGet. Destroy takes effect at the end of the frame.
        if (currentOBj != null && currentOBj.GetComponent<CompoundObjectController>() != null)
        {
            UnityEngine.Object.Destroy(currentOBj.gameObject.GetComponent<CompoundObjectController>());
            UnityEngine.Object.Destroy(currentOBj.gameObject.GetComponent<HighlightableObject>());
        }
    }
}
