/*
 * A tips step: the text shown in the tips window (FunctionManager.TipsWindow) and voiced while its
 * motion group plays. MotionCoroutine reads it from the group (Motion_Factory.HasTipsMotion) when
 * the group starts. The position is either a string (IsString; PosString) or a screen point
 * (PosVec2). The step itself takes no time.
 */
using UnityEngine;

namespace Motion.MotionPlatform
{
    public class TipsMotion : IMotion
    {
        private CurrentState _state = CurrentState.Active;
        private float _standardTime;
        private float _startTime;
        private float _endTime;

        /// <summary>
        /// 组运动结束后提示窗口是否保留
        /// </summary>
        public bool show = false;
        public string TipsString = string.Empty;
        /// <summary>
        /// 朗读的文字（或_Sketch/MP3下的音频名）与朗读速度
        /// </summary>
        public string TipsReadString = string.Empty;
        public int TipsSpeed = 0;
        public string EnglishContent1 = string.Empty;
        public string EnglishContent2 = string.Empty;
        public bool IsString = true;
        public string PosString = "center";
        public Vector2 PosVec2;
        public bool IsTitle = false;
        public bool IsMoveable = false;
        public int fontSize = 0;
        public Color fontColor = Color.black;
        public string fontName = string.Empty;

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

        public void Init()
        {
        }

        public void Pause(bool play_status)
        {
        }

        public void ChangeRate(float current_rate, float current_time)
        {
        }

        public void Move(float current_time, float speed_rate, float delta_time)
        {
        }

        public bool TimesUp(float current_time)
        {
            return current_time > EndTime;
        }

        public void PostProcess()
        {
        }
    }
}
