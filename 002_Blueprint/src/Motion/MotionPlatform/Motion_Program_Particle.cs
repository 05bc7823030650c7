/*
 * Reads a particle-effect row into a Motion_Particle. The motion holds the target object, emit
 * flag, size, gravity multiplier and rate, plus the names of any formula variables those values
 * came from. Values prefixed with $ are resolved through VariableManager while the row is parsed.
 * In editor CreateState mode, the raw cell text is also recorded as tuning state for
 * the object. The motion itself (Motion_Particle.cs) starts the effect at Init.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;
using Expression.impl;

namespace Motion.MotionPlatform
{
    /// <summary>
    /// 读取Excel粒子特效的文件
    /// </summary>
    public class Motion_Program_Particle : IMotionFunctionInfo
    {

        /// <summary>
        /// A missing object is logged and the row is refused. Every other problem here is logged,
        /// but the row is still accepted: an unparsable number falls back to 0 because TryParse
        /// writes 0 on failure.
        /// </summary>
        public bool InfoGet(Blueprint.Data.BlueTableRow data_row, string row_id, Blueprint.Data.BlueTable group_table, IList<IMotion> motion_list, IList<IList<IMotion>> complex_motion_list)
        {
            //实例化相对应的对象
            Motion_Particle motion_item = new Motion_Particle();

            //添加到调参状态系统里面的状态信息
            Hashtable stateTable = new Hashtable();

            //添加响应的粒子特效物体
            string name = data_row[3].ToString();
            GameObject particleOBJ = GameObject.Find(name);
            if (particleOBJ == null)
            {
                Debug.LogError(data_row.Pos(3) + "，粒子特效的物体名填写错误！");
                return false;
            }
            motion_item.obj = particleOBJ;

            //是否开启粒子
            motion_item.isEmit = true;
            // Only the text FALSE, in any letter case, turns emission off; an empty cell or any
            // other text leaves it on.
            if (data_row[4].ToString().ToUpper() == "FALSE")
            {
                motion_item.isEmit = false;
            }
            stateTable.Add("IsEmit", motion_item.isEmit);

            //平均大小填写
            float size = 0.0f;
            string sizeCompute = data_row[5].ToString();
            // A leading $ marks a variable, e.g. "$Size" reads variable Size and records it under
            // StartSize; the direct cast needs the variable to hold a boxed float.
            if (sizeCompute.Length > 0 && sizeCompute[0] == '$')//大小填写的是变量的形式
            {
                size = (float)VariableManager.GetValue(sizeCompute.Substring(1));
                motion_item.dicRelatedVars.Add("StartSize", sizeCompute.Substring(1));
            }
            else if (!float.TryParse(sizeCompute, out size))
            {
                Debug.LogError(data_row.Pos(5) + "，粒子特效的大小填写错误！");
            }
            motion_item.particleSize = size;
            // The state table keeps the cell text, such as "$Size", not the resolved number.
            stateTable.Add("Size", sizeCompute);

            //重力影响填写
            float gravity = 0.0f;
            sizeCompute = data_row[6].ToString();
            if (sizeCompute.Length > 0 && sizeCompute[0] == '$')//大小填写的是变量的形式
            {
                // Gravity goes through ToString and float.Parse instead of a cast, so any numeric
                // variable type converts.
                gravity = float.Parse(VariableManager.GetValue(sizeCompute.Substring(1)).ToString());
                motion_item.dicRelatedVars.Add("GravityMultiplier", sizeCompute.Substring(1));
            }
            else if (!float.TryParse(sizeCompute, out gravity))
            {
                Debug.LogError(data_row.Pos(6) + "，粒子特效的重力影响填写错误！");
            }
            motion_item.gravityMultiplier = gravity;
            stateTable.Add("Gravity", sizeCompute);

            //速度填写
            float rate = 0.0f;
            sizeCompute = data_row[7].ToString();
            if (sizeCompute.Length > 0 && sizeCompute[0] == '$')//大小填写的是变量的形式
            {
                // Rate uses a direct cast like size, so its variable must also hold a boxed float.
                rate = (float)VariableManager.GetValue(sizeCompute.Substring(1));
                motion_item.dicRelatedVars.Add("Rate", sizeCompute.Substring(1));
            }
            else if (!float.TryParse(sizeCompute, out rate))
            {
                Debug.LogError(data_row.Pos(7) + "，粒子特效的速度填写错误！");
            }
            motion_item.particleRate = rate;
            stateTable.Add("Rate", sizeCompute);

            //添加动作信息
            motion_list.Add(motion_item);

            if (Motion_Data.isEditor)
            {
                if (MotionPlatformData.currentMotion == MotionPlatformState.CreateState)
                {
                    // Tuning state is stored as State_Particle, keyed by the particle object's
                    // name.
                    MotionPlatformData.stateControlManager.AddState(MotionPlatformData.excelName, MotionPlatformData.mainRowNumber + 2, "State_Particle", particleOBJ.name, stateTable);
                }
            }

            return true;
        }
    }

#if false // 重复定义：粒子特效的动作以Motion_Particle.cs为准（该处的Init不启动粒子），此处不参与编译
    /// <summary>
    /// 粒子特效的动作 
    /// </summary>
    public class Motion_Particle : IMotion
    {
        #region 实现方法
        private CurrentState _state = CurrentState.Follow;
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
        public MotionType CurrentMotion = MotionType.MOTION_TYPE_INSTANTCHANGE;

        //时间状态记录符
        private float currentTimeRate = 0.0f;  //当前速度补偿值
        public float startTimeRate = 0.0f;  //起始速度补偿值
        private float restTime = 0.0f;  //除去刚体运动等，持续运动剩余时间
        private float postTime = 0.0f;  //跳过刚体动作后的开始时间
        private float lastFrameTime = 0.0f; //上一帧的结束时间 

        #endregion
        public GameObject obj;									//粒子物体
        public float particleSize;								//粒子大小
        public float particleRate;								//发射速度
        public float gravityMultiplier;							//重力影响
        public bool isEmit;										//是否开启粒子
        public bool useColor = false;
        public Vector3 colorVector = new Vector3();				//颜色设置
        /// <summary>
        /// Maps the setting names StartSize, GravityMultiplier and Rate to the variables their
        /// values were read from; constant values add no entry.
        /// </summary>
        public Dictionary<string, string> dicRelatedVars = new Dictionary<string, string>();	//关联的变量

        public void Init()
        {
            return;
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
            // Rescales the remaining time from the shared old rate to the new one; e.g. at time 1
            // with EndTime 5, old rate 1 and new rate 4, EndTime becomes 1 + 4 × 1 / 4 = 2.
            this.EndTime = current_time + (this.EndTime - current_time) * this.SpeedRate / current_rate;
        }

        /// <summary>
        /// Only records the time of the last frame that ran before the end time; no particle
        /// setting is applied here.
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
            return;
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
#endif
}
