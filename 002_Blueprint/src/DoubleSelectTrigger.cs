/*
 * Completes a step when the learner holds either Ctrl key and left-clicks two different parts from
 * the configured list. InfoGet registers the '&'-separated part names and gives each part a
 * dynamic collider. SingleTrigger passes single left clicks made with Ctrl held to MouseEvent.
 * MouseEvent remembers the first matching part in ctrlObj and clears MotionPlatformData.triggerPlay when a
 * second, differently named listed part is hit.
 */
using UnityEngine;
using Motion.MotionPlatform;

public class DoubleSelectTrigger : TriggerInfo
{
	Camera rayCamera;
	/// <summary>
	/// Holds the name of the first part picked during the current Ctrl hold; an empty string means
	/// no part has been picked yet.
	/// </summary>
	string ctrlObj;
	TriggerUnit tempUnit = new TriggerUnit();
	public override void InfoGet(string triggerKeyStr, Blueprint.Data.BlueTableRow triggerRowData)
	{
		tempUnit.ID = 0;
		string TriggerStr = triggerRowData[2].ToString().ToUpper();
		bool isValid = true;
		tempUnit.TriggerType = InterData.GetTriggerType(TriggerStr, ref isValid);
		int index = 1;
        // When column 3 is filled, it starts the exam countdown; text that is not a number only
        // logs an error.
        if (triggerRowData[3].ToString() != string.Empty)
        {
            float time = 0;
            if (float.TryParse(triggerRowData[3].ToString(), out time))
            {
                ExamControl.triggerTime = true;
                ExamControl.triggerTotalTime = time;
            }
            else
            {
                Debug.LogError(triggerRowData.Pos(3) + "，触发的倒计时时间填写错误!");
            }
        }
		string objsKey = triggerRowData [3 + index].ToString();
		if (objsKey == string.Empty) 
		{
			tempUnit.TriggerOjb = new string[] {  };
		}
		else
		{
			tempUnit.TriggerOjb = objsKey.Split('&');
		}
		for (int i = 0; i < tempUnit.TriggerOjb.Length; i++) {
			TriggerManager.AddDynamicCollider (tempUnit.TriggerOjb [i]);
		}
		ctrlObj = string.Empty;
		TriggerManager.triggerUnitList.Add (tempUnit);
    }

    public override void SingleTrigger(Event current_event)
    {
        if (Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl))
        {
            if (current_event.clickCount == 1)
            {
                // Event.button is an int, so the text "0" means the left mouse button.
                if (current_event.button.ToString() == "0")
                {
                    MouseEvent(tempUnit);
                }
            }
        }
        // Releasing Ctrl clears the first pick, so both parts must be selected within a single
        // hold.
        if (Input.GetKeyUp(KeyCode.LeftControl) || Input.GetKeyUp(KeyCode.RightControl))
        {
            ctrlObj = string.Empty;
        }
    }

    
	public override void AfterMotionInvalid(bool triggerFinish)
	{
		
	}
	GameObject RayCollision()
	{
		rayCamera = CameraObserver.GetRayCamera();
		Ray ray = rayCamera.ScreenPointToRay(Input.mousePosition);
		RaycastHit hit;
		if (Physics.Raycast(ray, out hit))
			return hit.collider.gameObject;
		else
			return null;
	}

	void MouseEvent(TriggerUnit trigger_unit)
	{
        if (trigger_unit.TriggerOjb != null && trigger_unit.TriggerOjb.Length > 0)
        {
			GameObject obj = RayCollision();
            if (obj)
            {
                for (int i = 0; i < trigger_unit.TriggerOjb.Length; i++)
                {
                    if (trigger_unit.TriggerOjb[i] == obj.name)
                    {
                        if (ctrlObj == string.Empty)
                        {
                            ctrlObj = obj.name;
                        }
                        else
                        {
                            // Clicking the same part again keeps waiting. For example, A then A
                            // does nothing, while A then B completes the step.
                            if (obj.name != ctrlObj)
                            {
								MotionPlatformData.triggerPlay = false;
                            }
                        }
                        break;
                    }
                }
            }
        }
        else
        {
            // With no parts configured, any Ctrl-click completes the step.
            MotionPlatformData.triggerPlay = false;
        }
	}
}
