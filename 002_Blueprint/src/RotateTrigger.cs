/*
 * Lets the user rotate a scene object within angle limits. InfoGet resolves the object through the
 * shared cache in TriggerFunctionManager and parses axis, speed, reverse flag, minimum and maximum
 * angle, a variable name and an optional inverse-angle column. It then registers a TriggerUnit and
 * attaches an enabled Rotate component set up with these values. AfterMotionInvalid reads the
 * angle reached, may record it for a related random variable, and removes the component.
 */
using System;
using UnityEngine;
using Blueprint.Data;
using Motion.MotionPlatform;
using Expression.impl;

public class RotateTrigger : TriggerInfo
{
    public GameObject MyObj;
    private TriggerUnit tempUnit;

    public override void InfoGet(string triggerKeyStr, BlueTableRow tmpDataRow)
    {
        int addInt = 1;
        this.tempUnit.ID = 0;
        bool isCorrectTrigger = true;
        // Column 2 holds the trigger type name, uppercased before the lookup.
        this.tempUnit.TriggerType = InterData.GetTriggerType(tmpDataRow[2].ToString().ToUpper(), ref isCorrectTrigger);
        string triggerOBJName = tmpDataRow[5 + addInt].ToString();
        GameObject triggerOBJ;
        // Lookups are cached by name in the shared _triggerObjs dictionary, so later rows naming
        // the same object reuse the first result without searching again.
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
        // The object's name is split on '&' into TriggerOjb; a name without '&' gives one entry.
        this.tempUnit.TriggerOjb = triggerOBJ.name.ToString().Split(new Char[] { '&' });
        string tempOBJAxis = tmpDataRow[6 + addInt].ToString();
        Vector3 tempTriggerAxis = Motion_Compute.Vector3Conversion(tempOBJAxis, ref isCorrectTrigger);
        if (!isCorrectTrigger)
        {
            Debug.LogError("旋转轴向填写出错");
        }
        string tempSpeed = tmpDataRow[7 + addInt].ToString();
        float tempTriggerValue = 0;
        // Parse failures here only log, and the row carries on with 0 as the value.
        if (!float.TryParse(tempSpeed, out tempTriggerValue))
        {
            Debug.LogError("旋转速度填写出错");
        }
        string tempReverse = tmpDataRow[8 + addInt].ToString();
        bool tempIsReverse = false;
        // Any text other than "true", in any case, leaves reverse off, including an empty cell.
        if (tempReverse.ToUpper() == "TRUE")
        {
            tempIsReverse = true;
        }
        string tempMinDistance = tmpDataRow[9 + addInt].ToString();
        float tempMinDis = 0;
        if (!float.TryParse(tempMinDistance, out tempMinDis))
        {
            Debug.LogError("旋转角度最小值填写出错");
        }
        string tempMaxDistance = tmpDataRow[10 + addInt].ToString();
        float tempMaxDis = 0;
        if (!float.TryParse(tempMaxDistance, out tempMaxDis))
        {
            Debug.LogError("旋转角度最大值填写出错");
        }
        string tempParameter = tmpDataRow[4 + addInt].ToString();
        // An empty cell links no variable; a non-empty one must name an existing variable.
        if (tempParameter != string.Empty && !ExpressionManager.IsCreatedVariable(tempParameter)) {
            Debug.LogError("旋转角度对应参数ID不存在 或者为公式不能直接修改公式值");
        }
        string tmpInverseAngle = string.Empty;
        // If reading this column throws, an empty string is used instead.
        try
        {
            tmpInverseAngle = tmpDataRow[11 + addInt].ToString();
        }
        catch
        {
            tmpInverseAngle = string.Empty;
        }

        // The unit is registered with TriggerManager before the Rotate component is attached.
        TriggerManager.triggerUnitList.Add(this.tempUnit);
        Rotate rotateObj = triggerOBJ.AddComponent<Rotate>();
        rotateObj.Initial(tempTriggerAxis, tempTriggerValue, tempIsReverse, tempMinDis, tempMaxDis, tempParameter,tmpInverseAngle);
        rotateObj._enable = true;
    }

    public override void SingleTrigger(Event current_event)
    {
    }

    public override void AfterMotionInvalid(bool triggerFinish)
    {
        if (MyObj != null && MyObj.GetComponent<Rotate>() != null)
        {
            float tempAngle = MyObj.GetComponent<Rotate>().getRotateAngle();
            string tmpString = string.Empty;
            // The key is "Trigger_", the table name and the main row number plus two, e.g. table
            // "A" at row 5 gives "Trigger_A_7".
            tmpString = Variables.getTriggerRelatedVar("Trigger_" + MotionPlatformData.excelName + "_" +
                ((MotionPlatformData.mainRowNumber + 2)).ToString());
            // The angle is stored only when the step finished, the expression contains "RANDOM"
            // and IsVarProcess is false; an existing entry is overwritten.
            if (triggerFinish && ExpressionManager.IsCreatedExpression(tmpString) && ExpressionManager.GetExpression(tmpString).ToString().Contains("RANDOM") && !Motion_Data.IsVarProcess)
            {
                if (!CheckVar._ChangedVars.ContainsKey(tmpString))
                {
                    CheckVar._ChangedVars.Add(tmpString, tempAngle);
                }
                else
                {
                    CheckVar._ChangedVars[tmpString] = tempAngle;
                }
                Debug.Log("Trigger旋转修改的随机变量" + tmpString + "的值为" + tempAngle);
            }
            // Clears the static rotating flag before the component goes.
            Rotate.isRotating = false;
            Component.Destroy(MyObj.GetComponent<Rotate>());
        }
    }
}
