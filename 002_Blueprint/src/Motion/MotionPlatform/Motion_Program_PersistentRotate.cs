/*
 * Parses a continuous-rotation row and registers it with the PersistentRotate component when the
 * step starts. InfoGet requires the object, a numeric speed, an axis vector, an optional centre
 * object and an existing formula variable that controls the speed. It rejects the row on the first
 * failure. Init passes all of these to AddPersistentRotate on FuncPara.Main_GameObject, which
 * handles the rotation from then on. The motion itself never touches a transform and only tracks
 * frame times over its fixed 0.1 standard time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;
using Expression.impl;

namespace Motion.MotionPlatform
{
	/// <summary>
	/// 读取Excel持续旋转的数据
	/// </summary>
	public class Motion_Program_PersistentRotate : IMotionFunctionInfo
	{
		public bool InfoGet(
			Blueprint.Data.BlueTableRow data_row,
			string row_id,
			Blueprint.Data.BlueTable group_table, IList<IMotion> motion_list,
			IList<IList<IMotion>> complex_motion_list)
		{
			//实例化相对应的对象
			Motion_PersistentRotate motion_item = new Motion_PersistentRotate();
			bool convertResult = true;
			//需要旋转的运动物体
			string moveOBjStr = data_row[3].ToString();
			GameObject moveOBjOBj = GameObject.Find(moveOBjStr);
			if (moveOBjOBj == null)
			{
				Debug.LogError(moveOBjStr + "旋转持续运动的运动物体在场景里面不存在");
				return false;
			}

			motion_item.rotateOBj = moveOBjOBj;

			//需要旋转的运动速度（用角度下面的矩阵转化）
			string rotateSpeedStr = data_row[4].ToString();
			float rotateFloat = 0.0f;
			// Column 4 must parse as a float; e.g. "45" gives 45, while an empty cell rejects the
			// row.
			if (!float.TryParse(rotateSpeedStr, out rotateFloat))
			{
				Debug.LogError(rotateSpeedStr + "旋转持续运动的速度填写错误");
				return false;
			}

			motion_item.rotateSpeed = rotateFloat;
			//需要控制的运动方向(物体自身坐标系命令)
			string _rotateDirectionStr = data_row[5].ToString();
			// Motion_Compute.Vector3Conversion reports failure through convertResult, which
			// rejects the row here.
			Vector3 rotateAxis = Motion_Compute.Vector3Conversion(_rotateDirectionStr, ref convertResult);
			if (!convertResult)
			{
				Debug.LogError(_rotateDirectionStr + "旋转持续运动的方向填写错误");
				return false;
			}

			motion_item.rotateAxis = rotateAxis;
			//是绕自己旋转还是绕某个物体旋转="world" 绕世界坐标系旋转，"own"绕自身坐标系旋转，其他的字符串为某个物体的名字绕物体中心旋转
			string rotateTypeStr = data_row[6].ToString();
			motion_item.rotateCenter = null;
			// An empty column 6, or "world" or "own" in any letter case, leaves rotateCenter null. Any
			// other text is looked up as a scene object and rejects the row if
			// that object is absent. The raw text is stored in rotateType either way.
			if (rotateTypeStr != string.Empty && rotateTypeStr.ToLower() != "world" && rotateTypeStr.ToLower() != "own" )
			{
				GameObject referenceOBJOBj = GameObject.Find(rotateTypeStr);
				if (referenceOBJOBj == null)
				{
					Debug.LogError(rotateTypeStr + "旋转持续运动的旋转中心物体在场景里面不存在");
					return false;
				}

				motion_item.rotateCenter = referenceOBJOBj;
			}

			motion_item.rotateType = rotateTypeStr;
			string controlVariableName = data_row[7].ToString();
			// Column 7 must name a variable already created in the expression table.
			if (!ExpressionManager.IsCreatedVariable(controlVariableName))
			{
				Debug.LogError(controlVariableName + "旋转持续运动的控制变量在公式表里面不存在");
				return false;
			}
            motion_item.controlVariable = controlVariableName;
            // A fixed 0.1 standard time lets the step end quickly; the rotation is handled by
            // PersistentRotate after registration.
            motion_item.StandardTime = 0.1f;

			//意见动画的信息添加
			motion_list.Add(motion_item);

			return true;
		}

	}

	/// <summary>
	/// 持续旋转的动作
	/// </summary>
	public class Motion_PersistentRotate : IMotion
	{
		#region 实现方法
		private CurrentState _state = CurrentState.Active;
		/// <summary>
		/// 当前状态
		/// </summary>
		public CurrentState State
		{
			get
			{
				return this._state;
			}
			set
			{
				this._state = value;
			}
		}
		private float _standardTime;
		public float StandardTime
		{
			get { return this._standardTime; }
			set { this._standardTime = value; }
		}
		private float _startTime;
		public float StartTime
		{
			get { return this._startTime; }
			set { this._startTime = value; }
		}
		private float _endTime;
		public float EndTime
		{
			get { return this._endTime; }
			set { this._endTime = value; }
		}
		/// <summary>
		/// 速度变化的补偿系数
		/// </summary>
		public float SpeedRate
		{
			get { return Motion_Data.SpeedRate; }
			set { Motion_Data.SpeedRate = value; }
		}
		/// <summary>
		/// 动作类型
		/// </summary>
		public MotionType CurrentMotion;
		
		//时间状态记录符
		private float currentTimeRate = 0.0f;  //当前速度补偿值
		public float startTimeRate = 0.0f;  //起始速度补偿值
		private float restTime = 0.0f;  //除去刚体运动等，持续运动剩余时间
		private float postTime = 0.0f;  //跳过刚体动作后的开始时间
		private float lastFrameTime = 0.0f; //上一帧的结束时间
		#endregion

		#region Myregion

		public GameObject rotateOBj = null;			//需要持续旋转的物体
		public float rotateSpeed = 0.0f;			//需要旋转的速度
		public Vector3 rotateAxis = new Vector3();	//需要的控制的运动方向
		public string rotateType;		//绕自己旋转(绕自己的其中一个轴旋转),还是绕某个物体旋转
		public GameObject rotateCenter = null;		//参考物体
		public string controlVariable;	//控制速度的变量
		
		public bool PauseControl
		{
			get { return Motion_Data.PauseControl; }
			set { Motion_Data.PauseControl = value; }
		}
		#endregion

		public void Init()
		{
			// GetComponent returns null when FuncPara.Main_GameObject has no PersistentRotate, so
			// that component must be present before the step starts.
			PersistentRotate persistentRotateOpr = FuncPara.Main_GameObject.GetComponent<PersistentRotate>();
			persistentRotateOpr.AddPersistentRotate(rotateOBj, rotateSpeed, rotateAxis, rotateType, rotateCenter, controlVariable);
		}

		public void Pause(bool play_status)
		{
		  if (play_status)
		  {
		      return;
		  }
		  else
		  {
		     
		  }
		}

		public void ChangeRate(float current_rate, float current_time)
		{
			return;
		}

		/// <summary>
		/// Only records the time of the last frame that ran before the end time; the object is not
		/// rotated here.
		/// </summary>
		public void Move(float current_time, float speed_rate, float delta_time)
		{
			if (TimeRate(current_time) > 1.001f || current_time > this.EndTime)
			{
				return;
			}
			else
			{
				//记录上一帧运行结束的时间
				this.lastFrameTime = current_time;
				return;
			}
		}

		private float TimeRate(float current_time)
		{
		    currentTimeRate = startTimeRate + ((current_time - postTime) / restTime);
		    return currentTimeRate;
		}

		/// <summary>
		/// Completion is reported on the first call after EndTime.
		/// </summary>
		public bool TimesUp(float current_time)
		{
			if (current_time > this.EndTime)
			{
				//到动作的计算时间点之后的操作还需要根据动作的不同来做特殊的处理
				if (this.EndTime - this.lastFrameTime > 0)
				{
					this.TimeCorrection(this.EndTime - this.lastFrameTime, this.SpeedRate);
				}
				return true;
			}
			else
			{ 
				return false;
			}
		}

		public void PostProcess()
		{
			
		}

		/// <summary>
		/// 动作后的时间补偿操作
		/// </summary>
		/// <param name="delta_time">多余出来的淡出时间</param>
		/// <param name="speed_rate">动作速度补偿系数</param>
		private void TimeCorrection(float delta_time, float speed_rate)
		{
			return;
		}

	}
}
