/*
 * Reads an input-question row and passes it to SketchTriggerUI.StartInput on the Canvas. The row
 * holds a UI name, optional '~'-separated choices with a correct one, a description, one or two
 * numeric answers, and an object string. Any validation failure logs an error and returns before
 * StartInput runs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Blueprint.Data;
using Motion.MotionPlatform;

public class InputUITrigger : TriggerInfo {
    private TriggerUnit tempUnit;

    public override void InfoGet(string triggerKeyStr, BlueTableRow tmpDataRow) {
        int addInt = 1;
        this.tempUnit.ID = 0;
        string tempUI = tmpDataRow[3 + addInt].ToString();
        string tempAnswerStr = tmpDataRow[4 + addInt].ToString();
        List<string> tempAnswerList = new List<string>();
        // An empty cell leaves the choice list empty instead of holding one empty entry.
        if(tempAnswerStr != string.Empty){
            string[] tempSingleList = tempAnswerStr.Split(new Char[] { '~' });
            for (int i = 0; i < tempSingleList.Length; i++)
            {
                tempAnswerList.Add(tempSingleList[i]);
            }
        }
        string tempRightAnswer = tmpDataRow[5 + addInt].ToString();
        // The correct answer is checked only when both choices and an answer are given; with no
        // choices, any answer passes through.
        if (tempAnswerList.Count > 0 && tempRightAnswer != string.Empty &&!tempAnswerList.Contains(tempRightAnswer)) {
            Debug.LogError("正确答案填写错误：" + tempRightAnswer);
            return;
        }
        string tempUIDes = tmpDataRow[6 + addInt].ToString();
        string tempInputValue = tmpDataRow[7 + addInt].ToString();
        List<float> tempInputList = new List<float>();
        if (tempInputValue != string.Empty) {
            string[] tempSingleList = tempInputValue.Split(new Char[] { '~' });
            // The cell must hold one value or two joined by '~', e.g. "3.5~4" gives [3.5, 4]; any
            // other count rejects the row.
            if (tempSingleList.Length != 1 && tempSingleList.Length != 2) {
                Debug.LogError("输入值正确答案只能填写1个或者2个：" + tempInputValue);
                return;
            }
            try {
                for (int i = 0; i < tempSingleList.Length; i++) {
                    tempInputList.Add(float.Parse(tempSingleList[i]));
                }
            }
            catch (Exception) {
                Debug.LogError("输入值正确答案填写错误：" + tempInputValue);
                return;
            }
        }
        string tempUnitOBJStr = tmpDataRow[8 + addInt].ToString();
        GameObject.Find("Canvas").GetComponent<SketchTriggerUI>().StartInput(tempUI, tempAnswerList,
            tempRightAnswer, tempUIDes, tempInputList, tempUnitOBJStr);
    }
    public override void SingleTrigger(Event current_event) {
    }
    public override void AfterMotionInvalid(bool triggerFinish) {
    }
}
