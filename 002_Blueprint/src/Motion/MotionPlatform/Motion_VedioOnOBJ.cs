/*
 * Holds the settings for one table step that shows a video on a scene object, and runs that step
 * through the platform's motion interface. Init attaches a VedioOnOBJ component to the target if
 * it has none and starts the video with the stored name, play, loop and fade settings. Move only
 * records the last frame time, and TimesUp reports when the step's EndTime has passed. Speed and
 * pause belong to no single motion: both properties read and write the shared Motion_Data values.
 */
using UnityEngine;

namespace Motion.MotionPlatform
{
    ///视频显示在物体上相关动作
    public class Motion_VedioOnOBJ : IMotion
    {
        /// <summary> 期望秒数 </summary>
        private float _standardTime;

        /// <summary> 起始时间 </summary>
        private float _startTime;

        /// <summary> 终止时间 </summary>
        private float _endTime;

        /// <summary> 动作状态功能变量 </summary>
        public MotionType CurrentMotion;

        private float currentTimeRate;
        public float startTimeRate;
        private float restTime;
        private float postTime;
        private float lastFrameTime;

        /// <summary>视频要显示到的物体OBJ</summary>
        public GameObject _vedioOBJ;

        /// <summary>视频名字</summary>
        public string _vedioName;

        /// <summary>视频是否播放</summary>
        public bool _isPlay;

        /// <summary>视频是否循环播放</summary>
        public bool _isLoop;

        /// <summary>视频渐变时间</summary>
        public float _fadeTime;

        /// <summary>视频渐变音量</summary>
        public float _fadeVolume;

        /// <summary>视频显示到物体OBJ上的脚本</summary>
        private VedioOnOBJ _vedioOnOBJ;

        /// <summary>
        /// Starts as Active, and only the State setter changes it.
        /// </summary>
        private CurrentState _state = CurrentState.Active;

        public CurrentState State
        {
            get
            {
                return _state;
            }

            set
            {
                _state = value;
            }
        }

        public float StandardTime
        {
            get
            {
                return _standardTime;
            }

            set
            {
                _standardTime = value;
            }
        }

        public float StartTime
        {
            get
            {
                return _startTime;
            }

            set
            {
                _startTime = value;
            }
        }

        public float EndTime
        {
            get
            {
                return _endTime;
            }

            set
            {
                _endTime = value;
            }
        }

        public float SpeedRate
        {
            get
            {
                return Motion_Data.SpeedRate;
            }

            set
            {
                Motion_Data.SpeedRate = value;
            }
        }

        public bool PauseControl
        {
            get
            {
                return Motion_Data.PauseControl;
            }

            set
            {
                Motion_Data.PauseControl = value;
            }
        }

        public void Init()
        {
            // Reusing an existing VedioOnOBJ keeps one player per object, so a later step on the
            // same object restarts that component instead of adding a second one.
            if (_vedioOBJ.GetComponent<VedioOnOBJ>() == null)
            {
                _vedioOBJ.AddComponent<VedioOnOBJ>();
            }
            _vedioOnOBJ = _vedioOBJ.GetComponent<VedioOnOBJ>();
            _vedioOnOBJ.StartVedioOnOBJ(_vedioOBJ, _vedioName, _isPlay, _isLoop, _fadeTime, _fadeVolume);
        }

        public void Pause(bool play_status)
        {
        }

        public void ChangeRate(float current_rate, float current_time)
        {

        }

        public void Move(float current_time, float speed_rate, float delta_time)
        {
            // Frames that arrive after the step has finished, whether judged by time rate or by
            // EndTime, leave lastFrameTime unchanged.
            if (TimeRate(current_time) > 1.001f || current_time > EndTime)
            {
                return;
            }
            lastFrameTime = current_time;
        }

        private float TimeRate(float current_time)
        {
            // Progress as a fraction: with startTimeRate 0, postTime 2 and restTime 4, a current
            // time of 3 gives 0.25.
            currentTimeRate = startTimeRate + (current_time - postTime) / restTime;
            return currentTimeRate;
        }

        public bool TimesUp(float current_time)
        {
            if (current_time > EndTime)
            {
                // If the last frame stopped short of EndTime, the remainder is passed on. For
                // example, EndTime 5 with a last frame at 4.98 passes 0.02 together with the
                // shared speed rate.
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
