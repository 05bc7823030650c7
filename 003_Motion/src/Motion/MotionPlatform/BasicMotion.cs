/*
 * Runs one timed transform step as an IMotion: moves, turns, places or carries a group of objects
 * along a visual path over its time, with CurrentMotion choosing how. The builders fill the start
 * and end poses, speeds, axes and the group: ParentTrans is the object the step drives and
 * ChildList (with their own parents in ParentList) are the objects that go with it. Init hangs
 * the children under the driven object (EmptyObj for the move-and-rotate steps, which also carry
 * ParentTrans), Move sets the pose for the share of the time that has passed, and PostProcess
 * puts the end pose and hands every child back to its own parent. A step bound to a formula
 * variable (returnValue) carries that variable to targetValue over the same time.
 */
namespace Motion.MotionPlatform
{
	using UnityEngine;
	using System.Collections.Generic;
	using Motion.MotionPlatform.Tools;

	/// <summary>
	/// Turns elapsed time into a completion rate from 0 to 1 and sets the pose from that rate
	/// alone, so each frame writes an absolute pose instead of adding to the previous one. Init
	/// must run before Move, TimesUp and PostProcess, because it picks the driven transform,
	/// records the children's start poses and attaches them; PostProcess detaches them. ChangeRate
	/// rescales the remaining time mid-run but keeps the rate already reached, so the pose does not
	/// jump.
	/// </summary>
	public class BasicMotion : IMotion
	{
		private float _standardTime;
		private float _startTime;
		private float _endTime;
		private CurrentState _state = CurrentState.Active;
		public MotionType CurrentMotion;

		public float StandardTime
		{
			get { return _standardTime; }
			set { _standardTime = value; }
		}
		public float StartTime
		{
			get { return _startTime; }
			set { _startTime = value; }
		}
		public float EndTime
		{
			get { return _endTime; }
			set { _endTime = value; }
		}
		public CurrentState State
		{
			get { return _state; }
			set { _state = value; }
		}
		/// <summary>
		/// 与其他运动相同，速度比率为所有运动共用的Motion_Data.SpeedRate
		/// </summary>
		public float SpeedRate
		{
			get { return Motion_Data.SpeedRate; }
		}

		// 运动物体及跟随物体
		public Transform ParentTrans;
		public List<Transform> ChildList = new List<Transform>();
		public List<Transform> ParentList = new List<Transform>();
		// 起止位姿（世界坐标）
		public Vector3 StartPos;
		public Vector3 EndPos;
		public Vector3 StartEurler;
		public Vector3 EndEurler;
		public Vector3 LocalEndPos;
		public Vector3 LocalEndEurler;
		// 平移：速度、速度向量、加速度向量
		public float MoveSpeed;
		public Vector3 SpeedVector;
		public Vector3 AccelerateVec;
		// 旋转：轴、角速度、中心
		public Vector3 RotateAxis;
		public float RotateSpeed;
		public Vector3 RotateCenter;
		public GameObject RotateCenterObj;
		// 可视化路径
		public CRSpline crSpline = new CRSpline();
		// 平移加旋转时带动整组物体的空物体
		public GameObject EmptyObj;
		// 绑定的公式变量及其运动结束时的值
		public string returnValue = "";
		public float targetValue;

		private float currentTimeRate;
		public float startTimeRate;
		private float restTime;
		private float postTime;

		private Transform _driver;
		private Vector3 _center;
		private float _startVarValue;
		private int _pathIndex;
		private float _pathRate;
		private List<Vector3> _childStartPos = new List<Vector3>();
		private List<Quaternion> _childStartRot = new List<Quaternion>();
		private bool _attached;

		public void ListCopy(List<Transform> child_list, List<Transform> parent_list)
		{
			ChildList = new List<Transform>(child_list);
			ParentList = new List<Transform>(parent_list);
		}

		public void Init()
		{
			// Resets the rate base so a fresh run measures from StartTime across the whole span;
			// ChangeRate later moves this base.
			startTimeRate = 0;
			postTime = StartTime;
			restTime = EndTime - StartTime;
			_pathIndex = 0;
			_pathRate = 0;

			// The move-and-rotate kinds drive EmptyObj when one is given, so ParentTrans is
			// carried with the group; other kinds drive ParentTrans itself.
			_driver = ParentTrans;
			if ((CurrentMotion == MotionType.MoveRotateSingle || CurrentMotion == MotionType.MoveRotateEvery) && EmptyObj != null)
			{
				_driver = EmptyObj.transform;
			}
			_driver.position = StartPos;
			_driver.eulerAngles = StartEurler;
			_center = RotateCenterObj != null ? RotateCenterObj.transform.position : RotateCenter;

			// World start poses are captured before any reparenting, because the per-child kinds
			// offset from them by index.
			_childStartPos.Clear();
			_childStartRot.Clear();
			for (int i = 0; i < ChildList.Count; i++)
			{
				_childStartPos.Add(ChildList[i].position);
				_childStartRot.Add(ChildList[i].rotation);
			}
			// 各自旋转和螺钉摆放的物体分别计算，其余跟随运动物体
			_attached = CurrentMotion != MotionType.MoveRotateEvery && CurrentMotion != MotionType.SetLuoDingPos;
			if (_attached)
			{
				for (int i = 0; i < ChildList.Count; i++)
				{
					// A child that is the driver itself is skipped so it is not made its own
					// parent.
					if (ChildList[i] != _driver)
						ChildList[i].parent = _driver;
				}
			}

			if (returnValue != "")
			{
				// The variable's value at start is the base that SetRate interpolates from toward
				// targetValue.
				_startVarValue = System.Convert.ToSingle(VariableManager.GetValue(returnValue));
			}
		}

