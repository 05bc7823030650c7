/*
 * Drives the liquid columns of a U-tube by passing settings from one table row to a UModelControl
 * component on the left column object. The builder reads a linked expression variable ID, the left
 * and right column object names, a movement direction, a change speed and a scale direction from
 * columns 3 to 8. In the editor it logs each bad value; it rejects a row only when the left column
 * object is not found. When the
 * action starts, Init attaches UModelControl if it is missing and hands it all six settings. The
 * timing members do no scene work, and EndTime stays 0, so the action finishes at once. In editing
 * create mode, the raw cell texts are recorded as a restorable state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Blueprint.Data;

/// <summary>
/// Motion_UModel（生成motion、执行、跳过控制）
/// </summary>
namespace Motion.MotionPlatform
{
    public class Motion_UModel : IMotion
    {
        // 基础特性
        private float _standardTime = 0.0f;
        private float _startTime = 0.0f;
        private float _endTime = 0.0f;
        private CurrentState _state = CurrentState.Active;

        /// <summary>
        /// 当前运动类
        /// </summary>        
        public MotionType CurrentMotion = MotionType.INVALID;
        private float currentTimeRate = 0;
        public float startTimeRate = 0f;
        private float restTime = 0f;
        private float postTime = 0f;
        private float lastFrameTime = 0f;

        /// <summary>
        /// leftObj both supplies a column and hosts the UModelControl; the builder rejects a row
        /// whose lookup for it failed, so Init receives a found object.
        /// </summary>
        public GameObject leftObj;
        public GameObject rightObj;
        public Vector3 direction;
        public Vector3 scaleDirection;
        public float changeSpeed;
        /// <summary>
        /// ID of an expression variable, checked with ExpressionManager.IsCreated when the row is
        /// read and passed unchanged to UModelControl.Initial.
        /// </summary>
        public string relatedStr;

        /// <summary>
        /// 构造函数
        /// </summary>
        public Motion_UModel()
        {
        }

        // Properity_运动的当前状态，已结束？尚未开始？正在进行？
        public CurrentState State
        {
            get { return _state; }
            set { _state = value; }
        }

        // Properity_10s标准时间(s)
        public float StandardTime
        {
            get { return _standardTime; }
            set { _standardTime = value; }
        }

        // Properity_10s起始时间(s)
        public float StartTime
        {
            get { return _startTime; }
            set { _startTime = value; }
        }

        // Properity_10s终止时间(s)
        public float EndTime
        {
            get { return _endTime; }
            set { _endTime = value; }
        }

        // Properity_10s运动速率
        public float SpeedRate
        {
            get { return Motion_Data.SpeedRate; }
            set { Motion_Data.SpeedRate = value; }
        }

        // Properity_10s暂停控制
        public bool PauseControl
        {
            get { return Motion_Data.PauseControl; }
            set { Motion_Data.PauseControl = value; }
        }

        /// <summary>
        /// 初始准备
        /// </summary>
        public void Init()
        {
            // Adding the component only when absent keeps one UModelControl per left object, even
            // when several rows or repeated starts use the same object.
            if (leftObj.GetComponent<UModelControl>() == null)
            {
                leftObj.AddComponent<UModelControl>();
            }
            // Initial is called on every start, so the latest row's settings replace whatever the
            // component held before.
            leftObj.GetComponent<UModelControl>().Initial(relatedStr, leftObj, rightObj, direction, changeSpeed, scaleDirection);
        }

        /// <summary>
        /// 暂停控制
        /// </summary>
        /// <param name="play_status">是否播放动画？true为继续，false为暂停</param>
        public void Pause(bool play_status)
        {
            if (play_status == true)
            {
            }
            else
            {
            }
        }


        // 对运动进行播放速率调整
        /// <summary>
        /// 速率调整
        /// </summary>
        /// <param name="current_rate">当前倍率</param>
        /// <param name="current_time">当前时间</param>
        public void ChangeRate(float current_rate, float current_time)
        {
        }

        /// <summary>
        /// 运动中帧的具体过程
        /// </summary>
        /// <param name="current_time">当前常规时间</param>
        /// <param name="speed_rate">当前实际速率</param>
        /// <param name="delta_time">当前实际帧率</param>
        public void Move(float current_time, float speed_rate, float delta_time)
        {
            if (TimeRate(current_time) > 1.001f || current_time > EndTime)
            {
                return;
            }
            lastFrameTime = current_time;
        }

        // get the rate of standard time
        /// <summary>
        /// 返回运动现在的时间进度
        /// </summary>
        /// <param name="current_time"></param>
        /// <returns></returns>
        private float TimeRate(float current_time)
        {
            currentTimeRate = startTimeRate + (current_time - postTime) / restTime;
            return currentTimeRate;
        }

        /// <summary>
        /// 运动结束判断
        /// </summary>
        /// <param name="current_time"></param>
        /// <returns></returns>
        public bool TimesUp(float current_time)
        {
            // The builder never sets EndTime, so it stays 0 and this returns true as soon as
            // current_time is above 0.
            if (current_time > EndTime)
            {
                if (EndTime - lastFrameTime > 0)
                {
                    this.TimeCorrection(EndTime - lastFrameTime, this.SpeedRate);
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// 善后（对象状态的最终确定）
        /// </summary>
        public void PostProcess()
        {
        }

        /// <summary>
        /// Time Correction of move process
        /// </summary>   
        /// <param name="delta_time"></param>
        /// <param name="speed_rate"></param>
        private void TimeCorrection(float delta_time, float speed_rate)
        {
        }
    }
}

/// <summary>
/// U模型液体液位变化Program文件
/// </summary>
namespace Motion.MotionPlatform
{
    /// <summary>
    /// Motion_Program_UModel script
    /// </summary>
    public class Motion_Program_UModel : IMotionFunctionInfo
    {
        /// <summary>
        /// 构造
        /// </summary>
        public Motion_Program_UModel()
        {
        }

        /// <summary>
        /// 生成màn运动的方法
        /// </summary>
        /// <param name="data_row">ExcelTool数据行</param>
        /// <param name="group_table">ExcelTool group表</param>
        /// <param name="motion_list">接受被创建motion的list</param>
        /// <returns>IMotion生成成功</returns>
        public bool InfoGet(BlueTableRow data_row, string row_id, BlueTable group_table,
                            IList<IMotion> motion_list, IList<IList<IMotion>> complex_motion_list)
        {
            Motion_UModel tmpMotion = new Motion_UModel();

            // One flag is passed by ref to every conversion below, and each check reads it
            // straight after its own call.
            bool isOk = true;

            Hashtable stateParaList = new Hashtable();
            /*****************************关联变量读取*************************************/            
            string relatedStr = data_row[3].ToString();
            // IsCreated is evaluated even outside the editor; only the log is limited to editor
            // mode.
            if (!Expression.impl.ExpressionManager.IsCreated(relatedStr)&& Motion_Data.isEditor)
            {

                Debug.LogError(data_row.Pos(3) + "，U形管关联变量ID填写错误！");
            }
            // The ID is stored and recorded even when the check above failed.
            tmpMotion.relatedStr = relatedStr;
            stateParaList.Add("RelatedVar", relatedStr);

            /*****************************液体柱物体名读取*************************************/
            string leftobjName = data_row[4].ToString();
            GameObject leftobj = GameObject.Find(leftobjName);
            if (leftobj == null && Motion_Data.isEditor)
            {
                Debug.LogError(data_row.Pos(4) + "，U形管左边液体柱物体名填写错误！");
            }
            if (leftobj == null)
            {
                return false;
            }
            tmpMotion.leftObj = leftobj;
            stateParaList.Add("LeftObj", leftobjName);

            /*****************************液体柱物体名读取*************************************/
            string rightobjName = data_row[5].ToString();
            GameObject rightobj = GameObject.Find(rightobjName);
            if (rightobj == null && Motion_Data.isEditor)
            {
                Debug.LogError(data_row.Pos(5) + "，U形管右边液体柱物体名填写错误！");
            }
            tmpMotion.rightObj = rightobj;
            stateParaList.Add("RightObj", rightobjName);
            /*****************************液体柱移动方向读取*************************************/
            string OffsetDir_str = data_row[6].ToString();
            // Whatever vector the conversion returns is stored even when parsing failed, because a
            // failure is only logged.
            Vector3 OffsetDir = Motion_Compute.Vector3Conversion(OffsetDir_str, ref isOk);
            if (!isOk && Motion_Data.isEditor)
            {
                Debug.LogError(data_row.Pos(6) + "，U形管液体柱移动方向填写错误！");
            }
            tmpMotion.direction = OffsetDir;
            stateParaList.Add("Direction", OffsetDir_str);

            /*****************************液体柱移动速度读取*************************************/
            string speed_str = data_row[7].ToString();
            float speed = Motion_Compute.FloatConversion(speed_str, ref isOk);
            if (!isOk && Motion_Data.isEditor)
            {
                Debug.LogError(data_row.Pos(7) + "，U形管液体柱变化速度填写错误！");
            }
            tmpMotion.changeSpeed = speed;
            stateParaList.Add("Speed", speed_str);
            /*****************************液体柱变化方向向量读取*************************************/
            string ChangeDir_str = data_row[8].ToString();
            Vector3 ChangeDir = Motion_Compute.Vector3Conversion(ChangeDir_str, ref isOk);
            if (!isOk && Motion_Data.isEditor)
            {
                Debug.LogError(data_row.Pos(8) + "，U形管液体柱缩放方向填写错误！");
            }
            tmpMotion.scaleDirection = ChangeDir;
            stateParaList.Add("ScaleDirection", ChangeDir_str);
            // Added on every path that reaches here; the method then returns true.
            motion_list.Add(tmpMotion);


            if(Motion_Data.isEditor && MotionPlatformData.currentMotion == MotionPlatformState.CreateState)
            {
                //生成current str
                string stateParaStr = relatedStr + "~" + leftobjName + "~" + rightobjName + "~" + OffsetDir_str + "~" + speed_str + "~" + ChangeDir_str;
                
                // The state key joins the six raw cell texts with '~' in column order, for example
                // A, L, R, D, S and C give "A~L~R~D~S~C". The Hashtable carries the same texts
                // under named keys.
                MotionPlatformData.stateControlManager.AddState(MotionPlatformData.excelName, MotionPlatformData.mainRowNumber+2, "State_UModel", stateParaStr, stateParaList);
            }
            return true;
        }
    }
}
