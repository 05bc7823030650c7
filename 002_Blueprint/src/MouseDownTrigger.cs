/*
 * Handles the general input step types: single and double clicks, mouse-up, directional drags, the
 * scroll wheel, key presses and releases, two-button and two-key combinations, and tool selection.
 * InfoGet reads the row into tempUnit: the key list, target parts, long-press value, drag
 * direction and hold times. It also sets shared state such as TriggerManager._triggerLimitTime and
 * the tool panel. SingleTrigger dispatches each event by TriggerType[0], and by TriggerType[1] for
 * combinations, to MouseEvent, DragEvent or KeyboardEvent. These end the step by clearing
 * MotionPlatformData.triggerPlay.
 */
using System.Collections.Generic;
using UnityEngine;
using Motion.MotionPlatform;

public class MouseDownTrigger : TriggerInfo
{
	Camera rayCamera;
	/// <summary>
	/// The expected drag direction in GUI screen space, where y points down. It is fixed at
	/// mouse-down.
	/// </summary>
	Vector2 _refDirection = Vector3.zero;
	/// <summary>
	/// The mouse position at the start of the drag; all later movement is measured from this point.
	/// </summary>
	Vector2 _mouseStart = Vector3.zero;
	/// <summary>
	/// Counts drag events since mouse-down. The angle is only tested from the fifth drag event
	/// onward.
	/// </summary>
	int _dragCount;
	/// <summary>
	/// The largest angle, in degrees, between the drag and the expected direction that still counts
	/// as a match.
	/// </summary>
	float _angleDiff = 45;
	/// <summary>
	/// Set at mouse-down when the press lands on a listed part, or when no parts are listed. Drag
	/// events are ignored while it is false.
	/// </summary>
	bool _isDragAllow;
	/// <summary>
	/// Stops a second delay coroutine from starting for the same step; only InfoGet resets it.
	/// </summary>
	bool mouseDownThreadStarted = false;
	float _keyHoldStart = -1;
	TriggerUnit tempUnit = new TriggerUnit();
    public override void InfoGet(string triggerKeyStr, Blueprint.Data.BlueTableRow triggerRowData)
    {
        tempUnit.ID = 0;
        string TriggerStr = triggerRowData[2].ToString().ToUpper();
        bool isValid = true;
        tempUnit.TriggerType = InterData.GetTriggerType(TriggerStr, ref isValid);
        if (!isValid)
        {
            MotionPlatformData.shouldStop = true;
            if (Motion.MotionPlatform.Motion_Data.isEditor)
            {
                Debug.LogError(triggerRowData.Pos(2));
                return;
            }
        }
        int index = 1;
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

        // Keys are lower-cased and separated by '&', one key per trigger type. Mouse buttons are
        // written "0", "1" or "2", keys as KeyCode names such as "space", and tools by their names
        // for TOOLSELECT.
        string objsKey = triggerRowData[3 + index].ToString().ToLower();
        if (objsKey == string.Empty)
        {
            tempUnit.TriggerKey = new string[] { };
        }
        else
        {
            tempUnit.TriggerKey = objsKey.Split('&');
        }

        // For tool selection, the keys are handed to the tool panel as the tools to show.
        if (tempUnit.TriggerType[0] == TriggerType.TOOLSELECT)
        {
            ToolSystem systemTools = FuncPara.Main_GameObject.GetComponent<ToolSystem>();
            systemTools.startShow(tempUnit.TriggerKey);
        }

        string objGroup = triggerRowData[4 + index].ToString();
        if (objGroup == string.Empty)
        {
			tempUnit.TriggerOjb = new string[] {  };
        }
        else
        {
            tempUnit.TriggerOjb = objGroup.Split('&');
        }
        // Every listed part gets a dynamic collider so that RayCollision can hit it.
        for (int i = 0; i < tempUnit.TriggerOjb.Length; i++)
        {
            TriggerManager.AddDynamicCollider(tempUnit.TriggerOjb[i]);
        }
        // Each Button-type entry takes the key at the same position, upper-cased. A missing key
        // throws, logs an error and returns before the unit is registered.
        for (int i = 0; i < tempUnit.TriggerType.Length; i++)
        {
            if (i == 0)
            {
                tempUnit.BtnFuncList = new List<string>();
            }
            if (tempUnit.TriggerType[i] == TriggerType.Button)
            {
                try
                {
                    tempUnit.BtnFuncList.Add(tempUnit.TriggerKey[i].ToUpper());
                }
                catch
                {
                    Debug.LogError(triggerRowData.Pos(4 + index) + "，Key的个数要与触发类型的个数一致!");
                    return;
                }
            }
        }
        // The long-press value becomes -1 when the column is empty. VALUESTRING rows leave it
        // untouched.
        string longPressString = triggerRowData[5 + index].ToString().ToLower();
        if (tempUnit.TriggerType[0] != TriggerType.VALUESTRING)
        {
            if (longPressString != string.Empty)
            {
                tempUnit.TriggerLongPress = float.Parse(longPressString);
            }
            else
            {
                tempUnit.TriggerLongPress = -1;
            }
        }
        bool isDirectionValid = true;
        // Drag rows need column 7 as a vector. A missing or invalid value sets
        // MotionPlatformData.shouldStop.
        if (tempUnit.TriggerType[0] == TriggerType.MouseDrag)
        {
            if (triggerRowData.Table.ColumnCount > 7)
            {
                tempUnit.DragDirection = Motion_Compute.Vector3Conversion(triggerRowData[6 + index].ToString(), ref isDirectionValid);
            }
            else
            {
                isDirectionValid = false;
            }
            if (!isDirectionValid)
            {
                MotionPlatformData.shouldStop = true;
                if (Motion.MotionPlatform.Motion_Data.isEditor)
                {
                    Debug.LogError(triggerRowData.Pos(6 + index) + ", 拖拽TRIGGER功能下拖拽方向填写错误!");
                }
            }
        }

        // Key-down rows read an optional hold time from column 7. Reading past the end of the row
        // throws and leaves the limit at 0, which makes the trigger instant.
        if (tempUnit.TriggerType[0] == TriggerType.KeyDown)
        {
            TriggerManager._triggerLimitTime = 0;
            try
            {
                if (triggerRowData[6 + index].ToString() != string.Empty)
                {
                    float time = 0;
                    if (float.TryParse(triggerRowData[6 + index].ToString(), out time))
                    {
                        TriggerManager._triggerLimitTime = time;
                    }
                    else
                    {
                        Debug.LogError(triggerRowData.Pos(6 + index) + "，键盘按键点击的持续时间填写错误!");
                    }
                }
            }
            catch
            {
                TriggerManager._triggerLimitTime = 0;
            }
        }
        
        // Mouse-down and scroll rows take their delay from column 8 instead.
        if (tempUnit.TriggerType[0] == TriggerType.MouseDown || tempUnit.TriggerType[0] == TriggerType.ScrollWheel)
        {
            TriggerManager._triggerLimitTime = 0;
            try
            {
                if (triggerRowData[7 + index].ToString() != string.Empty)
                {
                    float time = 0;
                    if (float.TryParse(triggerRowData[7 + index].ToString(), out time))
                    {
                        TriggerManager._triggerLimitTime = time;
                    }
                    else
                    {
                        Debug.LogError(triggerRowData.Pos(7 + index) + "，键盘按键点击的持续时间填写错误!");
                    }
                }
            }
            catch
            {
                TriggerManager._triggerLimitTime = 0;
            }
        }
        TriggerManager.triggerUnitList.Add(tempUnit);
		// Reset for each step so that the next delayed click can start a coroutine.
		mouseDownThreadStarted = false;
    }

