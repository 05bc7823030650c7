/*
 * Turns one table row into a motion that steps a named formula variable through simulated time and
 * prints the formula's current value into a UI Text. InfoGet reads the interval, duration and
 * start time, each either a literal or a "$"-prefixed formula-table variable. It rewrites each
 * standalone t in the formula to the column-7 name, registers that name as a variable and name +
 * "_Exp" as the expression, and finds the scene object with the same name. Because the object's
 * name equals the variable name, Init and Move reach both through _uguiOBJ.name. Init sets the
 * start value, Move advances it, and TimesUp reports when player time passes EndTime.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using Blueprint.Data;
using UnityEngine;
using Motion.MotionPlatform.Tools;


namespace Motion.MotionPlatform
{
    public class Motion_DynamicData : IMotion
    {

        public GameObject _uguiOBJ;
        public string WindowName = string.Empty;
        public string ID = string.Empty;


        /// <summary>
        /// Duration in simulated time; stepping stops once _timeRecoder reaches it.
        /// </summary>
        float _standardTime;
        float _startTime;
        float _endTime;

        int _startX;
        int _startY;

        int _endX;
        int _endY;

        /// <summary>
        /// Scaled frame time gathered since the last step that has not yet been used up as whole
        /// Frequency intervals.
        /// </summary>
        float _frequencyRecoder;
        /// <summary>
        /// Simulated time already stepped, built only from whole Frequency steps.
        /// </summary>
        float _timeRecoder;

        
        /// <summary>
        /// Simulated time between two evaluations; Move assumes it is greater than zero.
        /// </summary>
        public float Frequency;
        public float TotalTime;
        /// <summary>
        /// Offset added to the elapsed time before it is written to the variable, so the formula
        /// sees InitTime, InitTime + Frequency, and so on.
        /// </summary>
        public float InitTime;


        CurrentState _state = CurrentState.Active;


        public CurrentState State
        {
            get { return _state; }
            set { _state = value; }
        }

        /// <summary>
        /// Reads and writes the shared static Motion_Data.SpeedRate, so setting it here changes the
        /// rate seen by every motion.
        /// </summary>
        public float SpeedRate
        {
            set { Motion_Data.SpeedRate = value; }
            get { return Motion_Data.SpeedRate; }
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
        /// Writes InitTime into the variable named like the UI object, then re-evaluates the
        /// matching "_Exp" expression and shows its value. The label therefore shows the formula at
        /// the start time before any step.
        /// </summary>
        public void Init()
        {
            float _newValue = InitTime;

            Expression.impl.ExpressionManager.ChangeValue(_uguiOBJ.name,
                        _newValue);

            _uguiOBJ.GetComponent<Text>().text = Expression.impl.ExpressionManager.GetValue(_uguiOBJ.name + "_Exp").ToString();

        }

        public void Pause(bool play_status)
        {
        }

        /// <summary>
        /// Keeps current_time fixed and scales the time left before EndTime by SpeedRate /
        /// current_rate. For example, EndTime 10, current_time 4, SpeedRate 1 and current_rate 2
        /// give 4 + 6 * 1 / 2 = 7.
        /// </summary>
        public void ChangeRate(float current_rate, float current_time)
        {
            EndTime = current_time + (EndTime - current_time) * SpeedRate / current_rate;
        }

        /// <summary>
        /// Turns scaled frame time into whole sampling steps, so the label changes in discrete
        /// Frequency jumps whatever the frame rate; the remainder carries over to the next call.
        /// </summary>
        public void Move(float current_time, float speed_rate, float delta_time)
        {
            // Stops stepping once simulated time has gone past the duration.
            if (_timeRecoder > _standardTime)
            {
                return;
            }
            float value = 0f;
            _frequencyRecoder += delta_time*speed_rate;
            // Clamps the pending time so the last step lands on _standardTime. When _timeRecoder
            // already equals it, the pending time becomes zero and no further steps run.
            if(_timeRecoder+_frequencyRecoder > _standardTime)
            {
                _frequencyRecoder = _standardTime - _timeRecoder;
            }
            if(Frequency<=_frequencyRecoder)
            {
                // Example: Frequency 0.1 and pending 0.25 give two steps, which advance
                // _timeRecoder by 0.2 and leave 0.05 for the next frame.
                int deltaN = (int)(_frequencyRecoder / Frequency);
                for(int i=1;i<=deltaN;i++)
                {
                    _timeRecoder += Frequency;
                    value = _timeRecoder + InitTime;
                    // Each intermediate step is written and evaluated in order, not just the last
                    // one, so a long frame still passes through every sampled time.
                    Expression.impl.ExpressionManager.ChangeValue(_uguiOBJ.name, value);
                    _uguiOBJ.GetComponent<Text>().text = Expression.impl.ExpressionManager.GetValue(_uguiOBJ.name+"_Exp").ToString();
                    _startX = _endX;
                    _startY = _endY;
                }
                _frequencyRecoder -= Frequency * deltaN;
            }
        }

        /// <summary>
        /// The comparison is strict: with EndTime 2.5, a call at exactly 2.5 still returns false.
        /// </summary>
        public bool TimesUp(float current_time)
        {
            if (current_time > EndTime)
            {
                return true;
            }

            return false;
        }

        public void PostProcess()
        {
        }

    }


    public class Motion_Panel_DynamicData : IMotionFunctionInfo
    {
        public Motion_Panel_DynamicData()
        {

        }


        /// <summary>
        /// Reads columns 3 to 7 of one row. Each failure logs in editor mode only and returns false
        /// without adding a motion, so that row is dropped.
        /// </summary>
        public bool InfoGet(BlueTableRow data_row, string row_id, BlueTable group_table,
            IList<IMotion> motion_list, IList<IList<IMotion>> complex_motion_list)
        {
            Motion_DynamicData _dynamicMotion = new Motion_DynamicData();
            bool isCorrect = true;
            Hashtable groupArgs = new Hashtable();

//--------------采样频率--------------
            if (data_row[3].ToString().StartsWith("$"))
            {
                // The "$" test runs on the raw cell, but the lookup name is trimmed and its first
                // character dropped, so "$rate " looks up rate. A cell with spaces before the "$"
                // goes to the literal branch instead.
                if (!Expression.impl.ExpressionManager.IsCreated(data_row[3].ToString().Trim().Substring(1)))
                {
                    if (Motion_Data.isEditor)
                    {
                        Debug.LogError(data_row.Pos(3) + "，采样频率变量在公式表中不存在，请检查是否已记录状态信息！");
                    }
                    return false;
                }
                else
                {
                    // float.Parse uses the current culture's number format. Any failure in reading
                    // or parsing the stored value lands in the catch and rejects the row.
                    try
                    {
                        _dynamicMotion.Frequency = float.Parse(Expression.impl.ExpressionManager.GetValue(data_row[3].ToString().Trim().Substring(1)).ToString());
                    }
                    catch
                    {
                        if (Motion_Data.isEditor)
                        {
                            Debug.LogError(data_row.Pos(3) + "，采样频率变量转化错误，请确认时间为float或者int类型！");
                        }
                        return false;
                    }
                }
            }
            else
            {
                // isCorrect is shared by all the conversions. Because a false result ends the
                // method at once, a later check never sees an earlier failure.
                _dynamicMotion.Frequency = Motion_Compute.FloatConversion(data_row[3].ToString(), ref isCorrect);
                if (!isCorrect)
                {
                    if (Motion_Data.isEditor)
                    {
                        Debug.LogError(data_row.Pos(3) + "，采样频率格式出错！");
                    }
                    return false;
                }
            }

//------------画图持续时间-----------
            if (data_row[4].ToString().StartsWith("$"))
            {
                if (!Expression.impl.ExpressionManager.IsCreated(data_row[4].ToString().Trim().Substring(1)))
                {
                    if (Motion_Data.isEditor)
                    {
                        Debug.LogError(data_row.Pos(4) + "，画图持续时间变量在公式表中不存在，请检查是否已记录状态信息！");
                    }
                    return false;
                }
                else
                {
                    try
                    {
                        _dynamicMotion.TotalTime = float.Parse(Expression.impl.ExpressionManager.GetValue(data_row[4].ToString().Trim().Substring(1)).ToString());
                    }
                    catch
                    {
                        if (Motion_Data.isEditor)
                        {
                            Debug.LogError(data_row.Pos(4) + "，画图持续时间变量转化错误，请确认时间为float或者int类型！");
                        }
                        return false;
                    }
                }
            }
            else
            {
                _dynamicMotion.TotalTime = Motion_Compute.FloatConversion(data_row[4].ToString(), ref isCorrect);
                if (!isCorrect)
                {
                    if (Motion_Data.isEditor)
                    {
                        Debug.LogError(data_row.Pos(4) + "，画图持续时间格式错误！");
                    }
                    return false;
                }
            }
            // StandardTime is the duration in simulated time, and EndTime converts it to player
            // time at the current shared rate; for example, TotalTime 5 at SpeedRate 2 ends at
            // 2.5.
            _dynamicMotion.StandardTime = _dynamicMotion.TotalTime;
            _dynamicMotion.EndTime = _dynamicMotion.StandardTime / _dynamicMotion.SpeedRate;
//--------------画图初始时间  不填默认为0----------
            if (data_row[5].ToString() != string.Empty)
            {
                if (data_row[5].ToString().StartsWith("$"))
                {
                    if (!Expression.impl.ExpressionManager.IsCreated(data_row[5].ToString().Trim().Substring(1)))
                    {
                        if (Motion_Data.isEditor)
                        {
                            Debug.LogError(data_row.Pos(5) + "，画图初始时间变量在公式表中不存在，请检查是否已记录状态信息！");
                        }
                        return false;
                    }
                    else
                    {
                        try
                        {
                            _dynamicMotion.InitTime = float.Parse(Expression.impl.ExpressionManager.GetValue(data_row[5].ToString().Trim().Substring(1)).ToString());
                        }
                        catch
                        {
                            if (Motion_Data.isEditor)
                            {
                                Debug.LogError(data_row.Pos(5) + "，画图初始时间变量转化错误，请确认时间为float或者int类型！");
                            }
                            return false;
                        }
                    }
                }
                else
                {
                    _dynamicMotion.InitTime = Motion_Compute.FloatConversion(data_row[5].ToString(), ref isCorrect);
                    if (!isCorrect)
                    {
                        if (Motion_Data.isEditor)
                        {
                            Debug.LogError(data_row.Pos(5) + "，画图初始时间出错！");
                        }
                        return false;
                    }
                }
            }
            else
            {
                _dynamicMotion.InitTime = 0;
            }
//------------公式-----------
            string formula = data_row[6].ToString();
            if(formula == string.Empty)
            {
                if (Motion_Data.isEditor)
                {
                    Debug.LogError(data_row.Pos(6) + "，公式不能为空！");
                }
                return false;
            }
            // The column-7 name serves three purposes: it is the variable that replaces t, the
            // expression name once "_Exp" is appended, and the scene object looked up at the end.
            string der_var = data_row[7].ToString();
            string der_exp = data_row[7].ToString() + "_Exp";
            bool tem_flag = false; //判断时间公式时候包含时间变量t
            // Replaces each t that stands alone, with no letter, digit or underscore on either
            // side, by der_var. With der_var speed, "2*t+tan(t)" becomes "2*speed+tan(speed)"; the
            // t of tan is kept because 'a' follows it.
            for (int lCounter = 0; lCounter < formula.Length; lCounter++)
            {
                if (formula[lCounter] == 't')
                {
                    // At index 0 there is no previous character, so the else branch checks only
                    // the next one.
                    if (lCounter > 0)
                    {
                        if (char.IsLetterOrDigit(formula[lCounter - 1]) || formula[lCounter - 1] == '_')
                        {
                            continue;
                        }
                        if (lCounter < formula.Length - 1 && (char.IsLetterOrDigit(formula[lCounter + 1]) || formula[lCounter + 1] == '_'))
                        {
                            continue;
                        }
                        tem_flag = true;
                        formula = formula.Remove(lCounter, 1);
                        formula = formula.Insert(lCounter, der_var);
                        // Moves the index to the last inserted character, so the loop's increment
                        // resumes just after the name and its letters are never rescanned.
                        lCounter = lCounter + der_var.Length - 1;
                    }
                    else
                    {
                        if (lCounter < formula.Length - 1 && (char.IsLetterOrDigit(formula[lCounter + 1]) || formula[lCounter + 1] == '_'))
                        {
                            continue;
                        }
                        tem_flag = true;
                        formula = formula.Remove(lCounter, 1);
                        formula = formula.Insert(lCounter, der_var);
                        lCounter = lCounter + der_var.Length - 1;
                    }
                }
            }
            // Rejects the row when no standalone t was replaced, before any variable or expression
            // is created or changed.
            if (!tem_flag)
            {
                if (Motion_Data.isEditor)
                {
                    Debug.LogError(data_row.Pos(6) + "，公式中不含有时间变量t！");
                }
                return false;
            }
            // Creates the variable as float, or overwrites an existing one with InitTime, so a
            // reused name starts from this row's start time.
            if (!Expression.impl.ExpressionManager.IsCreatedVariable(der_var))
            {
                Expression.impl.ExpressionManager.CreateVariable(der_var, "float", _dynamicMotion.InitTime);
            }
            else
            {
                Expression.impl.ExpressionManager.ChangeValue(der_var, _dynamicMotion.InitTime);
            }
            // An existing expression with the same name is recompiled with the new formula rather
            // than created again. On either failure, every message in Errors is joined as "(0)
            // msg;(1) msg;" for the log.
            if (!Expression.impl.ExpressionManager.IsCreatedExpression(der_exp))
            {
                if (!Expression.impl.ExpressionManager.CreateExpression(der_exp, formula))
                {
                    string error_msg = string.Empty;
                    for (int i = 0; i < Expression.impl.ExpressionManager.Errors.Count; i++)
                        error_msg += "(" + i + ") " + Expression.impl.ExpressionManager.Errors[i].GetMessage() + ";";

                    if (Motion_Data.isEditor)
                    {
                        Debug.LogError(data_row.Pos(6) + "，公式编译错误，" + error_msg);
                    }
                    return false;
                }
            }
            else if (!Expression.impl.ExpressionManager.ChangeExpression(der_exp, formula))
            {
                string error_msg = string.Empty;
                for (int i = 0; i < Expression.impl.ExpressionManager.Errors.Count; i++)
                    error_msg += "(" + i + ") " + Expression.impl.ExpressionManager.Errors[i].GetMessage() + ";";

                if (Motion_Data.isEditor)
                {
                    Debug.LogError(data_row.Pos(6) + "，公式编译错误，" + error_msg);
                }
                return false;
            }
            // GameObject.Find returns only an active object with exactly this name. A missing
            // object is logged in editor mode only, and the row is dropped without adding a motion.
            _dynamicMotion._uguiOBJ = GameObject.Find(data_row[7].ToString());
            if (_dynamicMotion._uguiOBJ == null)
            {
                if (Motion_Data.isEditor)
                {
                    Debug.LogError(data_row.Pos(7) + "，ugui物体名填写错误。");
                }
                return false;
            }
            motion_list.Add(_dynamicMotion);
            return true;
        }

    }
}
