/*
 * Re-parents one scene object when a step starts. InfoGet finds the child named in column 3 and an
 * optional parent named in column 4. Init assigns that parent, or moves the child to the scene
 * root when no parent was given. The step has no duration of its own: Move only records frame
 * times, and TimesUp reports completion once the current time passes EndTime.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;

namespace Motion.MotionPlatform
{
#if false // 重复定义：解析类以Motion_Program_SetOBJParent.cs为准（含状态记录），此处不参与编译
	/// <summary>
	/// 读取Excel设置子父关系的数据
	/// </summary>
	public class Motion_Program_SetOBJParent : IMotionFunctionInfo
	{
		/// <summary>
		/// Lookup failures are logged but never reject the row: InfoGet always returns true and
		/// stores whatever Find returned.
		/// </summary>
		public bool InfoGet(Blueprint.Data.BlueTableRow data_row, string row_id, Blueprint.Data.BlueTable group_table, IList<IMotion> motion_list, IList<IList<IMotion>> complex_motion_list)
		{
			Motion_SetOBJParent motion_item = new Motion_SetOBJParent();
			//设置物体的名字
			string currentName = data_row[3].ToString();
			GameObject currentSetGO = GameObject.Find(currentName);
			if (currentSetGO == null)
			{
				Debug.LogError(currentName + "，设置物体的名字错误");
			}
			motion_item.setOBJ = currentSetGO;
			//设置物体的父物体的名字
			string parentName = data_row[4].ToString();
		
			//该物体为顶级文件夹下的物体
			motion_item.parentOBJ = null;

			// An empty column 4 leaves parentOBJ null, which Init treats as detaching to the root.
			// The missing-parent message is logged only when the child itself was found.
			if (parentName!=string.Empty)
			{
				GameObject parentGO = GameObject.Find(parentName);
				if (currentSetGO != null && parentName != string.Empty && parentGO==null)
				{
					Debug.LogError(parentName + "，设置物体的父物体的名字错误");
				}
				motion_item.parentOBJ = parentGO;
			}
		
			//意见动画的信息添加
			motion_list.Add(motion_item);
			return true;
		}
	}

#endif

	/// <summary>
	/// 设置子父关系的动画
	/// </summary>
	public class Motion_SetOBJParent: IMotion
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
		public GameObject setOBJ = null;			//设置的物体
		public GameObject parentOBJ = null;			//物体的父物体

		public bool PauseControl
		{
			get { return Motion_Data.PauseControl; }
			set { Motion_Data.PauseControl = value; }
		}
		#endregion
		public void Init()
		{
			if (this.setOBJ == null)
			{
				return;
			}
			// Assigning Transform.parent keeps the child's world position, rotation and scale;
			// only its local values change.
			if (parentOBJ != null)
			{
				this.setOBJ.transform.parent = parentOBJ.transform;
			}
			else
			{
				this.setOBJ.transform.parent = null;
			}
			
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
			
		}

		/// <summary>
		/// Changes nothing in the scene; it only notes the time of the last frame that ran before
		/// the end time.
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
		/// Completion is checked against EndTime only, and is reported on the first call after that
		/// time has passed.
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
