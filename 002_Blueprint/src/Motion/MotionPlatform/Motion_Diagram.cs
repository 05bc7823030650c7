/*
 * Plots a time formula as a line on a chart panel and can copy each sampled value into another
 * variable. Motion_Panel_Diagram.InfoGet reads one table row and creates or removes the chart. It
 * stores the chart's settings in the shared DiagramData entry, keyed by window name, an underscore
 * and ID. It rewrites the formula so its time symbol t becomes the chart's own expression
 * variable, then queues a Motion_Diagram. That step's Init sets the first point, Move samples the
 * formula as scaled time builds up, and PostProcess finishes the curve. All of them read the same
 * DiagramData entry and expression variables, so InfoGet must run first.
 */
using UnityEngine;
using static PanelManager;
using System.Collections;
using System.Collections.Generic;
using Expression.impl;

namespace Motion.MotionPlatform
{
    /// <summary>
    /// Runs one chart-drawing step. The frequency, scales, names and color all come from the
    /// DiagramData entry for WindowName and ID, so between frames this object holds only the pen
    /// position and two time counters.
    /// </summary>
    public class Motion_Diagram : IMotion
    {
        /// <summary>
        /// WindowName and ID together form the key (window name, underscore, ID) used for every
        /// DiagramData lookup below; InfoGet sets both.
        /// </summary>
        public string WindowName = string.Empty;
        public string ID = string.Empty;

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

        /// <summary>
        /// Reads and writes the shared Motion_Data.SpeedRate, so setting it here changes the rate
        /// every step using that value sees.
        /// </summary>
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

        private float _standardTime;
        /// <summary>
        /// Length of the curve in formula time; InfoGet sets it to the row's total time, and Move
        /// stops sampling once the sampled time passes it.
        /// </summary>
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

        private float _startTime;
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

        private float _endTime;
        /// <summary>
        /// Playback time after which TimesUp reports the step done; InfoGet sets it to StandardTime
        /// divided by SpeedRate and ChangeRate rescales it.
        /// </summary>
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

        /// <summary>
        /// Pixel coordinates of the last plotted point (_startX, _startY) and of the point being
        /// plotted (_endX, _endY); after each segment the end becomes the next start, so the
        /// segments join into one line.
        /// </summary>
        private int _startX = 0;
        private int _startY = 0;
        private int _endX = 0;
        private int _endY = 0;

        /// <summary>
        /// _frequencyRecoder holds scaled time gathered since the last sample and not yet turned
        /// into segments; _timeRecoder holds how much formula time has been sampled, measured from
        /// InitTime.
        /// </summary>
        private float _frequencyRecoder = 0;
        private float _timeRecoder = 0;
        /// <summary>
        /// Places the pen at the curve's first point: the time variable is set to InitTime, the
        /// expression is evaluated at that time and both coordinates are scaled to pixels. Needs
        /// VarName, ExpName, Horizon and Vertical already filled by InfoGet.
        /// </summary>
        public void Init()
        {
            float inittime = DiagramData.DiagramDic[WindowName + "_" + ID].InitTime;
            // The expression reads time through this variable, so it must be set before GetValue
            // on the next line.
            ExpressionManager.ChangeValue(DiagramData.DiagramDic[WindowName + "_" + ID].VarName, inittime);
            // The expression value goes to text and is parsed back to float, then multiplied by
            // the vertical pixel ratio; Convert.ToInt32 rounds to the nearest integer with halves
            // going to the even neighbour, so 2.5 becomes 2 and 3.5 becomes 4.
            _startY = System.Convert.ToInt32(float.Parse(ExpressionManager.GetValue(DiagramData.DiagramDic[WindowName + "_" + ID].ExpName).ToString())* DiagramData.DiagramDic[WindowName + "_" + ID].Vertical);
            // InitTime 0.5 with Horizon 100 gives _startX 50, so the curve starts at the pixel
            // column of its starting time rather than at zero.
            _startX = System.Convert.ToInt32(inittime * DiagramData.DiagramDic[WindowName + "_" + ID].Horizon);
        }

        public void Pause(bool play_status)
        {

        }

