/*
 * Turns one spreadsheet trigger row into a TriggerUnit, then checks it each time SingleTrigger is
 * called and clears MotionPlatformData.triggerPlay when the condition is met. InfoGet must run first. It
 * fills tempUnit, adds it to TriggerManager.triggerUnitList and may set the exam countdown and
 * TriggerManager._triggerLimitTime. VALUEOFFSET and VALUESCOPE compare a keyed value with a
 * number. VALUESTRING matches a keyed string against several targets and queues the motions paired
 * with the target that matched.
 */
using UnityEngine;
using Motion.MotionPlatform;
using Blueprint.Data;
using System;

public class ValueOffsetTrigger : TriggerInfo
{
	private TriggerUnit tempUnit = new TriggerUnit();
	public ValueOffsetTrigger()
	{

	}
	public override void InfoGet(string triggerKeyStr, BlueTableRow triggerRowData)
	{
		// Moves the key, target, option and time columns past the countdown in column 3, so they
		// sit in columns 4 to 7.
		int ControllerType = 1;
		string triggerType = triggerRowData[2].ToString().ToUpper();
		// GetTriggerType leaves this true on success and sets it false for an unknown type;
		// outside the editor the method carries on after setting shouldStop.
		bool triggerTypeError = true;
		tempUnit.TriggerType = InterData.GetTriggerType(triggerType, ref triggerTypeError);
		if (!triggerTypeError)
		{
			MotionPlatformData.shouldStop = true;
			if (Motion_Data.isEditor)
			{
				Debug.LogError(triggerRowData.Pos(2));
				return;
			}
		}
		if (triggerRowData[3].ToString() != string.Empty)
		{
			float tmpStartTriggerTime = 0;
			if (float.TryParse(triggerRowData[3].ToString(), out tmpStartTriggerTime))
			{
				ExamControl.triggerTime = true;
				ExamControl.triggerTotalTime = tmpStartTriggerTime;
			}
			else
			{
				Debug.LogError(triggerRowData.Pos(3) + "，触发的倒计时时间填写错误!");
			}
		}
		if (tempUnit.TriggerType[0] == TriggerType.VALUEOFFSET ||
			tempUnit.TriggerType[0] == TriggerType.VALUESCOPE)
		{
			string tmpTriggerKey = triggerRowData[3 + ControllerType].ToString();
			if (tmpTriggerKey == string.Empty)
			{
				tempUnit.TriggerKey = new string[0];
			}
			else
			{
				// Keys and targets are joined with '&', so "a&b" gives two entries, and an empty
				// cell gives an empty array.
				tempUnit.TriggerKey = tmpTriggerKey.Split('&');
			}
			string tmpTriggerOjb = triggerRowData[4 + ControllerType].ToString();
			if (tmpTriggerOjb == string.Empty)
			{
				tempUnit.TriggerOjb = new string[0];
			}
			else
			{
				tempUnit.TriggerOjb = tmpTriggerOjb.Split('&');
			}
			// A target starting with '$' names a variable: the rest of the text is looked up in
			// VariableManager, and its value, split on '&', replaces the literal targets.
			if (tmpTriggerOjb.Length > 0 && tmpTriggerOjb[0] == '$')
			{
				tmpTriggerOjb = VariableManager.GetValue(tmpTriggerOjb.Substring(1)).ToString();
				if (tmpTriggerOjb == string.Empty)
				{
					tempUnit.TriggerOjb = new string[0];
				}
				else
				{
					tempUnit.TriggerOjb = tmpTriggerOjb.Split('&');
				}
			}
		
			//旋转解释时间
			TriggerManager._triggerLimitTime = 3;
			// The hold time defaults to 3 seconds and column 7 can override it; SingleTrigger
			// clears triggerPlay only after the value check has passed for this long.
			if (triggerRowData[6 + ControllerType].ToString() != string.Empty)
			{
				float tmpTime = 0;
				if (float.TryParse(triggerRowData[6 + ControllerType].ToString(), out tmpTime))
				{
					TriggerManager._triggerLimitTime = tmpTime;
				}
				else
				{
					Debug.LogError(triggerRowData.Pos(6 + ControllerType) + "，旋转角度的判断时间填写错误!");
				}
			}
		}
		else if(tempUnit.TriggerType[0] == TriggerType.VALUESTRING)
		{
			string tmpTriggerKey = triggerRowData[3 + ControllerType].ToString();
			if (tmpTriggerKey == string.Empty)
			{
				tempUnit.TriggerKey = new string[0];
			}
			else
			{
				tempUnit.TriggerKey = tmpTriggerKey.Split('&');
			}
			string tmpTriggerOjb = triggerRowData[4 + ControllerType].ToString();
			if (tmpTriggerOjb == string.Empty)
			{
				tempUnit.TriggerOjb = new string[0];
			}
			else
			{
				// Split on '~' like the motions column, so target i pairs with motion group i.
				tempUnit.TriggerOjb = tmpTriggerOjb.Split('~');
			}
		}
		string triggerLongPress = triggerRowData[5 + ControllerType].ToString().ToLower();
		if (tempUnit.TriggerType[0] == TriggerType.VALUESTRING)
		{
			triggerLongPress = triggerRowData[5 + ControllerType].ToString();
			if (triggerLongPress == string.Empty)
			{
				tempUnit.TriggerMotions = new string[0];
			}
			else
			{
				tempUnit.TriggerMotions = triggerLongPress.Split('~');
			}
		}
		else if (triggerLongPress != string.Empty)
		{
			// For the value types column 6 is parsed as a float and passed as the third argument
			// of the detection calls; an empty cell means -1, and text that is not a number throws
			// here.
			tempUnit.TriggerLongPress = float.Parse(triggerLongPress);
		}
		else
		{
			tempUnit.TriggerLongPress = -1;
		}
		TriggerManager.triggerUnitList.Add(tempUnit);
	}
	public override void SingleTrigger(Event current_event)
	{
		if (tempUnit.TriggerType[0] == TriggerType.VALUESTRING)
		{
			for (int i = 0; i < tempUnit.TriggerOjb.Length; i++)
			{
				// Each matching target queues its motions and clears triggerPlay; a miss resets
				// the shared hold timer.
				if (TriggerDetection.DetectString(tempUnit.TriggerKey[0], tempUnit.TriggerOjb[i]))
				{
					string tempValueStr = tempUnit.TriggerMotions[i];
					if (tempValueStr != string.Empty)
					{
						string[] tempMotions = tempValueStr.Split('|');
						Debug.Log(tempUnit.TriggerOjb[i] + "触发的响应" + tempValueStr);
						for (int j = 0; j < tempMotions.Length; j++)
						{
							// Motion keys are scoped to table and row: excelName "Task",
							// mainRowNumber 5 and motion "M1" give "Task_7_M1". The Contains check
							// keeps each key only once.
							string tempMotionKey = MotionPlatformData.excelName + "_" + (MotionPlatformData.mainRowNumber + 2) + "_" + tempMotions[j];
							if (!MotionManager.temporaryMotions.Contains(tempMotionKey))
							{
								MotionManager.temporaryMotions.Add(tempMotionKey);
							}
						}
					}
					MotionPlatformData.triggerPlay = false;
				}
				else
				{
					TriggerManager._triggerTime = 0;
				}
			}
		}
		else if (tempUnit.TriggerType[0] == TriggerType.VALUEOFFSET)
		{
			// Without a Button trigger at the head of the list, the value must pass across calls.
			// deltaTime adds up while it passes and drops to zero on any miss, so a 3 second limit
			// at 60 fps needs about 180 passing frames in a row.
			if (TriggerManager.triggerUnitList[0].TriggerType[0] != TriggerType.Button)
			{
				if (TriggerDetection.DetectValueOffset(tempUnit.TriggerKey[0], float.Parse(tempUnit.TriggerOjb[0]), tempUnit.TriggerLongPress))
				{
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
					TriggerManager._triggerTime = 0;
				}
			}
			else
			{
				// With a Button trigger first in the list, one check decides: a failure marks the
				// input wrong but still clears triggerPlay, and WrongInput blocks later checks.
				if (!ExamClass.WrongInput)
				{
					if (TriggerDetection.DetectValueOffset(tempUnit.TriggerKey[0], float.Parse(tempUnit.TriggerOjb[0]), tempUnit.TriggerLongPress))
					{
						MotionPlatformData.triggerPlay = false;
					}
					else
					{
						ExamClass.WrongInput = true;
						MotionPlatformData.triggerPlay = false;
					}
				}
			}
		}
		else if(tempUnit.TriggerType[0] == TriggerType.VALUESCOPE)
		{
			// Same hold-time and Button rules as VALUEOFFSET, using the scope check instead.
			if (TriggerManager.triggerUnitList[0].TriggerType[0] != TriggerType.Button)
			{
				if (TriggerDetection.DetectValueScope(tempUnit.TriggerKey[0], float.Parse(tempUnit.TriggerOjb[0]), tempUnit.TriggerLongPress))
				{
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
					TriggerManager._triggerTime = 0;
				}
			}
			else
			{
				if (!ExamClass.WrongInput)
				{
					if (TriggerDetection.DetectValueScope(tempUnit.TriggerKey[0], float.Parse(tempUnit.TriggerOjb[0]), tempUnit.TriggerLongPress))
					{
						MotionPlatformData.triggerPlay = false;
					}
					else
					{
						ExamClass.WrongInput = true;
						MotionPlatformData.triggerPlay = false;
					}
				}
			}
		}
	}

	public override void AfterMotionInvalid(bool triggerFinish)
	{
	}
}