		public void Pause(bool play_status)
		{
		}

		public void ChangeRate(float current_rate, float current_time)
		{
			// The rate so far is read with the old postTime and restTime, so it must come before
			// they are replaced below.
			startTimeRate = TimeRate(current_time);
			// The remaining time is scaled: EndTime 6, current_time 4, SpeedRate 1 and
			// current_rate 2 give 4 + 2 * 1 / 2 = 5, and at 4.5 the rate is then 0.5 + 0.5 / 1 *
			// 0.5 = 0.75.
			EndTime = current_time + (EndTime - current_time) * SpeedRate / current_rate;
			postTime = current_time;
			restTime = EndTime - current_time;
		}

		public void Move(float current_time, float speed_rate, float delta_time)
		{
			// Past EndTime the final pose is left to TimesUp or PostProcess.
			if (current_time > EndTime) return;
			SetRate(TimeRate(current_time));
		}

		// 计算当前完成比例
		private float TimeRate(float current_time)
		{
			// A zero or negative span counts as finished and avoids a division by zero.
			if (restTime <= 0) return 1f;
			// StartTime 2 and EndTime 6 give, at time 4, 0 + 2 / 4 * 1 = 0.5.
			currentTimeRate = startTimeRate + (current_time - postTime) / restTime * (1f - startTimeRate);
			return Mathf.Clamp01(currentTimeRate);
		}

		public bool TimesUp(float current_time)
		{
			if (current_time > EndTime)
			{
				SetRate(1f);
				return true;
			}
			return false;
		}

		public void PostProcess()
		{
			SetRate(1f);
			if (_attached)
			{
				for (int i = 0; i < ChildList.Count; i++)
				{
					if (ChildList[i] != _driver)
						ChildList[i].parent = i < ParentList.Count ? ParentList[i] : null;
				}
				// Cleared so a second PostProcess does not reparent again.
				_attached = false;
			}
		}

		// 按完成比例rate设置物体位姿
		private void SetRate(float rate)
		{
			if (_driver == null) return;
			// Angles and accelerations use StandardTime, not the scaled duration: RotateSpeed 30,
			// StandardTime 3 and rate 0.5 give 45 degrees at any speed rate.
			float time = rate * StandardTime;
			Quaternion startRot = Quaternion.Euler(StartEurler);
			switch (CurrentMotion)
			{
				case MotionType.AccelerateMove:
					_driver.position = StartPos + SpeedVector * time + 0.5f * AccelerateVec * time * time;
					break;
				case MotionType.RotateOnly:
					// The pose is reset to the start before turning by the whole angle, so the
					// turn does not pile up from frame to frame.
					_driver.position = StartPos;
					_driver.rotation = startRot;
					_driver.RotateAround(_center, RotateAxis, RotateSpeed * time);
					break;
				case MotionType.MoveRotateSingle:
					_driver.position = Vector3.Lerp(StartPos, EndPos, rate);
					_driver.rotation = startRot * Quaternion.AngleAxis(RotateSpeed * time, RotateAxis);
					break;
				case MotionType.MoveRotateEvery:
					_driver.position = Vector3.Lerp(StartPos, EndPos, rate);
					_driver.rotation = startRot * Quaternion.AngleAxis(RotateSpeed * time, RotateAxis);
					for (int i = 0; i < ChildList.Count; i++)
					{
						// Each child moves by the driver's offset and turns about its own pivot
						// from its own start rotation.
						ChildList[i].position = _childStartPos[i] + (EndPos - StartPos) * rate;
						ChildList[i].rotation = _childStartRot[i] * Quaternion.AngleAxis(RotateSpeed * time, RotateAxis);
					}
					break;
				case MotionType.VisualPath:
					// At rate 1 the exact end pose is used instead of the spline's value.
					_driver.position = rate >= 1f ? EndPos : crSpline.Interp(rate);
					_driver.eulerAngles = rate >= 1f ? EndEurler : crSpline.EulerAngleLerp(rate, ref _pathIndex, ref _pathRate);
					if (_driver.GetComponent<Camera>() != null && crSpline.cameraViewList.Count > 0)
					{
						Camera camera = _driver.GetComponent<Camera>();
						if (camera.orthographic)
							camera.orthographicSize = crSpline.ViewLerp(rate);
						else
							camera.fieldOfView = crSpline.ViewLerp(rate);
					}
					break;
				case MotionType.SetLuoDingPos:
					_driver.position = Vector3.Lerp(StartPos, EndPos, rate);
					_driver.rotation = Quaternion.Slerp(startRot, Quaternion.Euler(EndEurler), rate);
					// 其余螺钉沿间距向量依次排开
					for (int i = 0; i < ChildList.Count; i++)
					{
						// Child i ends at EndPos + SpeedVector * (i + 1): with SpeedVector (0,
						// 0.1, 0), child 0 rests 0.1 above EndPos and child 1 rests 0.2 above.
						ChildList[i].position = Vector3.Lerp(_childStartPos[i], EndPos + SpeedVector * (i + 1), rate);
						ChildList[i].rotation = Quaternion.Slerp(_childStartRot[i], Quaternion.Euler(EndEurler), rate);
					}
					break;
				default:
					// 平移、瞬移、工具摆放：起止位姿之间插值
					_driver.position = Vector3.Lerp(StartPos, EndPos, rate);
					_driver.rotation = Quaternion.Slerp(startRot, Quaternion.Euler(EndEurler), rate);
					break;
			}

			if (returnValue != "")
			{
				// The variable moves linearly with the rate: start 0, target 10 and rate 0.3 give
				// 3.
				VariableManager.SetValue(returnValue, _startVarValue + (targetValue - _startVarValue) * rate, false);
			}
		}
	}
}