        /// <summary>
        /// Rescales only the playback time still left. With current_time 2, EndTime 6, SpeedRate 1
        /// and current_rate 2, the remaining 4 becomes 4 * 1 / 2 = 2, so EndTime moves to 4. The
        /// ratio uses the shared SpeedRate as it stands when this is called.
        /// </summary>
        public void ChangeRate(float current_rate, float current_time)
        {
            EndTime = current_time + (EndTime - current_time) * SpeedRate / current_rate;
        }

        /// <summary>
        /// Turns the scaled frame time into whole sampling steps. Each step moves formula time on
        /// by Frequency, evaluates the formula and draws one segment. Any remainder smaller than
        /// one step is carried to the next frame.
        /// </summary>
        public void Move(float current_time, float speed_rate, float delta_time)
        {
            // Once sampling has passed StandardTime, later frames draw nothing; PostProcess draws
            // the closing point.
            if (_timeRecoder > _standardTime)
            {
                return;
            }
            float time = 0;
            // Playback speed scales frame time, so a 0.05 frame at speed_rate 2 counts as 0.1 of
            // formula time.
            _frequencyRecoder += delta_time * speed_rate;
            // Caps the gathered time so sampling never steps past StandardTime: with StandardTime
            // 1, _timeRecoder 0.9 and 0.3 gathered, only 0.1 is kept.
            if (_timeRecoder + _frequencyRecoder > _standardTime)
            {
                _frequencyRecoder = _standardTime - _timeRecoder;
            }
            // Nothing is drawn until at least one full Frequency interval has built up.
            if (DiagramData.DiagramDic[WindowName + "_" + ID].Frequency <= _frequencyRecoder)
            {
                // Truncation gives the count of whole intervals: Frequency 0.1 with 0.25 gathered
                // draws 2 segments this frame.
                int times = ((int)(_frequencyRecoder / DiagramData.DiagramDic[WindowName + "_" + ID].Frequency));
                for (int i = 1; i <= times; i++)
                {
                    _timeRecoder += DiagramData.DiagramDic[WindowName + "_" + ID].Frequency;
                    // The formula sees InitTime plus the sampled time, matching the start time
                    // used in Init.
                    time = _timeRecoder + DiagramData.DiagramDic[WindowName + "_" + ID].InitTime;
                    ExpressionManager.ChangeValue(DiagramData.DiagramDic[WindowName + "_" + ID].VarName, time);
                    // Same evaluation and rounding as in Init, now for the new point.
                    _endY = System.Convert.ToInt32(float.Parse(ExpressionManager.GetValue(DiagramData.DiagramDic[WindowName + "_" + ID].ExpName).ToString()) * DiagramData.DiagramDic[WindowName + "_" + ID].Vertical);
                    _endX = System.Convert.ToInt32(time * DiagramData.DiagramDic[WindowName + "_" + ID].Horizon);
                    // Draws from the previous point to the new one with the row's color and
                    // thickness.
                    DiagramData.DrawLine(WindowName, ID, _startX, _startY, _endX, _endY, DiagramData.DiagramDic[WindowName + "_" + ID].LineColor, DiagramData.DiagramDic[WindowName + "_" + ID].Thickness);
                    // When the row names a target variable, every sampled formula value is copied
                    // into it.
                    if (DiagramData.DiagramDic[WindowName + "_" + ID].SetVar != string.Empty)
                    {
                        ExpressionManager.ChangeValue(DiagramData.DiagramDic[WindowName + "_" + ID].SetVar, ExpressionManager.GetValue(DiagramData.DiagramDic[WindowName + "_" + ID].ExpName));
                    }
                    _startX = _endX;
                    _startY = _endY;
                }
                // Removes only the whole intervals used, so in the example 0.25 - 0.2 = 0.05 is
                // kept for the next frame.
                _frequencyRecoder -= DiagramData.DiagramDic[WindowName + "_" + ID].Frequency * times;
            }
        }

