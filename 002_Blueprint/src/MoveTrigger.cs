/*
 * Lets the user move a scene object along one or more directions within distance limits. InfoGet
 * follows the same flow as RotateTrigger: it caches the object by name and parses directions,
 * speed, reverse flag, minimum and maximum distance, a variable name and an optional
 * inverse-direction column. It then registers a TriggerUnit and attaches an enabled Move
 * component. AfterMotionInvalid reads the distance moved, may record it for a related random
 * variable, and removes the component.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Blueprint.Data;
using Motion.MotionPlatform;
using Expression.impl;

public class MoveTrigger : TriggerInfo {
    public GameObject MyObj;
    private TriggerUnit tempUnit;

    public override void InfoGet(string triggerKeyStr, BlueTableRow tmpDataRow) {
        // Column offset past the countdown in column 3, as in the other triggers.
        int addInt = 1;
        this.tempUnit.ID = 0;
        bool isCorrectTrigger = true;
        this.tempUnit.TriggerType = InterData.GetTriggerType(tmpDataRow[2].ToString().ToUpper(), ref isCorrectTrigger);
        string triggerOBJName = tmpDataRow[5 + addInt].ToString();
        GameObject triggerOBJ;
        // Shares the name cache with the other triggers, so a name found once is reused by later
        // rows.
        if (!TriggerFunctionManager._triggerObjs.ContainsKey(triggerOBJName))
        {
            triggerOBJ = GameObject.Find(triggerOBJName);
            if (triggerOBJ != null)
            {
                TriggerFunctionManager._triggerObjs.Add(triggerOBJName, triggerOBJ);
            }
        }
        else
        {
            triggerOBJ = TriggerFunctionManager._triggerObjs[triggerOBJName];
        }
        if (triggerOBJ == null)
        {
            Debug.LogError(triggerOBJName + "物体在场景中不存在");
            return;
        }
        MyObj = triggerOBJ;
        // Splits the object's name on '&' into TriggerOjb, giving one entry when there is no '&'.
        this.tempUnit.TriggerOjb = triggerOBJ.name.ToString().Split(new Char[] { '&' });
        string tempOBJAxis = tmpDataRow[6 + addInt].ToString();
        List<Vector3> tempTriggerAxis = new List<Vector3>();
        if (tempOBJAxis != string.Empty) {
            // Directions are '|'-separated vectors, e.g. "1,0,0|0,1,0" gives two; an entry the
            // conversion flags as bad is logged and left out.
            string[] tempAxisList = tempOBJAxis.Split(new Char[] { '|' });
            for (int i = 0; i < tempAxisList.Length; i++) {
                Vector3 tmpV3 = Motion_Compute.Vector3Conversion(tempAxisList[i], ref isCorrectTrigger);
                if (!isCorrectTrigger) {
                    Debug.LogError("移动方向填写出错");
                }
                else {
                    tempTriggerAxis.Add(tmpV3);
                }
            }
        }
        string tempSpeed = tmpDataRow[7 + addInt].ToString();
        float tempTriggerValue = 0;
        // Parse failures only log, and the row proceeds with 0.
        if (!float.TryParse(tempSpeed, out tempTriggerValue)) {
            Debug.LogError("移动速度填写出错");
        }
        string tempReverse = tmpDataRow[8 + addInt].ToString();
        bool tempIsReverse = false;
        // Only "true", in any case, turns reverse on; any other text, including an empty cell,
        // leaves it off.
        if (tempReverse.ToUpper() == "TRUE") {
            tempIsReverse = true;
        }
        string tempMinDistance = tmpDataRow[9 + addInt].ToString();
        float tempMinDis = 0;
        if (!float.TryParse(tempMinDistance, out tempMinDis)) {
            Debug.LogError("移动距离最小值填写出错");
        }
        string tempMaxDistance = tmpDataRow[10 + addInt].ToString();
        float tempMaxDis = 0;
        if (!float.TryParse(tempMaxDistance, out tempMaxDis)) {
            Debug.LogError("移动距离最大值填写出错");
        }
        string tempParameter = tmpDataRow[4 + addInt].ToString();
        // An empty cell links no variable; a non-empty one must name an existing variable.
        if (tempParameter != string.Empty && !ExpressionManager.IsCreatedVariable(tempParameter)) {
            Debug.LogError("移动距离对应参数ID不存在 或者为公式不能直接修改公式值");
        }
        string tmpInverseDirection = string.Empty;
        // If reading this column throws, an empty string is used instead.
        try {
            tmpInverseDirection = tmpDataRow[11 + addInt].ToString();
        }
        catch {
            tmpInverseDirection = string.Empty;
        }

        // The unit is registered before the Move component is attached.
        TriggerManager.triggerUnitList.Add(tempUnit);
        Move movingObj = triggerOBJ.AddComponent<Move>();
        movingObj.Initial(tempTriggerAxis, tempTriggerValue, tempIsReverse, tempMinDis, tempMaxDis,tempParameter, tmpInverseDirection);
        movingObj._enable = true;
    }

    public override void SingleTrigger(Event current_event) {
    }

    public override void AfterMotionInvalid(bool triggerFinish) {
        if (MyObj != null && MyObj.GetComponent<Move>() != null) {
            float tempDis = MyObj.GetComponent<Move>().getMoveDistance();
            string tmpString = string.Empty;
            // The key is "Trigger_", the table name and the main row number plus two, e.g. table
            // "B" at row 10 gives "Trigger_B_12".
            tmpString = Variables.getTriggerRelatedVar("Trigger_" + MotionPlatformData.excelName + "_" +
                ((MotionPlatformData.mainRowNumber + 2)).ToString());
            // Unlike RotateTrigger, triggerFinish is not checked here, so the distance is recorded
            // whether or not the step finished; an existing entry is overwritten.
            if (ExpressionManager.IsCreatedExpression(tmpString)&&ExpressionManager.GetExpression(tmpString).ToString().Contains("RANDOM")&&!Motion_Data.IsVarProcess){
                if (!CheckVar._ChangedVars.ContainsKey(tmpString)){
                    CheckVar._ChangedVars.Add(tmpString, tempDis);
                }else{
                    CheckVar._ChangedVars[tmpString] = tempDis;
                }
                Debug.Log("Trigger旋转修改的随机变量" + tmpString + "的值为" + tempDis);
            }
            Component.Destroy(MyObj.GetComponent<Move>());
        }
    }
}
