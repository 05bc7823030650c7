/*
 * Checks a picture-choice row and starts it with SketchTriggerUI.StartUIQuestion on the Canvas.
 * The row gives two to four '~'-separated UI names, one description for each, and the correct
 * answer as a letter. Any failed check logs an error and returns before the question starts.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

using Blueprint.Data;
using Motion.MotionPlatform;

public class UISelectTrigger : TriggerInfo {
    private TriggerUnit tempUnit;

    public override void InfoGet(string triggerKeyStr, BlueTableRow tmpDataRow) {
        int addInt = 1;
        this.tempUnit.ID = 0;
        string tempUI = tmpDataRow[3 + addInt].ToString();
        string[] tempUIList = tempUI.Split(new Char[] { '~' });
        string tempDes = tmpDataRow[4 + addInt].ToString();
        string[] tempDesList = tempDes.Split(new Char[] { '~' });
        string tempRightUI = tmpDataRow[5 + addInt].ToString();
        // Names and descriptions pair up by position, so their counts must match.
        if (tempUIList.Length != tempDesList.Length) {
            Debug.LogError("UISelect选择题的UI个数和说明个数不同：" + tempUI + "," + tempDes);
            return;
        }
        if (tempUIList.Length != 3 && tempUIList.Length != 4 && tempUIList.Length != 2)
        {
            Debug.LogError("UISelect选择题的UI个数只能是2个3个或者4个：" + tempUI);
            return;
        }
        // Only the uppercase letters A to D that name an existing option are accepted; "a" or "1" rejects the row.
        if ((tempRightUI != "A" && tempRightUI != "B" && tempRightUI != "C" && tempRightUI != "D") || tempRightUI[0] - 'A' >= tempUIList.Length) {
            Debug.LogError("正确答案的序号填写错误：" + tmpDataRow[5 + addInt].ToString());
            return;
        }
        string tempOBJStr = tmpDataRow[6 + addInt].ToString();
        // The Canvas object must exist and carry SketchTriggerUI, or this call throws.
        GameObject.Find("Canvas").GetComponent<SketchTriggerUI>().
            StartUIQuestion(tempUIList, tempDesList, tempRightUI, tempOBJStr);
    }

    public override void SingleTrigger(Event current_event) {
    }

    public override void AfterMotionInvalid(bool triggerFinish) {
    }
}
