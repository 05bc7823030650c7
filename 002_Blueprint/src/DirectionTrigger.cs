/*
 * Completes a step once a chosen object's local axis points at a target object and stays on it for
 * TriggerManager._triggerLimitTime seconds. InfoGet reads several settings from the row: an
 * optional countdown, the pointing object, the axis letter, a tolerance and an optional horizontal
 * or vertical mode. It caches looked-up objects in TriggerFunctionManager._triggerObjs.
 * SingleTrigger then tests the look on every call through TriggerDetection.DetectLookAt and adds
 * up the time in the shared TriggerManager._triggerTime.
 */
using UnityEngine;
using Motion.MotionPlatform;

public class DirectionTrigger : TriggerInfo
{
    TriggerUnit tempUnit = new TriggerUnit();
    private GameObject CameraObj;
    private string diretcionString;
    public GameObject TargetObj;
    private float MyOffset;
    private string DirectionString;
  #region InfoGet
    public override void InfoGet(string triggerKeyStr, Blueprint.Data.BlueTableRow triggerRowData)
    {
        tempUnit.ID = 0;
        string TriggerStr = triggerRowData[2].ToString().ToUpper();
        bool isValid = true;
        tempUnit.TriggerType = InterData.GetTriggerType(TriggerStr, ref isValid);
        // An unknown trigger type sets MotionPlatformData.shouldStop. In the editor, parsing also stops
        // here; elsewhere it carries on.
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
        // When column 3 is filled, it turns on the exam countdown with that many seconds.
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

        string CameraObjString = triggerRowData[3 + index].ToString();
        GameObject CamObj;
        // Each object is found once and cached by name, so a name missing from the scene is cached
        // as null as well.
        if (!TriggerFunctionManager._triggerObjs.ContainsKey(CameraObjString))
        {
            CamObj = GameObject.Find(CameraObjString);
            TriggerFunctionManager._triggerObjs.Add(CameraObjString, CamObj);
        }
        else
        {
            CamObj = TriggerFunctionManager._triggerObjs[CameraObjString];
        }
        if (CamObj == null)
        {
            Debug.LogError(CameraObjString + "物体在场景中不存在");
        }
        CameraObj = CamObj;

        // The axis letter selects the object's right (x), up (y) or forward (z) vector.
        // SingleTrigger falls back to forward for any other value.
        diretcionString = triggerRowData[4 + index].ToString().ToLower();
        if (diretcionString != "x" && diretcionString != "y" && diretcionString != "z")
        {
            Debug.LogError(diretcionString + "物体的方向填写错误");
        }

        string targetObjString = triggerRowData[5 + index].ToString();
        GameObject tarObj;
        if (!TriggerFunctionManager._triggerObjs.ContainsKey(targetObjString))
        {
            tarObj = GameObject.Find(targetObjString);
            TriggerFunctionManager._triggerObjs.Add(targetObjString, tarObj);
        }
        else
        {
            tarObj = TriggerFunctionManager._triggerObjs[targetObjString];
        }
        if (tarObj == null)
        {
            Debug.LogError(targetObjString + "物体在场景中不存在");
        }
        TargetObj = tarObj;

        // Column 7 holds the allowed deviation from the line of sight, passed to DetectLookAt as
        // MyOffset.
        string MyOffsetString = triggerRowData[6 + index].ToString();
        if (float.TryParse(MyOffsetString, out MyOffset))
        {

        }
        else
        {
            Debug.LogError("物体位置离相机视线的允许的偏差值出错" + MyOffsetString);
        }

        DirectionString = string.Empty;
        // Column 8 may be absent. Reading it then throws, and the mode stays empty.
        try
        {
            DirectionString = triggerRowData[7 + index].ToString().ToLower();
            if (DirectionString != "horizontal" && DirectionString != "vertical" && DirectionString != string.Empty)
            {
                Debug.LogError("物体位置离相机视线的方向判断字符串填写错误" + DirectionString);
            }
        }
        catch
        {
            DirectionString = string.Empty;
        }
        TriggerManager.triggerUnitList.Add(tempUnit);
    }
    #endregion

    public override void SingleTrigger(Event current_event)
    {
        if (CameraObj == null || TargetObj == null) return;
        Vector3 Diretion = CameraObj.transform.forward;
        if (diretcionString == "x")
        {
            Diretion = CameraObj.transform.right;
        }
        else if (diretcionString == "y")
        {
            Diretion = CameraObj.transform.up;
        }
        // The direction, positions, tolerance and mode are all read on each call, so a moving
        // camera object is followed live.
        bool isLook = TriggerDetection.DetectLookAt(CameraObj.transform.position, Diretion, TargetObj.transform.position, MyOffset, DirectionString);
        if (isLook)
        {
            // Each looking call adds Time.deltaTime. For example, with a limit of 1 s and 0.02 s
            // per call, the 50th consecutive looking call clears triggerPlay.
            TriggerManager._triggerTime += Time.deltaTime;
            if (TriggerManager._triggerTime >= TriggerManager._triggerLimitTime)
            {
                Debug.Log("_triggerTime : " + TriggerManager._triggerTime + "," + TriggerManager._triggerLimitTime);
                MotionPlatformData.triggerPlay = false;
                TriggerManager._triggerTime = 0;
            }
        }
        else
        {
            // Any look away resets the count, so the looking time must be continuous.
            TriggerManager._triggerTime = 0;
        }
    }
	public override void AfterMotionInvalid(bool triggerFinish)
	{
		
	}
}
