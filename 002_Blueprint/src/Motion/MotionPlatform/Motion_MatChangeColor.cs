// 材质球颜色渐变
using Blueprint.Data;
using System.Collections.Generic;
using UnityEngine;
using Motion.StateControl;

namespace Motion.MotionPlatform
{
    /// <summary>
    /// A timed colour fade over every material of one object, built by
    /// Motion_Program_MatChangeColor. Move interpolates along middleColor from time 0 to EndTime,
    /// TimesUp reports the end, and PostProcess sets the final colour.
    /// </summary>
    public class Motion_MatChangeColor : IMotion
    {
        #region 成员变量
        private CurrentState _state = CurrentState.Active; // 运动状态
        private float _standardTime; // 标准运动时间
        private float _startTime; // 开始时间
        private float _endTime; // 结束时间
        public MotionType CurrentMotion;
        private float currentTimeRate = 0; // 当前时间系数
        public float startTimeRate = 0; // 起始时间系数
        private float restTime;           //剩余运动时间
        private float postTime;     //暂离或处理结果界面前的运动时间
        private float lastFrameTime; //记录最后一帧

        public GameObject currentOBJ;
        /// <summary>
        /// Colour keys in order: start, any middle colours, end. There are always at least two,
        /// which Move relies on.
        /// </summary>
        public List<Color> middleColor = new List<Color>();
        public Color _startColor;
        public Color _endColor;
        #endregion

        #region 接口属性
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

        /// <summary>
        /// Speed and pause live in the shared Motion_Data, so setting them here affects every
        /// motion.
        /// </summary>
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
        #endregion

        #region 接口函数
        /// <summary>
        /// 初始化
        /// </summary>
        public void Init()
        {
            // Sets only the first material's colour, through Renderer.material.
            currentOBJ.GetComponent<Renderer>().material.color = _startColor;
        }

        /// <summary>
        /// 暂停处理
        /// </summary>
        /// <param name="play_status"></param>
        public void Pause(bool play_status) // 暂停处理
        {
        }

        public void ChangeRate(float current_rate, float current_time)
        {
            // Scales the remaining time by SpeedRate/current_rate. For example, with SpeedRate 1
            // and current_rate 2 at time 2, an EndTime of 10 becomes 2 + 8 × 0.5 = 6.
            EndTime = current_time + (EndTime - current_time) * SpeedRate / current_rate;
        }

        /// <summary>
        /// 执行颜色渐变
        /// </summary>
        /// <param name="current_time"></param>
        /// <param name="speed_rate"></param>
        /// <param name="delta_time"></param>
        public void Move(float current_time, float speed_rate, float delta_time)
        {
            if (current_time > EndTime)
            {
                return;
            }
            // 计算连续颜色
            float tmpTotalTime = EndTime/(middleColor.Count-1);
            // The run is split into equal segments, one per pair of neighbouring keys. tmpInd
            // picks the segment and tmpRestTime/tmpTotalTime gives the fraction through it.
            // Example: EndTime 6 with three keys gives 3-second segments; at time 4.5, tmpInd is 1
            // and the fraction is 0.5, so the colour is halfway from the middle key to the end
            // key.
            int tmpInd = Mathf.Min((int)(current_time / tmpTotalTime), middleColor.Count - 2);
            float tmpRestTime = current_time - tmpInd * tmpTotalTime;
            Color tmpTargetColor = new Color(middleColor[tmpInd].r + ((middleColor[tmpInd + 1].r - middleColor[tmpInd].r) * ((tmpRestTime) / tmpTotalTime)), middleColor[tmpInd].g + ((middleColor[tmpInd + 1].g - middleColor[tmpInd].g) * (tmpRestTime / tmpTotalTime)), middleColor[tmpInd].b + ((middleColor[tmpInd + 1].b - middleColor[tmpInd].b) * (tmpRestTime / tmpTotalTime)), middleColor[tmpInd].a + ((middleColor[tmpInd + 1].a - middleColor[tmpInd].a) * (tmpRestTime / tmpTotalTime)));
            for (int i = 0; i < currentOBJ.GetComponent<Renderer>().materials.Length; i++)
            {
                // Below 0.99 alpha the material switches to the Transparent/Diffuse shader so the
                // fade can show. Otherwise alpha snaps to 1 and the shader stored for this object
                // and slot in State_MatChangeColor._mtasShaderDic is put back, which needs the
                // entry that Motion_Program_MatChangeColor records.
                if (tmpTargetColor.a < 0.99f)
                {
                    currentOBJ.GetComponent<Renderer>().materials[i].shader = Shader.Find("Transparent/Diffuse");
                    currentOBJ.GetComponent<Renderer>().materials[i].SetColor("_Color", tmpTargetColor);
                }
                else
                {
                    tmpTargetColor.a = 1;
                    currentOBJ.GetComponent<Renderer>().materials[i].SetColor("_Color", tmpTargetColor);
                    currentOBJ.GetComponent<Renderer>().materials[i].shader = State_MatChangeColor._mtasShaderDic[currentOBJ.name][i];
                }
            }
        }

        private float TimeRate(float current_time)
        {
            currentTimeRate = startTimeRate + ((current_time - postTime) / restTime);
            return currentTimeRate;
        }

        /// <summary>
        /// 正常直接判断是否时间已到
        /// </summary>
        /// <param name="current_time"></param>
        /// <returns></returns>
        public bool TimesUp(float current_time)
        {
            // Returns true once current_time passes EndTime, the same point at which Move stops
            // changing the colour.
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

        /// <summary>
        /// 后处理
        /// </summary>
        public void PostProcess()
        {
            // Applies the exact end colour, because Move's last frame can stop short of it. The
            // same shader rule as in Move applies.
            for (int i = 0; i < currentOBJ.GetComponent<Renderer>().materials.Length; i++)
            {
                if (_endColor.a < 0.99f)
                {
                    currentOBJ.GetComponent<Renderer>().materials[i].shader = Shader.Find("Transparent/Diffuse");
                    currentOBJ.GetComponent<Renderer>().materials[i].SetColor("_Color", _endColor);
                }
                else
                {
                    _endColor.a = 1;
                    currentOBJ.GetComponent<Renderer>().materials[i].SetColor("_Color", _endColor);
                    currentOBJ.GetComponent<Renderer>().materials[i].shader = State_MatChangeColor._mtasShaderDic[currentOBJ.name][i];
                }
            }
        }

        /// <summary>
        /// 修正执行时间
        /// </summary>
        /// <param name="delta_time"></param>
        /// <param name="speed_rate"></param>
        private void TimeCorrection(float delta_time, float speed_rate)
        {
        }
        #endregion
    } // Class end
} // Namespace end
