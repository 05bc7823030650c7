/*
 * Keeps one object within a radius of another. InfoGet reads the trigger type, the limited
 * object's name, the target's name and a distance from the row, looks both objects up through the
 * shared _triggerObjs cache and registers the unit. Each SingleTrigger call then moves the limited
 * object toward the target when they are farther apart than the distance.
 */
using UnityEngine;
using Blueprint.Data;
using Motion.MotionPlatform;


public class CircleRegionTrigger : TriggerInfo
{

    GameObject limitObj;
    GameObject targetObj;
    float limitDistance;

    TriggerUnit tempUnit = new TriggerUnit();
    public override void InfoGet(string triggerKeyStr, BlueTableRow triggerRowData)
    {
        tempUnit.ID = 0;
        string type = triggerRowData[2].ToString().ToUpper();
        bool flag = true;
        tempUnit.TriggerType = InterData.GetTriggerType(type, ref flag);
        // A bad trigger type stops the motion; only in the editor does it also log and skip the
        // rest of the setup.
        if (!flag)
        {
            MotionPlatformData.shouldStop = true;
            if (Motion.MotionPlatform.Motion_Data.isEditor)
            {
                Debug.LogError(triggerRowData.Pos(2) + "，获取触发类型错误！");
                return;
            }
        }
        int n = 1;
        string limitName = triggerRowData[3 + n].ToString();
        // A name missing from the scene is cached as null, so later rows with the same name also
        // get null without searching again.
        if (!TriggerFunctionManager._triggerObjs.ContainsKey(limitName))
        {
            limitObj = GameObject.Find(limitName);
            TriggerFunctionManager._triggerObjs.Add(limitName, limitObj);
        }
        else
        {
            limitObj = TriggerFunctionManager._triggerObjs[limitName];
        }
        if (limitObj == null)
        {
            Debug.LogError(limitName + "物体在场景中不存在");
        }

        string targetObjName = triggerRowData[4 + n].ToString();
        if (!TriggerFunctionManager._triggerObjs.ContainsKey(targetObjName))
        {
            targetObj = GameObject.Find(targetObjName);
            TriggerFunctionManager._triggerObjs.Add(targetObjName, targetObj);
        }
        else
        {
            targetObj = TriggerFunctionManager._triggerObjs[targetObjName];
        }
        if (targetObj == null)
        {
            Debug.LogError(targetObjName + "物体在场景中不存在");
        }
        
        string limitDistanceString = triggerRowData[5 + n].ToString();
        // On a parse failure limitDistance is left at 0.
        if (!float.TryParse(limitDistanceString, out limitDistance))
        {
            Debug.LogError("限制物体的距离填写错误" + limitDistanceString);
        }
        TriggerManager.triggerUnitList.Add(tempUnit);

    }

    public override void SingleTrigger(Event current_event)
    {
        if (limitObj == null || targetObj == null)
        {
            return;
        }
        Vector3 displayDistance = targetObj.transform.position-limitObj.transform.position;
        // Example: a target 5 units away with a limit of 3 translates the limited object by a
        // vector of length 2 along that offset.
        if (displayDistance.magnitude>limitDistance)
        {
            limitObj.transform.Translate( displayDistance.normalized*(displayDistance.magnitude-limitDistance), Space.World);
        }
     }
    public override void AfterMotionInvalid(bool triggerFinish)
    { 

    }
}
