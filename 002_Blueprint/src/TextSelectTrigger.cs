/*
 * Builds a one-question text choice from a row and starts it through
 * SketchTriggerUI.StartUIQuestion on the Canvas, without checking its fields.
 */
using System;
using UnityEngine;
using Blueprint.Data;
using Motion.MotionPlatform;

public class TextSelectTrigger : TriggerInfo {
    private TriggerUnit tempUnit;

    public override void InfoGet(string triggerKeyStr, BlueTableRow tmpDataRow) {
        int addInt = 1;
        this.tempUnit.ID = 0;
        string tempQues = tmpDataRow[3 + addInt].ToString();
        // Wraps the single question in an array to fit the StartUIQuestion call that
        // UISelectTrigger makes with several UI names.
        string[] tempQuesList = new string[]{tempQues};
        string tempTrueAnswer = tmpDataRow[4 + addInt].ToString();
        // The correct answer is not checked against these choices.
        string[] tempAnswerList = tempTrueAnswer.Split(new Char[] { '~' });
        string tempRightAnswer = tmpDataRow[5 + addInt].ToString();
        string tempUnitOBJStr = tmpDataRow[6 + addInt].ToString();
        GameObject.Find("Canvas").GetComponent<SketchTriggerUI>().
                            StartUIQuestion(tempQuesList, tempAnswerList,tempRightAnswer,tempUnitOBJStr);
    }

    public override void SingleTrigger(Event current_event) {}
    public override void AfterMotionInvalid(bool triggerFinish) {}
}
