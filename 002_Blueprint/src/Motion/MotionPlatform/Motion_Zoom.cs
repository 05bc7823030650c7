/*
 * Scales a group of transforms, on chosen local axes only, from a start value to an end value over
 * a set duration. The builder reads a group number and finds the group's object names in that
 * column of the group table. It then checks the axis letters, the start value, the end value and
 * the duration. It applies the start scale as soon as the row is read, and sets EndTime to the
 * duration divided by the shared speed rate. During playback, Init turns the range into a rate per
 * standard second, Move adds to a running value each frame, and PostProcess writes EndScale
 * exactly. In editing create mode, the object names and the target scale of each object are
 * recorded as a restorable state.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Blueprint.Data;

/// <summary>
/// 缩放运动 Motion_Zoom（生成motion、执行、跳过控制）
/// </summary>
namespace Motion.MotionPlatform
{
    public class Motion_Zoom : IMotion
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
        private float restTime = 0f;
        private float postTime = 0f;
        private float lastFrameTime = 0f;

        /// <summary>
        /// Kept in group-table order; SetScale, GetScaleString and the recorded name string all
        /// walk it in that same order.
        /// </summary>
        public List<Transform> ZoomTrans = new List<Transform>() ;
        public float startTimeRate = 0f;

        public float StartScale = 1.0f;
        public float EndScale = 1.0f;

        /// <summary>
        /// Only SetAxis sets these, and only ever to true, so letters from repeated calls add up.
        /// </summary>
        private bool _xSet = false;
        private bool _ySet = false;
        private bool _zSet = false;
        /// <summary>
        /// Scale units per standard second, derived in Init.
        /// </summary>
        private float _scaleSpeed = 1.0f;
        private float _setValue = 1.0f;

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
        /// 初始准备,例如找到修改的状态
        /// </summary>
        public void Init()
        {
            // Start 1, end 3 and time 2 give 1 per second. A time of 0, which the builder allows,
            // gives Infinity, or NaN when start equals end. PostProcess writes EndScale directly
            // and does not use this rate.
            _scaleSpeed = (EndScale - StartScale) / StandardTime;
            // Resetting the running value here makes each start begin from StartScale, not from
            // where a previous run left off.
            _setValue = StartScale;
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
            // Scales the time left by old rate over new rate: EndTime 10, time 4, shared rate 1,
            // new rate 2 gives 4 + 6·1/2 = 7. The shared SpeedRate must still hold the old rate
            // when this runs, or the factor is 1.
            EndTime = current_time + (EndTime - current_time) * SpeedRate / current_rate;
            return;        }


        // 运动中帧的具体过程
        /// <summary>
        /// 运动中帧的具体过程
        /// </summary>
        /// <param name="current_time">当前常规时间</param>
        /// <param name="speed_rate">当前实际速率</param>
        /// <param name="delta_time">当前实际帧率</param>
        public void Move(float current_time, float speed_rate, float delta_time)
        {
            // Past EndTime the running value stops changing; the exact end value comes only from
            // PostProcess.
            if (current_time > EndTime)
            {
                return;
            }

            // Simple frame-by-frame integration: rate 1 per second at speed 2 over a 0.02 s frame
            // adds 0.04. Frame timing makes the last value miss EndScale slightly, which is why
            // PostProcess sets it exactly.
            _setValue += speed_rate * _scaleSpeed * delta_time;
            SetScale(_setValue);
        }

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
            if (current_time > EndTime)
            {
                // TimeCorrection has an empty body, so past EndTime this only reports completion.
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
            // Sets the target exactly, so the accumulated drift from Move does not remain.
            SetScale(EndScale);
        }

        /// <summary>
        /// Time Correction of move process
        /// </summary>   
        /// <param name="delta_time"></param>
        /// <param name="speed_rate"></param>
        private void TimeCorrection(float delta_time, float speed_rate)
        {
        }

        public void SetAxis(string axis)
        {
            // Any character that is not x or y sets z. The builder passes only trimmed lowercase
            // strings already limited to x, y and z, and repeats such as "xx" change nothing.
            for (int i = 0; i < axis.Length; i++)
            {
                if (axis[i] == 'x')
                {
                    _xSet = true;
                }
                else if (axis[i] == 'y')
                {
                    _ySet = true;
                }
                else
                {
                    _zSet = true;
                }
            }
        }

        public void SetScale(float scale_value)
        {
            foreach (Transform tmpT in ZoomTrans)
            {
                // localScale is a struct copy, so axes that are not selected keep their current
                // values when it is written back.
                Vector3 v3Local = tmpT.localScale;
                if (_xSet)
                {
                    v3Local.x = scale_value;
                }
                if (_ySet)
                {
                    v3Local.y = scale_value;
                }
                if (_zSet)
                {
                    v3Local.z = scale_value;
                }
                tmpT.localScale = v3Local;
            }
        }

        /// <summary>
        /// Returns, without changing anything, the scale each transform would have with value on
        /// the selected axes. For two transforms at (1,2,3) and (4,5,6), axis y and value 0.5, it
        /// returns "1,0.5,3~4,0.5,6".
        /// </summary>
        public string GetScaleString(float value)
        {
            string result = string.Empty;

            foreach (Transform tmpT in ZoomTrans)
            {
                Vector3 v3Local = tmpT.localScale;
                if (_xSet)
                {
                    v3Local.x = value;
                }
                if (_ySet)
                {
                    v3Local.y = value;
                }
                if (_zSet)
                {
                    v3Local.z = value;
                }
                result += v3Local.x + "," + v3Local.y + "," + v3Local.z + "~";
            }
            // Drops the trailing '~'; with an empty ZoomTrans this Substring call would throw, but
            // the builder always adds at least one transform first.
            result = result.Substring(0, result.Length - 1);
            return result;
        }
    }
}

/// <summary>
/// 运动Program
/// </summary>
namespace Motion.MotionPlatform
{
    /// <summary>
    /// Program
    /// </summary>
    public class Motion_Program_Zoom : IMotionFunctionInfo
    {
        /// <summary>
        /// 构造
        /// </summary>
        public Motion_Program_Zoom()
        {
        }

        /// <summary>
        /// 生成运动的方法
        /// </summary>
        /// <param name="data_row">ExcelTool数据行</param>
        /// <param name="group_table">ExcelTool group表</param>
        /// <param name="motion_list">接受被创建motion的list</param>
        /// <returns>IMotion生成成功</returns>
        public bool InfoGet(BlueTableRow data_row, string row_id, BlueTable group_table,
                            IList<IMotion> motion_list, IList<IList<IMotion>> complex_motion_list)
        {
            Motion_Zoom tmpMotion = new Motion_Zoom();

            Hashtable stateParaList = new Hashtable();

            bool isOk = true;

            /*****************************物体名读取*************************************/
            int group_num = Motion_Compute.IntConversion(data_row[3].ToString(), ref isOk) + 1;
            if (!isOk)
            {
                if (Motion_Data.isEditor)
                {
                    Debug.LogError(data_row.Pos(3) + "，缩放运动Group填写错误！");
                }
                return false;
            }            
            else
            {
                // The group cell value plus one is the column index, so cell 0 reads column 1; the
                // check keeps the column between 1 and ColumnCount − 1.
                if (group_num >= group_table.ColumnCount || group_num <= 0 )
                {
                    if (Motion_Data.isEditor)
                    {
                        Debug.LogError(data_row.Pos(3) + "，缩放运动Group组号超出范围");
                    }
                    return false;
                }
                //设定父物体
                string ObjName = string.Empty;
                // Row 0 of the group column must name an existing object; only this first entry
                // makes the whole row fail straight away.
                ObjName = group_table[0][group_num].ToString();

                Transform Trans = null;
                try
                {
                    // Find returns null for a missing name, and reading .transform then throws;
                    // the catch turns that into a logged rejection.
                    Trans = GameObject.Find(ObjName).transform;
                }
                catch
                {
                    if (Motion_Data.isEditor)
                    {
                        Debug.LogError(data_row.Pos(3) + "，，缩放运动Group第一个物体填写错误，" + ObjName + "该物体在场景中不存在！");
                    }
                    return false;
                }
                tmpMotion.ZoomTrans.Add(Trans);
                // Later rows are read up to the first empty cell, and any names below that cell
                // are ignored.
                for (int i = 1; i < group_table.RowCount; i++)
                {
                    ObjName = group_table[i][group_num].ToString();

                    // 为空块跳出
                    if (ObjName == string.Empty)
                    {
                        break;
                    }

                    try
                    {
                        Trans = GameObject.Find(ObjName).transform;
                    }
                    catch
                    {
                        // These misses are logged even outside the editor, and the loop goes on so
                        // every bad name is reported before the row is rejected.
                        isOk = false;
                        Debug.LogError(ObjName + "，该物体在场景中不存在！");
                        continue;
                    }                    
                    tmpMotion.ZoomTrans.Add(Trans);
                }
                if (!isOk)
                {
                    if (Motion_Data.isEditor)
                    {
                        Debug.LogError(data_row.Pos(3) + "，Group号对应的Group表填写有错误！");
                    }
                    return false;
                }
            }

            /*****************************缩放轴读取*************************************/
            if (data_row[4].ToString() != string.Empty)
            {
                // The cell is trimmed and lowercased before each check, so "XY" passes, but spaces
                // inside it fail the letter test.
                if (data_row[4].ToString().Trim().Length <= 3)
                {
                    for (int i = 0; i < data_row[4].ToString().Trim().Length; i++)
                    {
                        if (!(data_row[4].ToString().Trim().ToLower()[i] == 'x' ||
                              data_row[4].ToString().Trim().ToLower()[i] == 'y' ||
                              data_row[4].ToString().Trim().ToLower()[i] == 'z'))
                        {
                            if (Motion_Data.isEditor)
                            {
                                Debug.LogError(data_row.Pos(4) + "，缩放轴必须为xyz轴！");
                            }
                            return false;
                        }
                    }
                    tmpMotion.SetAxis(data_row[4].ToString().Trim().ToLower());
                    stateParaList.Add("Axis", data_row[4].ToString().Trim().ToLower());
                }
                else
                {
                    if (Motion_Data.isEditor)
                    {
                        Debug.LogError(data_row.Pos(4) + "，缩放轴填写超过3个！");
                    }
                    return false;
                }
            }
            else
            {
                if (Motion_Data.isEditor)
                {
                    Debug.LogError(data_row.Pos(4) + "，缩放轴填写为空！");
                }
                return false;
            }
            
            /*****************************起始值读取*************************************/
            float s_Value = 1.0f;
            try
            {
                // float.Parse follows the current culture and throws on empty or malformed text,
                // which the catch reports; zero passes and only negatives are rejected.
                s_Value = float.Parse(data_row[5].ToString());
                if (s_Value < 0)
                {
                    if (Motion_Data.isEditor)
                    {
                        Debug.LogError(data_row.Pos(5) + ", 错误值：[" + data_row[5].ToString() + "]，初始值不能小于0！");
                    }
                    return false;
                }
            }
            catch
            {
                if (Motion_Data.isEditor)
                {
                    Debug.LogError(data_row.Pos(5) + ", 错误值：[" + data_row[5].ToString() + "]，初始值格式错误！");
                }
                return false;
            }
            tmpMotion.StartScale = s_Value;
            // The group takes its start scale as soon as the row is read, before the action is
            // ever run.
            tmpMotion.SetScale(s_Value);

            /*****************************终止值读取*************************************/
            float e_Value = 1.0f;
            try
            {
                e_Value = float.Parse(data_row[6].ToString());
                if (e_Value < 0)
                {
                    if (Motion_Data.isEditor)
                    {
                        Debug.LogError(data_row.Pos(6) + ", 错误值：[" + data_row[6].ToString() + "]，终止缩放值不能小于0！");
                    }
                    return false;
                }
            }
            catch
            {
                if (Motion_Data.isEditor)
                {
                    Debug.LogError(data_row.Pos(6) + ", 错误值：[" + data_row[6].ToString() + "]，终止缩放值格式错误！");
                }
                return false;
            }
            // The recorded Value uses current scales, which were just set to the start value, so
            // it holds the end value on the selected axes and the unchanged values on the others.
            tmpMotion.EndScale = e_Value;
            //添加状态参数
            stateParaList.Add("Value", tmpMotion.GetScaleString(e_Value));

            /*****************************标准持续时间读取*************************************/
            float standTime = 1.0f;
            try
            {
                // Only negatives are rejected, so a duration of 0 reaches Init's division.
                standTime = float.Parse(data_row[7].ToString());
                if (standTime < 0)
                {
                    if (Motion_Data.isEditor)
                    {
                        Debug.LogError(data_row.Pos(7) + ", 错误值：[" + data_row[7].ToString() + "]，持续时间不能小于0！");
                    }
                    return false;
                }
            }
            catch
            {
                if (Motion_Data.isEditor)
                {
                    Debug.LogError(data_row.Pos(7) + ", 错误值：[" + data_row[7].ToString() + "]，持续时间格式错误！");
                }
                return false;
            }

            tmpMotion.StandardTime = standTime;
            // A 4 s duration at shared speed 2 gives an EndTime of 2.
            tmpMotion.EndTime = tmpMotion.StandardTime / tmpMotion.SpeedRate;
            motion_list.Add(tmpMotion);

            //编辑状态下执行
            if (Motion_Data.isEditor &&MotionPlatformData.currentMotion == MotionPlatformState.CreateState)
            {
                //生成current str
                string stateParaStr = string.Empty;
                // Names are joined with '~' in ZoomTrans order, matching the order of the
                // per-object scales in the Value string.
                foreach (Transform tmpT in tmpMotion.ZoomTrans)
                {
                    stateParaStr += tmpT.name + "~";
                }
                stateParaStr = stateParaStr.Substring(0, stateParaStr.Length-1);
                MotionPlatformData.stateControlManager.AddState(MotionPlatformData.excelName, MotionPlatformData.mainRowNumber + 2, "State_Zoom", stateParaStr, stateParaList);
            }

            return true;
        }
    }
}
