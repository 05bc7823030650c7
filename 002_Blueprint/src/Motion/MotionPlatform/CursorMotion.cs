/*
 * Moves the cursor picture (FuncPara.sty_Cursor) over the screen, in screen coordinates with the
 * origin at the top left. Motion_CursorMove_Only fills it from a CURSORMOVE row: a straight move
 * from StartPos to EndPos, or a turn of RotateAngle degrees about RotateCenter. The cursor waits
 * wait_time seconds at StartPos, then moves for StandardTime; its place is kept in
 * FuncPara.cursorPosition, where FunctionManager draws it while IsShow is set. At the end the
 * picture stays or disappears (Disappear). isButton, Step_LongPress and Trigger tell MotionCoroutine
 * which panel button the cursor then presses, and for how long.
 */
using UnityEngine;

namespace Motion.MotionPlatform
{
    public class CursorMotion : IMotion
    {
        /// <summary>
        /// 鼠标贴图是否显示
        /// </summary>
        public static bool IsShow = false;

        private CurrentState _state = CurrentState.Active;
        private float _standardTime;
        private float _startTime;
        private float _endTime;

        public CursorMotionType CurrentMotion = CursorMotionType.Straight;
        public Vector2 StartPos;
        public Vector2 EndPos;
        public Vector2 RotateCenter;
        public bool Clockwise = true;
        public float RotateAngle;
        public float MoveSpeed;
        public float RotateSpeed;
        /// <summary>
        /// 长按时间，-1为单击
        /// </summary>
        public float Step_LongPress = -1f;
        public bool Disappear = false;
        public string Trigger = string.Empty;
        public bool isButton = false;
        /// <summary>
        /// 开始移动前的等待时间
        /// </summary>
        public float wait_time = 0f;

        // 已完成的比例、计算比例的起点时间和剩余时间
        private float _startRate;
        private float _rateStartTime;
        private float _restTime;

        public float SpeedRate
        {
            get { return Motion_Data.SpeedRate; }
            set { Motion_Data.SpeedRate = value; }
        }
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
            EndTime = StartTime + wait_time + StandardTime;
            _startRate = 0f;
            _rateStartTime = StartTime + wait_time;
            _restTime = StandardTime;
            FuncPara.cursorPosition = StartPos;
            IsShow = true;
        }

        public void Pause(bool play_status)
        {
        }

        public void ChangeRate(float current_rate, float current_time)
        {
            if (current_time > _rateStartTime)
            {
                _startRate = TimeRate(current_time);
                _rateStartTime = current_time;
            }
            EndTime = current_time + (EndTime - current_time) * SpeedRate / current_rate;
            _restTime = EndTime - _rateStartTime;
        }

        public void Move(float current_time, float speed_rate, float delta_time)
        {
            if (current_time > EndTime) return;
            SetRate(TimeRate(current_time));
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
            if (Disappear)
            {
                IsShow = false;
            }
        }

        private float TimeRate(float current_time)
        {
            if (current_time <= _rateStartTime) return _startRate;
            if (_restTime <= 0) return 1f;
            return Mathf.Clamp01(_startRate + (current_time - _rateStartTime) / _restTime * (1f - _startRate));
        }

        /// <summary>
        /// 按完成比例设置鼠标贴图位置（屏幕坐标y向下，顺时针为角度增大方向）
        /// </summary>
        private void SetRate(float rate)
        {
            if (CurrentMotion == CursorMotionType.Straight)
            {
                FuncPara.cursorPosition = Vector2.Lerp(StartPos, EndPos, rate);
            }
            else
            {
                float angle = (Clockwise ? 1f : -1f) * RotateAngle * rate * Mathf.Deg2Rad;
                Vector2 offset = StartPos - RotateCenter;
                float cos = Mathf.Cos(angle);
                float sin = Mathf.Sin(angle);
                FuncPara.cursorPosition = RotateCenter + new Vector2(offset.x * cos - offset.y * sin, offset.x * sin + offset.y * cos);
            }
        }
    }
}
