/*
 * A motion step that activates its listed UI objects in Init and, in PostProcess, deactivates them
 * when time_Disappear is set and generalMotion_Disappear isn't. Move records the last frame time
 * reached before the end, and TimesUp reports the end once the current time passes EndTime.
 * SpeedRate and PauseControl read and write the shared Motion_Data values instead of per-instance
 * fields.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Motion.MotionPlatform
{
	public class Motion_UGUI : IMotion
	{
		private CurrentState _state = CurrentState.Active;

		private float _standardTime;

		private float _startTime;

		private float _endTime;

		public CurrentState State
		{
			get { return _state; }
			set { _state = value; }
		}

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
		
		public float SpeedRate
		{
			get { return Motion_Data.SpeedRate; }
			set { Motion_Data.SpeedRate = value; }
		}

		public bool PauseControl
		{
			get { return Motion_Data.PauseControl; }
			set { Motion_Data.PauseControl = value; }
		}

        // 运动类型
        public MotionType CurrentMotion;

        // 当前动作播放时间在速率变化前占的百分比
        private float currentTimeRate;

        // 一般运动开始的时间比例
        public float startTimeRate;
		
		// 运动剩余时间
		private float restTime;

		// 运动经过时间
		private float postTime;

        // 最后一帧的时间
        private float lastFrameTime;

        // 是否一般运动结束后消失
        public bool generalMotion_Disappear;

        // 是否到时间就消失
        public bool time_Disappear;

		public bool _active;

		public List<GameObject> _uguiOBJ = new List<GameObject>();
	
		public void Init()
		{
			for(int i = 0; i < _uguiOBJ.Count; i++)
				_uguiOBJ[i].SetActive(true);
		}
		
		public void Pause(bool play_status)
		{
			if (play_status)
			{
				// 暂停状态
			}
			else
			{
				// 播放状态
			}
		}
		
		public void ChangeRate(float current_rate, float current_time)
        {

		}
		
		public void Move(float current_time, float speed_rate, float delta_time)
		{
            // The 1.001 margin allows a small overshoot of the time fraction; frames past it or
            // past EndTime are ignored.
            if (TimeRate(current_time) > 1.001f || current_time > EndTime)
                return;

            // TimesUp uses this last accepted time to measure the gap left before EndTime.
            lastFrameTime = current_time;
		}

        private float TimeRate(float current_time)
        {
            // Example: startTimeRate 0, postTime 2, restTime 4 and current time 4 give 0 + 2/4 =
            // 0.5.
            currentTimeRate = startTimeRate + ((current_time - postTime) / restTime);
            return currentTimeRate;
        }

        public bool TimesUp(float current_time)
        {
            if (current_time > EndTime)
            {
                // Any time between the last accepted frame and EndTime goes to TimeCorrection
                // before the end is reported.
                if (EndTime - lastFrameTime > 0)
                    TimeCorrection(EndTime - lastFrameTime, SpeedRate);

                return true;
            }
            return false;
        }
		
		public void PostProcess()
		{
            if (!generalMotion_Disappear && time_Disappear)
            {
                for (int i = 0; i < _uguiOBJ.Count; i++)
                    _uguiOBJ[i].SetActive(false);
            }
        }

        private void TimeCorrection(float delta_time, float speed_rate)
        {

        }
	}
}
