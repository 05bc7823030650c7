/*
 * Applies one material-highlight step. At Init it registers highlightOBJ with colorMaterials in
 * HighlightByChangeMatsControl, or removes it from there when isHighlight is false. After that it
 * only waits for EndTime to pass, tracking the last frame seen for TimesUp. The parser sets every
 * public field and EndTime before Init runs. Speed and pause settings are the shared values in
 * Motion_Data.
 */
using UnityEngine;

namespace Motion.MotionPlatform
{
    public class Motion_HighLightByChangeMats : IMotion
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
        public GameObject highlightOBJ;
        public Material[] colorMaterials;
        public bool isHighlight;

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

        /// <summary>
        /// The whole effect happens in this one call. Nothing later in the step changes or restores
        /// the materials over time.
        /// </summary>
        public void Init()
        {
            if (isHighlight)
            {
                HighlightByChangeMatsControl.AddHighlightOBJ(highlightOBJ, colorMaterials);
            }
            else
                HighlightByChangeMatsControl.DeleteHigglightOBJ(highlightOBJ);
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
            // Returns early once the rate exceeds 1.001 or the time is past EndTime. Otherwise it
            // records current_time as the last frame seen.
            if (TimeRate(current_time) > 1.001f || current_time > EndTime)
            {
                return;
            }

            lastFrameTime = current_time;

        }

        private float TimeRate(float current_time)
        {
            // Progress measured from postTime. For example, startTimeRate 0.5, postTime 1,
            // restTime 2 and current_time 2 give 0.5 + 1 / 2 = 1.
            currentTimeRate = startTimeRate + (current_time - postTime) / restTime;
            return currentTimeRate;
        }

        public bool TimesUp(float current_time)
        {
            // Done only strictly after EndTime. If the last recorded frame is still short of
            // EndTime, that remaining gap goes to TimeCorrection first.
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