        /// <summary>
        /// Done only when current_time is strictly greater than EndTime.
        /// </summary>
        public bool TimesUp(float current_time)
        {
            if (current_time > EndTime)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Completes the curve after playback. When Motion_Data.IsAutoTime is set, it keeps
        /// sampling from wherever Move stopped. It always draws a last segment to the point at
        /// TotalTime plus InitTime and copies that value into the target variable.
        /// </summary>
        public void PostProcess()
        {
            if (Motion_Data.IsAutoTime)
            {
                // Runs one step more than whole intervals fit in StandardTime: StandardTime 1 with
                // Frequency 0.3 gives (int)(3.33 + 1) = 4 steps. Counting starts from the current
                // _timeRecoder, not from zero.
                int times = (int)(_standardTime / DiagramData.DiagramDic[WindowName + "_" + ID].Frequency + 1);
                float time = 0;
                for (int i = 1; i <= times; i++)
                {
                    _timeRecoder += DiagramData.DiagramDic[WindowName + "_" + ID].Frequency;
                    // Steps that would pass StandardTime are clamped to it; starting from 0, the
                    // example samples 0.3, 0.6, 0.9 and then 1.0, and any further steps repeat the
                    // end point.
                    if (_timeRecoder > _standardTime)
                    {
                        _timeRecoder = _standardTime;
                    }
                    time = _timeRecoder + DiagramData.DiagramDic[WindowName + "_" + ID].InitTime;
                    ExpressionManager.ChangeValue(DiagramData.DiagramDic[WindowName + "_" + ID].VarName, time);
                    _endY = System.Convert.ToInt32(float.Parse(ExpressionManager.GetValue(DiagramData.DiagramDic[WindowName + "_" + ID].ExpName).ToString()) * DiagramData.DiagramDic[WindowName + "_" + ID].Vertical);
                    _endX = System.Convert.ToInt32(time * DiagramData.DiagramDic[WindowName + "_" + ID].Horizon);
                    DiagramData.DrawLine(WindowName, ID, _startX, _startY, _endX, _endY, DiagramData.DiagramDic[WindowName + "_" + ID].LineColor, DiagramData.DiagramDic[WindowName + "_" + ID].Thickness);
                    if (DiagramData.DiagramDic[WindowName + "_" + ID].SetVar != string.Empty)
                    {
                        ExpressionManager.ChangeValue(DiagramData.DiagramDic[WindowName + "_" + ID].SetVar, ExpressionManager.GetValue(DiagramData.DiagramDic[WindowName + "_" + ID].ExpName));
                    }
                    _startX = _endX;
                    _startY = _endY;
                }
            }
            // The closing point uses TotalTime, which InfoGet also stored as StandardTime, so the
            // curve ends at the row's end time whichever path ran before.
            float finaltime = DiagramData.DiagramDic[WindowName + "_" + ID].TotalTime + DiagramData.DiagramDic[WindowName + "_" + ID].InitTime;
            ExpressionManager.ChangeValue(DiagramData.DiagramDic[WindowName + "_" + ID].VarName, finaltime);
            _endY = System.Convert.ToInt32(float.Parse(ExpressionManager.GetValue(DiagramData.DiagramDic[WindowName + "_" + ID].ExpName).ToString()) * DiagramData.DiagramDic[WindowName + "_" + ID].Vertical);
            _endX = System.Convert.ToInt32(finaltime * DiagramData.DiagramDic[WindowName + "_" + ID].Horizon);
            DiagramData.DrawLine(WindowName, ID, _startX, _startY, _endX, _endY, DiagramData.DiagramDic[WindowName + "_" + ID].LineColor, DiagramData.DiagramDic[WindowName + "_" + ID].Thickness);
            if (DiagramData.DiagramDic[WindowName + "_" + ID].SetVar != string.Empty)
            {
                ExpressionManager.ChangeValue(DiagramData.DiagramDic[WindowName + "_" + ID].SetVar, ExpressionManager.GetValue(DiagramData.DiagramDic[WindowName + "_" + ID].ExpName));
            }
        }
    }

