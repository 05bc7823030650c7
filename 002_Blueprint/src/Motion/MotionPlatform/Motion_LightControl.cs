/*
 * Switches one Light component on or off at Init, then only waits for its end time. The parser
 * sets lightObj only when the named object has a Light, so a null lightObj makes Init do nothing.
 * Move records the last frame time, which TimesUp compares against EndTime. SpeedRate and
 * PauseControl read and write the shared Motion_Data values.
 */
using UnityEngine;

namespace Motion.MotionPlatform
{
    public class Motion_LightControl : IMotion
    {
        private CurrentState _state = CurrentState.Active;
        private float _standardTime;
        private float _startTime;
        private float _endTime;
        public MotionType CurrentMotion;
        private float currentTimeRate;
        public float startTimeRate;
        private float restTime;
        private float postTime;
        private float lastFrameTime;
        public GameObject lightObj;
        public bool isLightOn;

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

        public void Init()
        {
			// Skipping a null object lets a row with a wrong light name still run as an empty
			// step.
			if(lightObj!=null)
			{
                lightObj.GetComponent<Light>().enabled = isLightOn;
			}
        }

        public void Pause(bool play_status)
        {
            if (!play_status)
            {
            }
            else
            {
            }
        }

        public void ChangeRate(float current_rate, float current_time)
        {
        }

        public void Move(float current_time,float speed_rate, float delta_time)
        {
            // Ignores frames after completion: a rate above 1.001 or a time beyond EndTime returns
            // without recording anything.
            if (TimeRate(current_time) > 1.001f || current_time > EndTime)
            {
                return;
            }

            lastFrameTime = current_time;

        }

        private float TimeRate(float current_time)
        {
            // For example, startTimeRate 0, postTime 0, restTime 5 and current_time 1 give 0.2.
            currentTimeRate = startTimeRate + (current_time - postTime) / restTime;
            return currentTimeRate;
        }

        public bool TimesUp(float current_time)
        {
            // For example, with EndTime 4, a time of 4.05 reports done. If the last recorded frame
            // was 3.98, TimeCorrection receives the 0.02 gap first.
            if (current_time > EndTime)
            {
                if (EndTime - lastFrameTime > 0)
                {
                    TimeCorrection(EndTime - lastFrameTime, SpeedRate);
                }
                return true;
            }
            return false;
        }

        public void PostProcess()
        {
        }

        private void TimeCorrection(float delta_time, float speed_rate)
        {
        }
    }
}
