/*
 * A queued step that exports the recorded lab-report data when it starts. Its timing members only
 * track when the step is over. Init makes the export call once, and TimesUp reports completion
 * once the player's time passes EndTime. SpeedRate and PauseControl read and write the shared
 * Motion_Data values, so setting them on this step changes them for every motion.
 */
using UnityEngine;
using Blueprint.framework.impl;
using Blueprint.Data;
using Motion.MotionPlatform;

//－－－－PC信息反馈

namespace Motion.MotionPlatform
{
	/// <summary>
	/// PC信息反馈 
	/// </summary>
	public class Motion_DataExport : IMotion
	{
		
		//IMotion 需要的参数
		private float _standardTime;
		private float _startTime, _endTime;
		public MotionType CurrentMotion;
		private float currentTimeRate;
		public float startTimeRate;
		private float restTime;
		private float postTime;
		private float lastFrameTime;//上一帧的时间
		private CurrentState _state = CurrentState.Active;  //当前的状态

		//用户数据
		public string fileName=string.Empty;
		public string sheetsNames=string.Empty;
		public string columnsNames=string.Empty;

		#region IMotion 成员

		/// <summary>
		/// 动作当前状态
		/// </summary>
		public CurrentState State
		{
			get { return _state; }
            set { _state = value; }
		}

		/// <summary>
		/// Standard动作标准时间
		/// </summary>
		public float StandardTime
		{
			get { return _standardTime; }
			set { _standardTime = value; }
		}

		/// <summary>
		/// 动作开始时间
		/// </summary>
		public float StartTime
		{
			get { return _startTime; }
			set { _startTime = value; }
		}
		
		/// <summary>
		/// 动作结束时间
		/// </summary>
		public float EndTime
		{
			get { return _endTime; }
			set { _endTime = value; }
		}

		/// <summary>
		/// 控制动作运行速度
		/// </summary>
		public float SpeedRate
		{
			get { return Motion_Data.SpeedRate; }
			set { Motion_Data.SpeedRate = value; }
		}

		/// <summary>
		/// 暂停控制动作
		/// </summary>
		public bool PauseControl
		{
			get { return Motion_Data.PauseControl; }
			set
			{
				Motion_Data.PauseControl = value;
			}
		}

		/// <summary>
		/// 动作初始化,例如某行动作的参数 
		/// </summary>
		public void Init()
		{
            // Exports in two cases: a successful run whose Intermediate.CompareScore passes, after
            // first setting the sheet name to fileName, or a failed run. A success whose score
            // check fails exports nothing. CompareScore is called only after a success.
            if (GarreFenParams.IsSuccess && Intermediate.CompareScore())//如果正确
            {
                Intermediate.SetSheetName(fileName);
                DataManager.DataExport(fileName, sheetsNames);
            }
            else if (!GarreFenParams.IsSuccess)
            {
                DataManager.DataExport(fileName, sheetsNames);
            }//正确并且得分，或者错误
		}


		/// <summary>
		/// 动作暂停
		/// </summary>
		public void Pause(bool play_status)
		{
			if (play_status == false)
			{
                //播放状态转为暂停状态
				
			}
			else
			{
                //暂停状态转为播放状态
				
			}

		}

		/// <summary>
		/// 改变动作的速度
		/// </summary>
		public void ChangeRate(float current_rate, float current_time)
		{
		   
		}

        /// <summary>
        /// 控制对象移动
        /// </summary>
		public void Move(float current_time, float speed_rate, float delta_time)
		{
            // Once past EndTime, or once the progress ratio exceeds 1.001, the frame is skipped.
            // lastFrameTime therefore keeps the last time inside the step.
            if (TimeRate(current_time) > 1.001f || current_time > EndTime)  
			{
				
				return;
			}
			//上一帧时间跟着更新记录
			lastFrameTime = current_time;
        }

		/// <summary>
		/// 控制独自动作结束的进度比，应该设置为灵活可控的输入
		/// </summary>
		private float TimeRate(float current_time)
		{
			// Progress is startTimeRate plus the time since postTime divided by restTime.
			currentTimeRate = startTimeRate+ (current_time - postTime) / restTime;
			return currentTimeRate;
		}

		/// <summary>
		/// 动作结束
		/// </summary>
		public bool TimesUp(float current_time)
		{
			// Returns true on the first call after EndTime. A gap between the last moved frame and
			// EndTime is passed to TimeCorrection with the current SpeedRate.
			if (current_time > EndTime)  
			{
				//如果运动结束时存在误差，即未走完统一的时间。将误差重新反馈给：时间计算
				//--常规纠正 纠正
				if ((EndTime - lastFrameTime) > 0)
				{
					TimeCorrection(EndTime - lastFrameTime, SpeedRate);
				}

				return true;
			}

			return false;
		}

		/// <summary>
		/// 动作的后处理
		/// </summary>
		public void PostProcess()
		{

		}
		/// <summary>
		/// 重新变换时间的比例
		/// </summary>
		private void TimeCorrection(float delta_time, float speed_rate)
		{
			
		}
	
		#endregion
		}
	}