    /// <summary>
    /// Runs as a coroutine on the main thread. It waits for the limit in seconds (a limit of 2
    /// gives 2 s), then tests the click and clears the limit.
    /// </summary>
    System.Collections.IEnumerator MouseDownThread(object tmpTime)
    {
        yield return new WaitForSeconds(float.Parse(tmpTime.ToString()));
        MouseEvent(tempUnit);
        TriggerManager._triggerLimitTime = 0;
    }
    public override void SingleTrigger(Event current_event)
    {
        // With a single trigger type, the event is compared against TriggerKey[0] only.
        if (tempUnit.TriggerType.Length == 1)
        {
            if (tempUnit.TriggerType[0] == TriggerType.MouseDown || tempUnit.TriggerType[0] == TriggerType.MouseDown2)
            {
                if (current_event.type == EventType.MouseDown)
                {
                    // clickCount separates a single click (MouseDown) from a double click
                    // (MouseDown2).
                    if (current_event.clickCount == 1 && tempUnit.TriggerType[0] == TriggerType.MouseDown)
                    {
                        // Event.button is an int, so its text "0", "1" or "2" is compared with the
                        // key.
                        if (current_event.button.ToString() == tempUnit.TriggerKey[0])
                        {
							// A positive limit delays the check by that many seconds in a coroutine
							// instead of testing at once.
							if (TriggerManager._triggerLimitTime > 0)
							{
								if(!mouseDownThreadStarted)
								{
                                    StartCoroutine(MouseDownThread(TriggerManager._triggerLimitTime));
                                    mouseDownThreadStarted = true;
								}
							}
                           else
                            {
                                MouseEvent(tempUnit);
                            }
                        }
                    }
                    else if (current_event.clickCount == 2 && tempUnit.TriggerType[0] == TriggerType.MouseDown2)
                    {
                        if (current_event.button.ToString() == tempUnit.TriggerKey[0])
                        {
                            MouseEvent(tempUnit);
                        }
                    }
                }
            }
            else if (tempUnit.TriggerType[0] == TriggerType.MouseUp)
            {
                if (current_event.type == EventType.MouseUp && current_event.clickCount == 1)
                {
                    if (current_event.button.ToString() == tempUnit.TriggerKey[0])
                    {
                        MouseEvent(tempUnit);
                    }
                }
            }
            else if (tempUnit.TriggerType[0] == TriggerType.MouseDrag)
            {
                // Every drag phase reaches DragEvent, which tracks the press, the drag and the
                // release itself.
                if (current_event.button.ToString() == tempUnit.TriggerKey[0])
                {
                    DragEvent(current_event, tempUnit);
                }
            }
            else if (tempUnit.TriggerType[0] == TriggerType.ScrollWheel)
            {
                // A scroll completes the step through MouseEvent, so the pointer must also rest
                // over a listed part if any are configured.
                if (current_event.type == EventType.scrollWheel)
                {                    
                    if (TriggerManager._triggerLimitTime > 0)
                    {
                        if (!mouseDownThreadStarted)
                        {
                            StartCoroutine(MouseDownThread(TriggerManager._triggerLimitTime));
                            mouseDownThreadStarted = true;
                        }
                    }
                    else
                    {
                        MouseEvent(tempUnit);
                    }
                }
            }
            else if (tempUnit.TriggerType[0] == TriggerType.KeyDown)
            {
                if (current_event.type == EventType.KeyDown)
                {
                    if (current_event.keyCode.ToString().ToLower() == tempUnit.TriggerKey[0])
                    {
                        // A held key keeps sending KeyDown events, and each one measures the
                        // time since the first. For example, with a limit of 1 s, the step
                        // completes on the first event at least 1 s after the press.
                        if (TriggerManager._triggerLimitTime > 0)
                        {
                            if (_keyHoldStart < 0)
                            {
                                _keyHoldStart = Time.time;
                            }
                            TriggerManager._triggerTime = Time.time - _keyHoldStart;
                            if (TriggerManager._triggerTime >= TriggerManager._triggerLimitTime)
                            {
                                KeyboardEvent(tempUnit);
                                Debug.Log("_triggerTime : " + TriggerManager._triggerTime + "," + TriggerManager._triggerLimitTime);
                                TriggerManager._triggerTime = 0;
                                _keyHoldStart = -1;
                            }
                        }
                        else
                        {
                            KeyboardEvent(tempUnit);
                        }
                    }
                }
                else if (current_event.type == EventType.KeyUp)
                {
                    // Releasing any key resets the hold time, so the press must be continuous.
                    TriggerManager._triggerTime = 0;
                    _keyHoldStart = -1;
                }
            }
            else if (tempUnit.TriggerType[0] == TriggerType.KeyUp)
            {
                if (current_event.type == EventType.KeyUp)
                {
                    if (current_event.keyCode.ToString().ToLower() == tempUnit.TriggerKey[0])
                    {
                        KeyboardEvent(tempUnit);
                    }
                }
            }
			else if (tempUnit.TriggerType [0] == TriggerType.TOOLSELECT) {				
				// Tool selection is polled: the step completes once ToolSystem reports that the
				// right tool was picked.
				if (ToolSystem.selectRightTools) {
					MotionPlatformData.triggerPlay = false;
				}
			}
        }
        else if (tempUnit.TriggerType.Length > 1)
        {
            // With two trigger types, the first input must be held while the second changes state
            // in this frame. Mouse keys must parse as button numbers, or the event is ignored.
            if (tempUnit.TriggerType[0] == TriggerType.MouseDown || tempUnit.TriggerType[0] == TriggerType.MouseUp)
            {
                int firstMouseButton = 0;
                try
                {
                    firstMouseButton = int.Parse(tempUnit.TriggerKey[0]);
                }
                catch
                {
                    return;
                }
                int secondMouseButton = 0;
                try
                {
                    secondMouseButton = int.Parse(tempUnit.TriggerKey[1]);
                }
                catch
                {
                    return;
                }
                if (tempUnit.TriggerType[1] == TriggerType.MouseDown)
                {                   
                    // For example, keys "0&1" need the left button held while the right button
                    // goes down.
                    if (Input.GetMouseButton(firstMouseButton) && Input.GetMouseButtonDown(secondMouseButton))
                    {
                        if (TriggerManager._triggerLimitTime > 0)
                        {
                            if (!mouseDownThreadStarted)
                            {
                                StartCoroutine(MouseDownThread(TriggerManager._triggerLimitTime));
                                mouseDownThreadStarted = true;
                            }
                        }
                        else
                        {
                            MouseEvent(tempUnit);
                        }
                    }
                }
                else if (tempUnit.TriggerType[1] == TriggerType.MouseUp)
                {
                    if (Input.GetMouseButton(firstMouseButton) && Input.GetMouseButtonUp(secondMouseButton))
                    {
                        MouseEvent(tempUnit);
                    }
                }
            }
            else if (tempUnit.TriggerType[0] == TriggerType.KeyDown || tempUnit.TriggerType[0] == TriggerType.KeyUp)
            {
                if (tempUnit.TriggerType[1] == TriggerType.KeyDown)
                {
                    // Key names go to Input.GetKey(string). For example, "left ctrl&c" needs left
                    // Ctrl held while C is pressed.
                    if (Input.GetKey(tempUnit.TriggerKey[0].ToLower()) && Input.GetKeyDown(tempUnit.TriggerKey[1].ToLower()))
                    {
                        KeyboardEvent(tempUnit);
                    }
                }
                else if (tempUnit.TriggerType[1] == TriggerType.KeyUp)
                {
                    if (Input.GetKey(tempUnit.TriggerKey[0].ToLower()) && Input.GetKeyUp(tempUnit.TriggerKey[1].ToLower()))
                    {
                        KeyboardEvent(tempUnit);
                    }
                }
            }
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
        // With no parts configured, any matching input completes the step. Otherwise the ray hit
        // must carry one of the listed names.
        if (trigger_unit.TriggerOjb != null && trigger_unit.TriggerOjb.Length > 0)
        {
			GameObject obj = RayCollision();
            if (obj)
            {
                for (int i = 0; i < trigger_unit.TriggerOjb.Length; i++)
                {
					Debug.Log ("目标物体:" + trigger_unit.TriggerOjb [i] + ",当前点击物体" + obj.name +","+(trigger_unit.TriggerOjb[i] == obj.name));
					if (trigger_unit.TriggerOjb [i] == obj.name) {
						MotionPlatformData.triggerPlay = false;
						break;
					}
                }
            }
        }
		else {
			MotionPlatformData.triggerPlay = false;
		}
		// Always reports to ExerciseTips, passing true once triggerPlay has been cleared.
		FuncPara.Main_GameObject.GetComponent<ExerciseTips>().StartExerciseTips(!MotionPlatformData.triggerPlay);
	}
    void DragEvent(Event current_event, TriggerUnit trigger_unit)
    {
        if (current_event.isMouse && current_event.type == EventType.MouseDown)
        {
            _isDragAllow = false;
            Transform dragTransform = null;
            rayCamera = CameraObserver.GetRayCamera();
            // The press must land on a listed part for the drag to count. If no parts are listed,
            // a press anywhere allows it.
            if (trigger_unit.TriggerOjb != null && trigger_unit.TriggerOjb.Length > 0)
            {
				GameObject obj = RayCollision();
                if (obj)
                {
                    for (int i = 0; i < trigger_unit.TriggerOjb.Length; i++)
                    {
                        if (obj.name == trigger_unit.TriggerOjb[i])
                        {
                            _isDragAllow = true;
                            dragTransform = obj.transform;
                            break;
                        }
                    }
                }
            }
            else
            {
                _isDragAllow = true;
            }
            if (_isDragAllow)
            {
                _dragCount = 0;
                _mouseStart = current_event.mousePosition;
                if (dragTransform)
                {
                    // Projects the part's origin and the point DragDirection away from it in the
                    // part's local space, so the expected direction follows the part's rotation on
                    // screen.
                    Vector3 stPos = rayCamera.WorldToScreenPoint(dragTransform.position);
                    Vector3 edPos = rayCamera.WorldToScreenPoint(dragTransform.TransformPoint(trigger_unit.DragDirection));
                    _refDirection.x = edPos.x - stPos.x;
                    // WorldToScreenPoint y grows upward while Event.mousePosition y grows
                    // downward, hence the sign flip. For example, stPos (100,100) and edPos
                    // (100,150) give (0,-50), which is an upward drag on screen.
                    _refDirection.y = -(edPos.y - stPos.y);
                }
                else
                {
                    // With no part hit, the x and y of DragDirection are used directly as the
                    // screen direction.
                    _refDirection.x = trigger_unit.DragDirection.x;
                    _refDirection.y = trigger_unit.DragDirection.y;
                }
            }
        }
        else if (current_event.isMouse && current_event.type == EventType.MouseDrag)
        {
            if (_isDragAllow)
            {
                _dragCount += 1;
                if (_dragCount >= 5)
                {
                    // Example: a reference of (50,0) and a move from (200,300) to (240,310) give
                    // about 14 degrees, which is within 45, so the step completes.
                    float mouseAngle = Vector2.Angle(_refDirection, current_event.mousePosition - _mouseStart);
                    if (mouseAngle <= _angleDiff)
                    {
                        MotionPlatformData.triggerPlay = false;
                    }
                }
            }
        }
        else if (current_event.isMouse && current_event.type == EventType.MouseUp)
        {
            // Releasing the mouse ends the drag; a new press is needed before drag events count
            // again.
            _isDragAllow = false;
            _dragCount = 0;
        }
    }
    /// <summary>
    /// Key inputs have no target part, so a matching key always completes the step.
    /// </summary>
    void KeyboardEvent(TriggerUnit trigger_unit)
    {
        MotionPlatformData.triggerPlay = false;
    }
}
