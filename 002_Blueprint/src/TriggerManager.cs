/*
 * The driver of the learner's triggers, on the main object (MainScript). MotionManager's
 * TriggerCoroutine registers a TRIGGER cell's triggers through TriggerFunctionManager.TriggerFunction
 * and waits while MotionPlatformData.triggerPlay is set; each OnGUI pass meanwhile hands the frame's
 * Event to the SingleTrigger of every registered trigger, and the one whose action is done clears
 * triggerPlay. When the step's first unit is a panel button (TriggerType.Button), the other
 * triggers are judged once, when that button is pressed (GUIButtonEvent), and the press ends the
 * step. The trigger classes register their units (triggerUnitList), get colliders for their parts
 * (AddDynamicCollider) and share the hold time of a held trigger (_triggerTime against
 * _triggerLimitTime). TriggerStart begins a step, TriggerEnd ends it: the units, the added
 * colliders, the times and the hint are cleared, and a finished step of an exam is scored
 * (ExamControl.StepFinish). TriggerObjectHint highlights the step's trigger objects (or takes the
 * highlight off), and marks the step as hinted.
 */
using System.Collections.Generic;
using UnityEngine;
using Motion.MotionPlatform;

public class TriggerManager : MonoBehaviour
{
	public static List<TriggerUnit> triggerUnitList = new List<TriggerUnit>();
	/// <summary>
	/// 持续触发已用的时间与所需的时间
	/// </summary>
	public static float _triggerTime = 0f;
	public static float _triggerLimitTime = 0f;
	/// <summary>
	/// 为触发物体临时添加的碰撞体，步骤结束时删除
	/// </summary>
	static List<Collider> _dynamicColliders = new List<Collider>();

	void OnGUI()
	{
		if (MotionPlatformData.triggerPlay && !IsButtonStep())
		{
			SingleTrigger(Event.current);
		}
	}

	/// <summary>
	/// 第一个触发为按钮时，其余触发在按下按钮时判断
	/// </summary>
	static bool IsButtonStep()
	{
		return triggerUnitList.Count > 0 && triggerUnitList[0].TriggerType != null && triggerUnitList[0].TriggerType.Length > 0
			&& triggerUnitList[0].TriggerType[0] == TriggerType.Button;
	}

	static void SingleTrigger(Event current_event)
	{
		List<TriggerInfo> triggers = new List<TriggerInfo>(TriggerFunctionManager._currentTriggerInfoList);
		for (int i = 0; i < triggers.Count && MotionPlatformData.triggerPlay; i++)
		{
			triggers[i].SingleTrigger(current_event);
		}
	}

	/// <summary>
	/// 步骤开始：清除上一步骤的触发数据
	/// </summary>
	public static void TriggerStart()
	{
		triggerUnitList.Clear();
		_triggerTime = 0f;
		_triggerLimitTime = 0f;
		ExamControl.triggerTime = false;
		ExamControl.triggerTotalTime = 0f;
		ExerciseTips.InitialExamAttemptNum();
		ExamClass.StepStart();
	}

	/// <summary>
	/// 步骤结束：考核时为完成的步骤计分，删除触发数据
	/// </summary>
	public static void TriggerEnd(bool trigger_finish)
	{
		if (trigger_finish && FuncPara.currentMotion == MotionState.Examining && FuncPara.Main_GameObject != null)
		{
			FuncPara.Main_GameObject.GetComponent<ExamControl>().StepFinish();
		}
		TriggerObjectHint(false);
		for (int i = 0; i < _dynamicColliders.Count; i++)
		{
			if (_dynamicColliders[i] != null)
				Destroy(_dynamicColliders[i]);
		}
		_dynamicColliders.Clear();
		triggerUnitList.Clear();
		_triggerTime = 0f;
		_triggerLimitTime = 0f;
		ExamControl.triggerTime = false;
	}

	/// <summary>
	/// 为触发物体添加碰撞体（已有碰撞体时不添加），使射线可以选中
	/// </summary>
	public static void AddDynamicCollider(string obj_name)
	{
		GameObject obj = GameObject.Find(obj_name);
		if (obj == null)
		{
			Debug.LogError(obj_name + "物体在场景中不存在");
			return;
		}
		if (obj.GetComponent<Collider>() != null)
			return;
		MeshCollider collider = obj.AddComponent<MeshCollider>();
		if (obj.GetComponent<MeshFilter>() != null)
			collider.sharedMesh = obj.GetComponent<MeshFilter>().sharedMesh;
		_dynamicColliders.Add(collider);
	}

	/// <summary>
	/// 提示（高亮）当前触发步骤的触发物体
	/// </summary>
	public static void TriggerObjectHint(bool is_hint)
	{
		HighlightingControl highlighting = FuncPara.Main_GameObject.GetComponent<HighlightingControl>();
		for (int i = 0; i < triggerUnitList.Count; i++)
		{
			if (triggerUnitList[i].TriggerOjb == null)
				continue;
			for (int j = 0; j < triggerUnitList[i].TriggerOjb.Length; j++)
			{
				GameObject triggerObj = GameObject.Find(triggerUnitList[i].TriggerOjb[j]);
				if (triggerObj == null)
					continue;
				if (is_hint)
					highlighting.add(triggerObj);
				else if (highlighting.highlight_objs.Contains(triggerObj))
					highlighting.delete(triggerObj);
			}
		}
		if (is_hint && MotionPlatformData.triggerPlay)
		{
			ExamClass.StepHint();
		}
	}

	/// <summary>
	/// 面板按钮事件（按钮ID：窗口名_组件序号，大写）：按钮是当前步骤的按钮触发时，判断其余触发并结束该步骤
	/// </summary>
	public static void GUIButtonEvent(string button_id)
	{
		if (!MotionPlatformData.triggerPlay)
			return;
		for (int i = 0; i < triggerUnitList.Count; i++)
		{
			if (triggerUnitList[i].BtnFuncList != null && triggerUnitList[i].BtnFuncList.Contains(button_id))
			{
				SingleTrigger(Event.current);
				MotionPlatformData.triggerPlay = false;
				return;
			}
		}
	}
}
