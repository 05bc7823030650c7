/*
 * Sets up fault picking. InfoGet registers a unit for the row's object and records it as the
 * correct fault when the next column reads true, while tempUnit lists every key of
 * TroubleManager.troubleDic and gets a dynamic collider for each. A left double-click then
 * raycasts from the ray camera; if the hit object is one of those keys and is not yet in
 * checkedTroubleList, its name and GUI-space mouse position go to TroubleUI.
 */
using UnityEngine;
using Blueprint.Data;
using System.Collections.Generic;
using Motion.MotionPlatform;

public class CheckTroubleTrigger : TriggerInfo
{
    Camera rayCamera;

    TriggerUnit tempUnit = new TriggerUnit();
    TriggerUnit registeredUnit = new TriggerUnit();

    public override void InfoGet(string triggerKeyStr, BlueTableRow tmpDataRow)
    {
        int n = 1;
        tempUnit.ID = 0;
        bool flag = true;
        string triggerType = tmpDataRow[2].ToString().ToUpper();
        tempUnit.TriggerType = InterData.GetTriggerType(triggerType, ref flag);
        // The type parsed from column 2 is replaced, so this trigger always reacts to MouseDown.
        tempUnit.TriggerType = new TriggerType[] { TriggerType.MouseDown };

        string objNameStr = tmpDataRow[3 + n].ToString();

        string isCorrect = tmpDataRow[4 + n].ToString();
        if (isCorrect.ToLower()=="true")
        {
            TroubleManager.currentConrrectOBJ = objNameStr;
        }
        registeredUnit = tempUnit;

        registeredUnit.TriggerOjb = new string[] { objNameStr };

        // The fault list is read from troubleDic when InfoGet runs, so faults added later cannot
        // be picked through this unit.
        tempUnit.TriggerOjb = new List<string>(TroubleManager.troubleDic.Keys).ToArray();

        for (int i = 0; i < tempUnit.TriggerOjb.Length;++i)
        {
            TriggerManager.AddDynamicCollider(tempUnit.TriggerOjb[i]);
        }

        TriggerManager.triggerUnitList.Add(registeredUnit);
    }
    public override void SingleTrigger(Event current_event)
    {
        if (current_event.type == EventType.mouseDown)
        {
            if (current_event.clickCount == 2)
            {
                // Button 0 is the left mouse button; single clicks and other buttons are ignored.
                if (current_event.button.ToString() == "0")
                {
                    MouseEvent(tempUnit);
                }
            }


        }

    }

    private void MouseEvent(TriggerUnit trigger_unit)
    {
        if (trigger_unit.TriggerOjb != null && trigger_unit.TriggerOjb.Length > 0)
        {

            GameObject ray_collision_obj = RayCollision();
            if (ray_collision_obj)
            {
                for (int i = 0; i < trigger_unit.TriggerOjb.Length; i++)
                {
                    if (trigger_unit.TriggerOjb[i] == ray_collision_obj.name && !TroubleManager.checkedTroubleList.Contains(tempUnit.TriggerOjb[i]))
                    {
                        // Input.mousePosition has its origin at the bottom left and GUI has it at
                        // the top left, so y is flipped: at a screen height of 1080, a mouse y of
                        // 100 becomes 980.
                        Vector2 mouseP = new Vector2(Input.mousePosition.x, Screen.height-Input.mousePosition.y);
                        TroubleUI.AddTroubleTriggerObj(trigger_unit.TriggerOjb[i],mouseP);
                        break;
                    }
                }
            }
        }
        else
        {
            // With no fault objects listed, the click only clears MotionPlatformData.triggerPlay.
            MotionPlatformData.triggerPlay = false;
        }
    }
    private GameObject RayCollision()
    {
        rayCamera = CameraObserver.GetRayCamera();

        Ray ray = rayCamera.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;

        if (Physics.Raycast(ray, out hit))
        {
            return hit.collider.gameObject;
        }
        // Null when the ray hits no collider, which MouseEvent treats as no pick.
        return null;
    }

    public override void AfterMotionInvalid(bool triggerFinish)
    { }
}
