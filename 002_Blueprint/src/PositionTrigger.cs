/*
 * A trigger that completes when two scene objects stay at a target distance, within a tolerance,
 * for long enough. InfoGet reads the trigger type, an optional countdown, two object names, the
 * distance and the tolerance from a blueprint row. SingleTrigger is then called repeatedly. It
 * adds to TriggerManager's shared timer and clears MotionPlatformData.triggerPlay once the limit is
 * reached.
 */
using UnityEngine;
using System;
using Motion.MotionPlatform;

/// <summary>
/// 位置触发器：两物体间距离达到目标值时触发
/// </summary>
public class PositionTrigger : TriggerInfo
{
    private GameObject _firstObj;
    private GameObject _secondObj;
    private float _targetDistance;
    private float _offset;
    private TriggerUnit tempUnit = new TriggerUnit();

    public PositionTrigger() { }

    public override void InfoGet(string triggerKeyStr, Blueprint.Data.BlueTableRow triggerRowData)
    {
        tempUnit.ID = 0;
        //触发类型
        string triggerType = triggerRowData[2].ToString().ToUpper();
        bool tmpCanBeJudged = true;
        tempUnit.TriggerType = InterData.GetTriggerType(triggerType, ref tmpCanBeJudged);
        // An unknown type requests a stop. In the editor, parsing ends here after logging the cell
        // position; outside the editor it continues.
        if (!tmpCanBeJudged)
        {
            //中断操作
            MotionPlatformData.shouldStop = true;
            if (Motion.MotionPlatform.Motion_Data.isEditor)
            {
                Debug.LogError(triggerRowData.Pos(2));
                return;
            }
        }
        // Shifts the later columns by one, so the names come from columns 4 and 5, the distance
        // from 6 and the tolerance from 7.
        int step = 1;
        // A numeric column 3 starts the exam countdown with that value, while non-numeric text
        // only logs. An empty cell leaves the countdown untouched.
        if (triggerRowData[3].ToString() != string.Empty)
        {
            float tmpNumber = 0;
            if (float.TryParse(triggerRowData[3].ToString(), out tmpNumber))
            {
                ExamControl.triggerTime = true;
                ExamControl.triggerTotalTime = tmpNumber;
            }
            else
            {
                Debug.LogError(triggerRowData.Pos(3) + "，触发的倒计时时间填写错误!");
            }
        }


        string triggerObjName = triggerRowData[3 + step].ToString();
        GameObject obj;
        // Lookups go through a shared name cache. A missing object is cached as null too, so later
        // lookups of that name skip Find and get null.
        if (!TriggerFunctionManager._triggerObjs.ContainsKey(triggerObjName))
        {
            obj = GameObject.Find(triggerObjName);
            TriggerFunctionManager._triggerObjs.Add(triggerObjName, obj);
        }
        else
        {
            obj = TriggerFunctionManager._triggerObjs[triggerObjName];
        }
        if (obj == null)
        {
            Debug.LogError(triggerObjName + "物体在场景中不存在");
        }
        _firstObj = obj;

        triggerObjName = triggerRowData[4 + step].ToString();
        if (!TriggerFunctionManager._triggerObjs.ContainsKey(triggerObjName))
        {
            obj = GameObject.Find(triggerObjName);
            TriggerFunctionManager._triggerObjs.Add(triggerObjName, obj);
        }
        else
        {
            obj = TriggerFunctionManager._triggerObjs[triggerObjName];
        }
        if (obj == null)
        {
            Debug.LogError(triggerObjName + "物体在场景中不存在");
        }
        _secondObj = obj;

        string tmpSecond = triggerRowData[5 + step].ToString();
        float tmpValue = 0f;
        // A failed parse logs and leaves 0 as the target. The tolerance parse reuses the same
        // variable, so its failure also gives 0.
        if (!float.TryParse(tmpSecond, out tmpValue))
        {
            Debug.LogError(tmpSecond + "物体之间目标距离填写错误");
        }
        _targetDistance = tmpValue;

        string tmpThird = triggerRowData[6 + step].ToString();
        if (!float.TryParse(tmpThird, out tmpValue))
        {
            Debug.LogError(tmpThird + "物体之间目标距离的允许误差填写错误");
        }
        _offset = tmpValue;
    }

    public override void SingleTrigger(Event current_event)
    {
        if (_firstObj == null || _secondObj == null) return;
        Vector3 tmpV = _firstObj.transform.position - _secondObj.transform.position;
        Debug.Log("PositionTrigger SingleTrigger:" + Mathf.Abs(tmpV.magnitude - _targetDistance));
        // The tolerance test is strict. With target 1, tolerance 0.05 and distance 1.03, the gap
        // of 0.03 counts, while a tolerance of 0 never matches.
        if (Mathf.Abs(tmpV.magnitude - _targetDistance) < _offset)
        {
            // Time builds up only while in range, and any frame out of range resets it, so the
            // objects must stay in place without a break.
            TriggerManager._triggerTime += Time.deltaTime;
            if (TriggerManager._triggerTime >= TriggerManager._triggerLimitTime)
            {
                Debug.Log("_triggerTime : " + TriggerManager._triggerTime + "," + TriggerManager._triggerLimitTime);
                MotionPlatformData.triggerPlay = false;

                // Resetting the shared timer lets the next trigger start counting from zero.
                TriggerManager._triggerTime = 0f;
            }
        }
        else
        {
            TriggerManager._triggerTime = 0f;
        }
    }

    public override void AfterMotionInvalid(bool triggerFinish)
    {
    }
}