    /// <summary>
    /// Parses a chart row into a DiagramData entry and a queued Motion_Diagram. Columns: 3 window
    /// name, 4 chart ID, 5 rect or NONE/NULL, 6 sampling interval, 7 total time, 8 initial time, 9
    /// formula, 10 and 11 pixel ratios, 12 color, 13 thickness, 14 target variable. Any failure
    /// returns false, and errors are logged only when Motion_Data.isEditor is set.
    /// </summary>
    public class Motion_Panel_Diagram : IMotionFunctionInfo
    {
        public Motion_Panel_Diagram()
        {

        }

        /// <summary>
        /// Returns true with no motion queued when the chart is removed, and true with one
        /// Motion_Diagram added to motion_list when every column parses. The DiagramData entry is
        /// filled in place, so a row that fails partway leaves the fields set before the failure.
        /// </summary>
        public bool InfoGet(Blueprint.Data.BlueTableRow data_row, string row_id, Blueprint.Data.BlueTable group_table, IList<IMotion> motion_list, IList<IList<IMotion>> complex_motion_list)
        {
            Motion_Diagram motion_diagram = new Motion_Diagram();
            bool isTrue = true;
            // ht collects the state recorded for the editor; only one of the two paths that fill
            // it runs per call.
            Hashtable ht = new Hashtable();
            string WindowName = data_row[3].ToString().Trim();
            string ID = data_row[4].ToString().Trim();
            motion_diagram.WindowName = WindowName;
            motion_diagram.ID = ID;
            // NONE or NULL in the rect column, in any letter case, removes the chart instead of
            // drawing one.
            if (data_row[5].ToString().Trim().ToUpper() == "NONE" || data_row[5].ToString().Trim().ToUpper() == "NULL")
            {
                DiagramData.RemoveDiagram(WindowName, ID);
                ht.Add("Show", "false");
                if (Motion_Data.isEditor && MotionPlatformData.currentMotion == MotionPlatformState.CreateState)
                {
                    // In editor CreateState mode the removal is recorded as a State_Diagram entry with
                    // Show set to false under the chart key.
                    MotionPlatformData.stateControlManager.AddState(MotionPlatformData.excelName, MotionPlatformData.mainRowNumber + 2, "State_Diagram", WindowName + "_" + ID, ht);
                }
                return true;
            }
            Rect rect = Motion_Compute.RectConversion(data_row[5].ToString().Trim(), ref isTrue);
            if (!isTrue)
            {
                if (Motion_Data.isEditor)
                {
                    Debug.LogError(data_row.Pos(5) + "，图表Rect参数格式错误！");
                }
                return false;
            }
            string error_str = string.Empty;
            // Creating the chart also creates the DiagramDic entry that every later line fills; on
            // failure error_str holds the reason logged below.
            if (!DiagramData.CreateDiagram(WindowName, ID, rect, ref error_str))
            {
                if (Motion_Data.isEditor)
                {
                    Debug.LogError(data_row.Pos(3) + "，" + error_str);
                }
                return false;
            }
            DiagramData.DiagramDic[WindowName + "_" + ID].RectStr = data_row[5].ToString().Trim();
            // A value starting with $ names an existing expression whose current value is parsed
            // as float; otherwise the cell text itself is converted. Columns 7, 8, 10 and 11
            // follow the same pattern.
            if (data_row[6].ToString().StartsWith("$"))
            {
                if (ExpressionManager.IsCreated(data_row[6].ToString().Trim().Substring(1)))
                {
                    try
                    {
                        // Any parse failure lands in the catch, so an expression whose value is
                        // not numeric rejects the row.
                        DiagramData.DiagramDic[WindowName + "_" + ID].Frequency = float.Parse(ExpressionManager.GetValue(data_row[6].ToString().Trim().Substring(1)).ToString());
                    }
                    catch
                    {
                        if (Motion_Data.isEditor)
                        {
                            Debug.LogError(data_row.Pos(6) + "，采样频率变量转化错误，请确认时间为float或者int类型！");
                        }
                        return false;
                    }
                }
                else
                {
                    if (Motion_Data.isEditor)
                    {
                        Debug.LogError(data_row.Pos(6) + "，采样频率变量在公式表中不存在，请检查是否已记录状态信息！");
                    }
                    return false;
                }
            }
            else
            {
                DiagramData.DiagramDic[WindowName + "_" + ID].Frequency = Motion_Compute.FloatConversion(data_row[6].ToString(), ref isTrue);
                if (!isTrue)
                {
                    if (Motion_Data.isEditor)
                    {
                        Debug.LogError(data_row.Pos(6) + "，采样频率格式出错！");
                    }
                    return false;
                }
            }
            // The raw cell text is kept beside the parsed value, as with the other Str fields.
            DiagramData.DiagramDic[WindowName + "_" + ID].FrequencyStr = data_row[6].ToString().Trim();
            if (data_row[7].ToString().StartsWith("$"))
            {
                if (ExpressionManager.IsCreated(data_row[7].ToString().Trim().Substring(1)))
                {
                    try
                    {
                        DiagramData.DiagramDic[WindowName + "_" + ID].TotalTime = float.Parse(ExpressionManager.GetValue(data_row[7].ToString().Trim().Substring(1)).ToString());
                    }
                    catch
                    {
                        if(Motion_Data.isEditor)
                        { 
                            Debug.LogError(data_row.Pos(7) + "，画图持续时间变量转化错误，请确认时间为float或者int类型！");
                        }
                        return false;
                    }
                }
                else
                {
                    if (Motion_Data.isEditor)
                    {
                        Debug.LogError(data_row.Pos(7) + "，画图持续时间变量在公式表中不存在，请检查是否已记录状态信息！");
                    }
                    return false;
                }
            }
            else
            {
                DiagramData.DiagramDic[WindowName + "_" + ID].TotalTime = Motion_Compute.FloatConversion(data_row[7].ToString(), ref isTrue);
                if (!isTrue)
                {
                    if (Motion_Data.isEditor)
                    {
                        Debug.LogError(data_row.Pos(7) + "，画图持续时间格式错误！");
                    }
                    return false;
                }
            }
            DiagramData.DiagramDic[WindowName + "_" + ID].TotalTimeStr = data_row[7].ToString().Trim();
            motion_diagram.StandardTime = DiagramData.DiagramDic[WindowName + "_" + ID].TotalTime;
            // EndTime is in playback time: TotalTime 4 at SpeedRate 2 gives EndTime 2.
            motion_diagram.EndTime = motion_diagram.StandardTime / motion_diagram.SpeedRate;
            // The initial time is optional; an empty cell gives 0, and InitTimeStr then keeps its
            // earlier value.
            if (data_row[8].ToString() != string.Empty)
            {
                if (data_row[8].ToString().StartsWith("$"))
                {
                    if (ExpressionManager.IsCreated(data_row[8].ToString().Trim().Substring(1)))
                    {
                        try
                        {
                            DiagramData.DiagramDic[WindowName + "_" + ID].InitTime = float.Parse(ExpressionManager.GetValue(data_row[8].ToString().Trim().Substring(1)).ToString());
                        }
                        catch
                        {
                            if (Motion_Data.isEditor)
                            {
                                Debug.LogError(data_row.Pos(8) + "，画图初始时间变量转化错误，请确认时间为float或者int类型！");
                            }
                            return false;
                        }
                    }
                    else
                    {
                        if (Motion_Data.isEditor)
                        {
                            Debug.LogError(data_row.Pos(8) + "，画图初始时间变量在公式表中不存在，请检查是否已记录状态信息！");
                        }
                        return false;
                    }
                }
                else
                {
                    DiagramData.DiagramDic[WindowName + "_" + ID].InitTime = Motion_Compute.FloatConversion(data_row[8].ToString(), ref isTrue);
                    if (!isTrue)
                    {
                        if (Motion_Data.isEditor)
                        {
                            Debug.LogError(data_row.Pos(8) + "，画图初始时间出错！");
                        }
                        return false;
                    }
                }
                DiagramData.DiagramDic[WindowName + "_" + ID].InitTimeStr = data_row[8].ToString();
            }
            else
            {
                DiagramData.DiagramDic[WindowName + "_" + ID].InitTime = 0;
            }
            string formula = data_row[9].ToString();
            if (formula == string.Empty)
            {
                if (Motion_Data.isEditor)
                {
                    Debug.LogError(data_row.Pos(9) + "，公式不能为空！");
                }
                return false;
            }
            // Each chart gets its own time variable and expression, both named from the chart key,
            // so charts with the same formula text still keep separate time.
            string varname = WindowName + "_" + ID;
            string expname = WindowName + "_" + ID + "_Exp";
            bool isExist = false;
            // Replaces each standalone t with the chart's time variable. A t counts only if
            // neither neighbour is a letter, digit or underscore, so with varname W_1 the formula
            // 2*t+sin(t) becomes 2*W_1+sin(W_1), while time or t2 stay unchanged.
            for (int i = 0; i < formula.Length; i++)
            {
                if (formula[i] == 't')
                {
                    if (i > 0)
                    {
                        if (char.IsLetterOrDigit(formula[i - 1]) || formula[i - 1] == '_')
                        {
                            continue;
                        }
                        else
                        {
                            if (i < formula.Length - 1 && (char.IsLetterOrDigit(formula[i + 1]) || formula[i + 1] == '_'))
                            {
                                continue;
                            }
                            else
                            {
                                isExist = true;
                                formula = formula.Remove(i, 1);
                                formula = formula.Insert(i, varname);
                                // Moves the index to the last inserted character, so the loop
                                // resumes after the inserted name instead of scanning it.
                                i = i + varname.Length - 1;
                            }
                        }
                    }
                    else
                    {
                        // At index 0 there is no left neighbour, so only the right one is checked.
                        if (i < formula.Length - 1 && (char.IsLetterOrDigit(formula[i + 1]) || formula[i + 1] == '_'))
                        {
                            continue;
                        }
                        else
                        {
                            isExist = true;
                            formula = formula.Remove(i, 1);
                            formula = formula.Insert(i, varname);
                            i = i + varname.Length - 1;
                        }
                    }
                }
            }
            // A formula with no standalone t cannot vary with time, so the row is rejected.
            if (!isExist)
            {
                if (Motion_Data.isEditor)
                {
                    Debug.LogError(data_row.Pos(9) + "，公式中不含有时间变量t！");
                }
                return false;
            }
            // The time variable is created as a float on first use and reset to InitTime when the
            // row is parsed again.
            if (!ExpressionManager.IsCreatedVariable(varname))
            {
                ExpressionManager.CreateVariable(varname, "float", DiagramData.DiagramDic[WindowName + "_" + ID].InitTime);
            }
            else
            {
                ExpressionManager.ChangeValue(varname, DiagramData.DiagramDic[WindowName + "_" + ID].InitTime);
            }

            // The rewritten formula, not the row text, is compiled; a name that already exists
            // gets its expression replaced instead.
            if (!ExpressionManager.IsCreatedExpression(expname))
            {
                if (!ExpressionManager.CreateExpression(expname, formula))
                {
                    string errors = string.Empty;
                    for (int i = 0; i < ExpressionManager.Errors.Count; i++)
                    {
                        // Compiler messages are joined as (0) message; (1) message; and so on for
                        // the log.
                        errors = errors + "(" + i + ") " + ExpressionManager.Errors[i].GetMessage() + ";";
                    }
                    if (Motion_Data.isEditor)
                    {
                        Debug.LogError(data_row.Pos(9) + "，公式编译错误，" + errors);
                    }

                    return false;
                }
            }
            else
            {
                if (!ExpressionManager.ChangeExpression(expname, formula))
                {
                    string errors = string.Empty;
                    for (int i = 0; i < ExpressionManager.Errors.Count; i++)
                    {
                        errors = errors + "(" + i + ") " + ExpressionManager.Errors[i].GetMessage() + ";";
                    }
                    if (Motion_Data.isEditor)
                    {
                        Debug.LogError(data_row.Pos(9) + "，公式编译错误，" + errors);
                    }
                    return false;
                }
            }
            DiagramData.DiagramDic[WindowName + "_" + ID].VarName = varname;
            DiagramData.DiagramDic[WindowName + "_" + ID].ExpName = expname;
            // FormulaStr keeps the row text with t, while DiagramFormulaDic below stores the
            // rewritten form.
            DiagramData.DiagramDic[WindowName + "_" + ID].FormulaStr = data_row[9].ToString();
            // Both dictionaries are updated in place: the first parse adds the key and later
            // parses overwrite its value.
            if (!DiagramData.TimeVarInitDic.ContainsKey(varname))
            {
                DiagramData.TimeVarInitDic.Add(varname, DiagramData.DiagramDic[WindowName + "_" + ID].InitTime);
            }
            else
            {
                DiagramData.TimeVarInitDic[varname] = DiagramData.DiagramDic[WindowName + "_" + ID].InitTime;
            }
            if (!DiagramData.DiagramFormulaDic.ContainsKey(expname))
            {
                DiagramData.DiagramFormulaDic.Add(expname, formula);
            }
            else
            {
                DiagramData.DiagramFormulaDic[expname] = formula;
            }
            if (data_row[10].ToString().StartsWith("$"))
            {
                if (ExpressionManager.IsCreated(data_row[10].ToString().Trim().Substring(1)))
                {
                    try
                    {
                        DiagramData.DiagramDic[WindowName + "_" + ID].Horizon = float.Parse(ExpressionManager.GetValue(data_row[10].ToString().Trim().Substring(1)).ToString());
                    }
                    catch
                    {
                        if (Motion_Data.isEditor)
                        {
                            Debug.LogError(data_row.Pos(10) + "，横轴单位值和像素比率解析出错，请确认其值为float或者int类型！");
                        }
                        return false;
                    }
                }
                else
                {
                    if (Motion_Data.isEditor)
                    {
                        Debug.LogError(data_row.Pos(10) + "，横轴单位值和像素比率变量在公式表中不存在，请检查是否已记录状态信息！");
                    }
                    return false;
                }
            }
            else
            {
                DiagramData.DiagramDic[WindowName + "_" + ID].Horizon = Motion_Compute.FloatConversion(data_row[10].ToString(), ref isTrue);
                if (!isTrue)
                {
                    if (Motion_Data.isEditor)
                    {
                        Debug.LogError(data_row.Pos(10) + "，横轴单位值和像素比率解析出错！");
                    }
                    return false;
                }
            }
            DiagramData.DiagramDic[WindowName + "_" + ID].HorizonStr = data_row[10].ToString().Trim();
            if (data_row[11].ToString().StartsWith("$"))
            {
                if (ExpressionManager.IsCreated(data_row[11].ToString().Trim().Substring(1)))
                {
                    try
                    {
                        DiagramData.DiagramDic[WindowName + "_" + ID].Vertical = float.Parse(ExpressionManager.GetValue(data_row[11].ToString().Trim().Substring(1)).ToString());
                    }
                    catch
                    {
                        if (Motion_Data.isEditor)
                        {
                            Debug.LogError(data_row.Pos(11) + "，纵轴单位值和像素比率解析出错，请确认其值为float或者int类型！");
                        }
                        return false;
                    }
                }
                else
                {
                    if (Motion_Data.isEditor)
                    {
                        Debug.LogError(data_row.Pos(11) + "，纵轴单位值和像素比率变量在公式表中不存在，请检查是否已记录状态信息！");
                    }
                    return false;
                }
            }
            else
            {
                DiagramData.DiagramDic[WindowName + "_" + ID].Vertical = Motion_Compute.FloatConversion(data_row[11].ToString(), ref isTrue);
                if (!isTrue)
                {
                    if (Motion_Data.isEditor)
                    {
                        Debug.LogError(data_row.Pos(11) + "，纵轴单位值和像素比率解析出错！");
                    }
                    return false;
                }
            }
            DiagramData.DiagramDic[WindowName + "_" + ID].VerticalStr = data_row[11].ToString().Trim();
            // Color and thickness are optional; empty cells keep whatever the entry already holds,
            // but ColorStr is always overwritten.
            if (data_row[12].ToString() != string.Empty)
            {
                DiagramData.DiagramDic[WindowName + "_" + ID].LineColor = Motion_Compute.ColorConversion(data_row[12].ToString(), ref isTrue);
                if (!isTrue)
                {
                    if (Motion_Data.isEditor)
                    {
                        Debug.LogError(data_row.Pos(12) + "，线条颜色格式出错！");
                    }
                    return false;
                }
            }
            DiagramData.DiagramDic[WindowName + "_" + ID].ColorStr = data_row[12].ToString();
            if (data_row[13].ToString() != string.Empty)
            {
                DiagramData.DiagramDic[WindowName + "_" + ID].Thickness = Motion_Compute.IntConversion(data_row[13].ToString(), ref isTrue);
                if (!isTrue)
                {
                    if (Motion_Data.isEditor)
                    {
                        Debug.LogError(data_row.Pos(13) + "，线条粗细格式出错！");
                    }
                    return false;
                }
            }
            // The target variable must be written with a leading $ and must already exist; the
            // name is stored without the $.
            if (data_row[14].ToString() != string.Empty)
            {
                if (data_row[14].ToString().StartsWith("$"))
                {
                    if (ExpressionManager.IsCreatedVariable(data_row[14].ToString().Trim().Substring(1)))
                    {
                        DiagramData.DiagramDic[WindowName + "_" + ID].SetVar = data_row[14].ToString().Trim().Substring(1);
                        // In editor CreateState mode, every VariableManager variable and its current
                        // value are recorded together as one State_Variables snapshot.
                        if (Motion_Data.isEditor && MotionPlatformData.currentMotion == MotionPlatformState.CreateState)
                        {
                            Hashtable variable_ht = new Hashtable();
                            for (int i = 0; i < VariableManager._varList.Count; i++)
                            {
                                variable_ht.Add(VariableManager._varList[i], VariableManager.GetValue(VariableManager._varList[i]));
                            }

                            MotionPlatformData.stateControlManager.AddState(MotionPlatformData.excelName, MotionPlatformData.mainRowNumber + 2, "State_Variables", "Variables", variable_ht);
                        }
                    }
                    else
                    {
                        if (Motion_Data.isEditor)
                        {
                            Debug.LogError(data_row.Pos(14) + "，该变量在系统中未定义！");
                        }
                        return false;
                    }
                }
                else
                {
                    if (Motion_Data.isEditor)
                    {
                        Debug.LogError(data_row.Pos(14) + "，变量应该以$开头！");
                    }

                    return false;
                }
                DiagramData.DiagramDic[WindowName + "_" + ID].SetVarStr = data_row[14].ToString();
            }
            else
            {
                // An empty cell clears the target, so Move and PostProcess then skip copying
                // values.
                DiagramData.DiagramDic[WindowName + "_" + ID].SetVar = string.Empty;
            }
            // DiagramState maps window name to chart ID to a list of settings snapshots, and each
            // parse appends a Clone of the current entry.
            if (DiagramData.DiagramState.ContainsKey(WindowName))
            {
                if (DiagramData.DiagramState[WindowName].ContainsKey(ID))
                {
                    DiagramData.DiagramState[WindowName][ID].Add(DiagramData.DiagramDic[WindowName + "_" + ID].Clone());
                }
                else
                {
                    DiagramData.DiagramState[WindowName].Add(ID, new List<DiagramComponent> { DiagramData.DiagramDic[WindowName + "_" + ID].Clone() });
                }
            }
            else
            {
                DiagramData.DiagramState.Add(WindowName, new Dictionary<string, List<DiagramComponent>>() { { ID, new List<DiagramComponent> { DiagramData.DiagramDic[WindowName + "_" + ID].Clone() } } });
            }
            if (Motion_Data.isEditor && MotionPlatformData.currentMotion == MotionPlatformState.CreateState)
            {
                ht.Add("Show", "true");
                // Every snapshot so far is recorded under its list index, together with Show set
                // to true.
                for (int i = 0; i < DiagramData.DiagramState[WindowName][ID].Count; i++)
                {
                    ht.Add(i.ToString(), DiagramData.DiagramState[WindowName][ID][i].ToString());
                }
                MotionPlatformData.stateControlManager.AddState(MotionPlatformData.excelName, MotionPlatformData.mainRowNumber + 2, "State_Diagram", WindowName + "_" + ID, ht);
            }
            // Only a fully parsed row queues a drawing step.
            motion_list.Add(motion_diagram);
            return true;
        }
    }
}
