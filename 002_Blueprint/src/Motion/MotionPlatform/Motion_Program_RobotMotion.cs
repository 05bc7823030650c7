/*
 * Turns a row into a six-axis robot pose command. InfoGet reads six target angles and a speed,
 * rejects the row on a wrong count or an unparsable number, and fixes the step's standard time at
 * 0.1. Init hands the angles and speed to the RobotMotion component on FuncPara.Main_GameObject,
 * which carries out the move. The motion object itself only tracks frame times until its end time
 * passes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;

namespace Motion.MotionPlatform
{
	/// <summary>
	/// 读取Excel六轴机器人运动的数据
	/// </summary>
	public class Motion_Program_RobotMotion : IMotionFunctionInfo
	{
	  
	  public bool InfoGet(Blueprint.Data.BlueTableRow data_row, string row_id, Blueprint.Data.BlueTable group_table, IList<IMotion> motion_list, IList<IList<IMotion>> complex_motion_list)
	  {
		  //实例化相对应的对象
		  Motion_RobotMotion motion_item = new Motion_RobotMotion();
		  bool convertResult = true;

		  //机器人的名字
		  string robotNameStr = data_row[3].ToString();
		  motion_item.robotName = GameObject.Find(robotNameStr);

		  //姿态角度（六个轴的角度，每个轴的角度之间以，分开）
		  string robotAngleStrs = data_row[4].ToString();
		  // Column 4 must split on commas into exactly six values, e.g. "0,90,-45,0,30,0"; five or
		  // seven values reject the row.
		  string[] robotAngleSubs = robotAngleStrs.Split(',');
		  if (robotAngleSubs.Length != 6)
		  {
			  Debug.LogError(robotAngleStrs + "六轴机器人运动的最终位置角度个数填写错误");
			  return false;
		  }

		  for (int i = 0; i < robotAngleSubs.Length; i++)
		  {
			  // FloatConversion reports failure through convertResult, which is checked after each
			  // axis, so the log names the first bad value.
			  motion_item.robotAngles[i] = Motion_Compute.FloatConversion(robotAngleSubs[i], ref convertResult);
			  if (!convertResult)
			  {
				  Debug.LogError(robotAngleSubs[i] + "六轴机器人运动的最终位置角度格式填写错误");
				  return false;
			  }
		  }
		
		  //运动速度
		  string robotSpeedStr = data_row[5].ToString();
		  // The speed uses the same ref flag, so a failed conversion here rejects the row after
		  // all the angles were accepted.
		  motion_item.speed = Motion_Compute.FloatConversion(robotSpeedStr, ref convertResult);
		  if (!convertResult)
		  {
			  Debug.LogError(robotSpeedStr + "六轴机器人运动的运动速度格式填写错误");
			  return false;
		  }

		  // The step's own duration is a fixed 0.1 whatever the speed; the pose change itself is
		  // left to RobotMotion.
		  motion_item.StandardTime = 0.1f;
	    
		  //意见动画的信息添加
		  motion_list.Add(motion_item);
	    
		  return true;
	  }

	}

	/// <summary>
	/// 六轴机器人运动的动作
	/// </summary>
	public class Motion_RobotMotion : IMotion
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

		public GameObject robotName = null;	//机器人的名字			
		public float[] robotAngles = new float[6];	//机器人的姿态角度		
		//运动速度
		public float speed;

		public bool PauseControl
		{
			get { return Motion_Data.PauseControl; }
			set { Motion_Data.PauseControl = value; }
		}
		
		public void Init()
		{
			// GetComponent returns null when FuncPara.Main_GameObject has no RobotMotion, so that
			// component must be present before the step starts.
			RobotMotion rm = FuncPara.Main_GameObject.GetComponent<RobotMotion>();
			// The angles are passed in column order, first axis first, with the speed last.
			rm.StartMotion(robotAngles[0], robotAngles[1],robotAngles[2], robotAngles[3], robotAngles[4], robotAngles[5], speed);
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
		/// Only records the time of the last frame that ran before the end time; the robot is not
		/// moved here.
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
