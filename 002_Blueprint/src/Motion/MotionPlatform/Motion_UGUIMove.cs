/*
 * Moves, rotates or resizes interface objects through DOTween and answers the platform's timing
 * queries. Init starts one tween per object from the stored type, target and duration; after that
 * the tweens run on their own until PostProcess completes and kills them, and Move and TimesUp
 * only compare the platform's clock against EndTime.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace Motion.MotionPlatform
{
    public class Motion_UGUIMove : IMotion
    {
        public CurrentState State { get { return _state; } set { _state = value; } }
        private float _standardTime = 0.0f;// 动作规定的持续时间
        private float _startTime = 0.0f;// 动作的开始时间
        private float _endTime = 0.0f;// 动作的结束时间
        public MotionType CurrentMotion;

        private CurrentState _state = CurrentState.Active;

        /// <summary>
        /// Filled by Motion_Program_UGUIMove; every object receives the same target and duration.
        /// </summary>
        public List<GameObject> _uguiOBJ = new List<GameObject>();
        public string _type; //运动类型
        /// <summary>
        /// Used only by the resize type, where Init passes it to DOSizeDelta as a 2D size, so its z
        /// is not used.
        /// </summary>
        public Vector3 _endVec2 = new Vector3(); //终止时大小
        public Vector3 _endVec3 = new Vector3(); //终值
        public float _durationTime = 0.0f; //动作时间

        DG.Tweening.Tweener _tween = null; //UGUI动作
        private List<Tweener> _tweens = new List<Tweener>();
        float currentTimeRate = 0.0f;   //当前参数占总参数的比重，总参数：主键

        public float startTimeRate;     //零件开始移动时刻参数在主键对应单元格时间当中的占比
        float restTime = 0.0f;   //零件停止移动时刻参数在主键对应单元格时间当中的时间
        float postTime = 0.0f;   //零件开始移动时刻参数在主键对应单元格时间当中的时间
        float lastFrameTime = 0.0f;  //最后一帧的进度时间
        public float StandardTime { get { return _standardTime; } set { _standardTime = value; } }
        public float StartTime { get { return _startTime; } set { _startTime = value; } }
        public float EndTime { get { return _endTime; } set { _endTime = value; } }
        public float SpeedRate { get { return Motion_Data.SpeedRate; } set { Motion_Data.SpeedRate = value; } }
        public bool PauseControl { get { return Motion_Data.PauseControl; } set { Motion_Data.PauseControl = value; } }
        /// <summary>
        /// Each object gets its own tween, but _tween keeps only the last one created;
        /// SetAutoKill(false) keeps a finished tween alive, and Restart(true) plays it from the
        /// start including any delay.
        /// </summary>
        public void Init()
        {
            for (int i = 0; i < _uguiOBJ.Count; i++)
            {
                GameObject go = _uguiOBJ[i];
                if (_type == "平移")
                {
                    _tween = go.GetComponent<RectTransform>().DOAnchorPos3D(_endVec3, (_durationTime)).SetAutoKill(false);
                }
                if (_type == "旋转")
                {
                    _tween = go.transform.DOLocalRotate(_endVec3, (_durationTime)).SetAutoKill(false);
                }
                if (_type == "缩放")
                {
                    _tween = go.GetComponent<RectTransform>().DOSizeDelta(_endVec2, (_durationTime)).SetAutoKill(false);
                }
                _tween.Restart(true);
                _tweens.Add(_tween);
            }

        }
        public void Pause(bool play_status)
        {
        }
        public void ChangeRate(float current_rate, float current_time)
        {
        }
        /// <summary>
        /// Stops recording once the progress ratio passes 1, with a 0.001 margin for float
        /// rounding, or once the clock passes EndTime; otherwise the frame's time is kept for
        /// TimesUp.
        /// </summary>
        public void Move(float current_time, float speed_rate, float delta_time)
        {
            /// 动画执行完毕
            if (TimeRate(current_time) > 1.001f || current_time > EndTime)
            {
                return;
            }

            lastFrameTime = current_time;
        }
        /// <summary>
        /// 求取当前时间在总运动时间中的比率
        /// </summary>
        /// <param name="current_time"></param>
        private float TimeRate(float current_time)
        {
            // Example: startTimeRate 0.2, postTime 1, restTime 4 and a clock of 3 give 0.2 + 2/4 =
            // 0.7.
            currentTimeRate = startTimeRate + (current_time - postTime) / restTime;
            return currentTimeRate;
        }
        /// <summary>
        /// Reports completion on the first clock value past EndTime; if the last recorded frame
        /// fell short of EndTime, the gap goes to TimeCorrection first, so EndTime 2 with a last
        /// frame at 1.98 passes 0.02.
        /// </summary>
        public bool TimesUp(float current_time)
        {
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
            for (int k = 0; k < _tweens.Count; k++)
            {
                if (_tweens[k].IsActive()) _tweens[k].Kill(true);
            }
            _tweens.Clear();
        }
        private void TimeCorrection(float delta_time, float speed_rate)
        {
        }

    }
}
