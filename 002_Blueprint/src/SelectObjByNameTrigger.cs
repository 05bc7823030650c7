/*
 * Asks the trainee to find an object by name and double-click it. InfoGet opens the pick UI,
 * registers colliders for the target objects and adds its unit to TriggerManager's list.
 * SingleTrigger checks each left double-click by raycasting from the ray camera and comparing the
 * hit with the first target.
 */
using UnityEngine;
using System;
using Motion.MotionPlatform;

public class SelectObjByNameTrigger : TriggerInfo {
    private Camera rayCamera;
    private TriggerUnit tempUnit = new TriggerUnit();

    public SelectObjByNameTrigger()
    {

    }

    public override void InfoGet(string triggerKeyStr, Blueprint.Data.BlueTableRow tmpDataRow)
    {
        int step = 1;
        tempUnit.ID = 0;
        tempUnit.TriggerType = new TriggerType[] { TriggerType.MouseDown };

        // Column 4 is the group name and column 6 the correct answer for the UI. Column 5 holds
        // the comma-separated targets.
        string groupName = tmpDataRow[3 + step].ToString();
        string right = tmpDataRow[5 + step].ToString();
        TriggerSelectUI.StartSelectOBJ(groupName, right);

        string tmpTriString = tmpDataRow[4 + step].ToString();
        // Empty text gives an empty array rather than one empty name, so no collider is requested
        // for an empty name.
        if (tmpTriString == string.Empty)
        {
            tempUnit.TriggerOjb = new string[0];
        }
        else
        {
            tempUnit.TriggerOjb = tmpTriString.Split(',');
        }
        for (int i = 0; i < tempUnit.TriggerOjb.Length; i++)
        {
            TriggerManager.AddDynamicCollider(tempUnit.TriggerOjb[i]);
        }
        TriggerManager.triggerUnitList.Add(tempUnit);
    }

    public override void SingleTrigger(Event current_event)
    {
        if (current_event.type == EventType.MouseDown)
        {
            if (current_event.clickCount == 2)
            {
                // button is an int, so the string '0' means the left button. Only the second click
                // of a double-click counts.
                if (current_event.button.ToString() == "0")
                {
                    MouseEvent(tempUnit);
                }
            }
        }
    }

    #region 鼠标触发
    private void MouseEvent(TriggerUnit trigger_unit)
    {
        // With no targets, any double-click ends the trigger at once.
        if (trigger_unit.TriggerOjb != null && trigger_unit.TriggerOjb.Length > 0)
        {
            GameObject tmpGameObj = RayCollision();
            // A click that hits nothing is ignored and the trigger stays active.
            if (tmpGameObj)
            {
                // Only the first name is compared, even when several targets were given colliders.
                if (trigger_unit.TriggerOjb[0] == tmpGameObj.name)
                {
                    MotionPlatformData.triggerPlay = false;
                    Debug.Log("操作得分");
                    TriggerSelectUI.ExitSelectOBJ();
                    // triggerPlay was just cleared, so this passes true.
                    FuncPara.Main_GameObject.GetComponent<ExerciseTips>().StartExerciseTips(!MotionPlatformData.triggerPlay);
                }
                else
                {
                    // Outside tips mode, a wrong pick is recorded as a wrong input and ends the
                    // trigger. In tips mode the trigger stays open and tips are shown with the
                    // negated flag.
                    if (!ExerciseTips.IsExerciseTips())
                    {
                        ExamClass.WrongInput = true;
                        ExamClass.HaveInput = true;// 有错误输入
                        MotionPlatformData.triggerPlay = false;
                        Debug.Log("操作不得分");
                        TriggerSelectUI.ExitSelectOBJ();
                    }
                    else
                    {
                        FuncPara.Main_GameObject.GetComponent<ExerciseTips>().StartExerciseTips(!MotionPlatformData.triggerPlay);
                    }
                }
            }
        }
        else
        {
            MotionPlatformData.triggerPlay = false;
        }
    }

    GameObject RayCollision()
    {
        rayCamera = CameraObserver.GetRayCamera();
        RaycastHit hit;
        Ray ray = rayCamera.ScreenPointToRay(Input.mousePosition);
        if (Physics.Raycast(ray, out hit))
        {
            // The first collider hit is used, so any object in front of the target blocks it.
            return hit.collider.gameObject;
        }
        else
        {
            return null;
        }
    }
    #endregion

    public override void AfterMotionInvalid(bool triggerFinish)
	{
    }
}
