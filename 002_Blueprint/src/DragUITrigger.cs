/*
 * Reads a drag-question row and hands it to SketchTriggerUI.StartDrag on the Canvas. The row
 * supplies three UI names, three objects, three display names, the correct name, a target object,
 * a distance, a parent name, a final position and a final angle. Fields are checked in column
 * order, and the first bad one logs an error and returns, so nothing starts. SingleTrigger and
 * AfterMotionInvalid do nothing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Blueprint.Data;
using Motion.MotionPlatform;

public class DragUITrigger : TriggerInfo {
    private TriggerUnit tempUnit;

    public override void InfoGet(string triggerKeyStr, BlueTableRow tmpDataRow) {
        // Shifts every column by one, so "3 + addInt" reads column index 4.
        int addInt = 1;
        this.tempUnit.ID = 0;
        string tempUIStr = tmpDataRow[3 + addInt].ToString();
        List<string> tempUIList = new List<string>();
        // Fields are '~'-separated, so "a~b~c" gives three entries; an empty cell splits into one
        // empty entry and fails the count check.
        string[] tempSingleList = tempUIStr.Split(new Char[] { '~' });
        for (int i = 0; i < tempSingleList.Length; i++) {
            tempUIList.Add(tempSingleList[i]);
        }
        if (tempUIList.Count != 3) {
            Debug.LogError("DragUI触发UI个数不为3");
            return;
        }
        tempUIStr = tmpDataRow[4 + addInt].ToString();
        List<string> tempObjList = new List<string>();
        tempSingleList = tempUIStr.Split(new Char[] { '~' });
        for (int i = 0; i < tempSingleList.Length; i++) {
            tempObjList.Add(tempSingleList[i]);
        }
        if (tempObjList.Count != 3) {
            Debug.LogError("DragUI触发物体个数不为3");
            return;
        }
        tempUIStr = tmpDataRow[5 + addInt].ToString();
        List<string> tempObjNameList = new List<string>();
        tempSingleList = tempUIStr.Split(new Char[] { '~' });
        for (int i = 0; i < tempSingleList.Length; i++) {
            tempObjNameList.Add(tempSingleList[i]);
        }
        if (tempObjNameList.Count != 3) {
            Debug.LogError("DragUI触发物体名字个数不为3");
            return;
        }
        string tempRightObj = tmpDataRow[6 + addInt].ToString();
        // The correct name must match one of the three display names exactly, and StartDrag
        // receives its position, e.g. names "x~y~z" with answer "y" pass index 1.
        if (!tempObjNameList.Contains(tempRightObj)) {
            Debug.LogError("DragUI触发正确的物体名错误");
            return;
        }
        string tempDesObj = tmpDataRow[7 + addInt].ToString();
        // GameObject.Find returns only active objects, so the target must be active when the row
        // is read.
        GameObject tempDesObjClass = GameObject.Find(tempDesObj);
        if (tempDesObjClass == null) {
            Debug.LogError("DragUI触发目标物体不存在");
            return;
        }
        string tempDis = tmpDataRow[8 + addInt].ToString();
        float tempScope = 0;
        try {
            // float.Parse follows the current culture's number format.
            tempScope = float.Parse(tempDis);
        }
        catch (Exception) {
            Debug.LogError("DragUI触发离目标物体的距离填写错误");
            return;
        }
        string tempParent = tmpDataRow[9 + addInt].ToString();
        string tempPos = tmpDataRow[10 + addInt].ToString();
        Vector3 tempPosValue = new Vector3(0, 0, 0);
        try {
            // Accepts both the ASCII comma and the full-width comma, so "1，2,3" gives (1,2,3);
            // fewer than three parts throws, and the catch treats that as a bad entry.
            string[] tempSinglePos = tempPos.Split(new Char[] { ',', '，' });
            tempPosValue = new Vector3(float.Parse(tempSinglePos[0]), float.Parse(tempSinglePos[1]), float.Parse(tempSinglePos[2]));
        }
        catch (Exception) {
            Debug.LogError("DragUI触发最终坐标填写错误");
            return;
        }
        string tempAngle = tmpDataRow[11 + addInt].ToString();
        Vector3 tempAngleValue = new Vector3(0,0,0);
        try
        {
            string[] tempSingleAngle = tempAngle.Split(new Char[] { ',', '，' });
            tempAngleValue = new Vector3(float.Parse(tempSingleAngle[0]), float.Parse(tempSingleAngle[1]), float.Parse(tempSingleAngle[2]));
        }
        catch (Exception)
        {
            Debug.LogError("DragUI触发最终角度填写错误");
            return;
        }
        // The Canvas object must exist and carry SketchTriggerUI, or this call throws.
        GameObject.Find("Canvas").GetComponent<SketchTriggerUI>().StartDrag(tempUIList, tempObjList, tempObjNameList,
            tempObjNameList.IndexOf(tempRightObj), tempDesObjClass, tempScope, tempParent, tempPosValue,tempAngleValue);
    }

    public override void SingleTrigger(Event current_event) {
    }

    public override void AfterMotionInvalid(bool triggerFinish) {
    }
}
