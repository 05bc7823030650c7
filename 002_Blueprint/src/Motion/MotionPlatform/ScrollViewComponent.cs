/*
 * Builds the rows of a scrolling table from a list of cell templates and keeps every cell's text
 * for export. Init reads each template's text once per window, row and id, sorts the cells into
 * constants, variables, expressions, row numbers and time, and registers expressions and chart
 * time variables with ExpressionManager. Each AddData call then advances the chart time variables
 * and lays out one new row, offset by Count times the row pitch. It grows the scroll area to
 * follow the new row and appends each cell's text to ShowComponent and RecordData. ToString and
 * Clone carry the settings and the chart dictionaries, but not the rows.
 */
using System.Collections.Generic;
using UnityEngine;
using Expression.impl;
using System;

namespace Motion.MotionPlatform
{
    public class ScrollViewComponent
    {
        /// <summary>
        /// Init picks one of these for each template cell. A "$" prefix gives Index for _xuhao or
        /// _index, Time for _shijian or _time, and Variable for any other name. A leading double
        /// quote gives Const, and any other text gives Expression.
        /// </summary>
        public enum DisplayType
        {
            /// <summary>
            /// 常量
            /// </summary>
            Const,

            /// <summary>
            /// 变量
            /// </summary>
            Variable,

            /// <summary>
            /// 表达式
            /// </summary>
            Expression,

            /// <summary>
            /// 行号
            /// </summary>
            Index,

            /// <summary>
            /// 时间
            /// </summary>
            Time
        }
        /// <summary>
        /// This class reads it only in ToString and Clone, as it does Frequency, TotalTimeStr and
        /// RecordStart.
        /// </summary>
        public bool IsJustOnce;

        /// <summary>
        /// 滚动频率，1s滚动多少行
        /// </summary>
        public float Frequency = 0.1f;

        public bool ShowHorizon = true;

        public bool ShowVertical = true;

        public bool IsVertical = true;

        /// <summary>
        /// 滚动时长
        /// </summary>
        public float TotalTime = 1;
        /// <summary>
        /// ToString writes this string and Clone copies it; TotalTime, by contrast, is only cloned.
        /// </summary>
        public string TotalTimeStr = string.Empty;
        public bool RecordStart;

        /// <summary>
        /// Row pitch, set by Init from the first template's height when vertical or its width when
        /// horizontal; AddData moves row n by n times this value.
        /// </summary>
        public float DeltaLength;

        /// <summary>
        /// Scroll View/Scroll Rect 行标签
        /// </summary>
        public string WindowName = string.Empty;

        /// <summary>
        /// Scroll View/Scroll Rect 行标签
        /// </summary>
        public string ID = string.Empty;

        /// <summary>
        /// Scroll View/Scroll Rect 面板名称
        /// </summary>
        public string ScrollRectStr = string.Empty;

        /// <summary>
        /// Scroll View 开始按钮
        /// </summary>
        public PanelComponent StartView = new PanelComponent();

        /// <summary>
        /// Scroll View 结束按钮
        /// </summary>
        public PanelComponent EndView = new PanelComponent();

        /// <summary>
        /// Scroll View的滚动轴心
        /// </summary>
        public Vector2 ScrollPos=new Vector2(0,0);

        /// <summary>
        /// 滚动行模板
        /// </summary>
        public List<PanelComponent> ComponentTemplete = new List<PanelComponent>();

        /// <summary>
        /// 滚动行技术图分析模板
        /// </summary>
        public List<DisplayType> DisplayStrType = new List<DisplayType>();
        /// <summary>
        /// Holds one entry per template, in the same order as DisplayStrType: the quoted text for
        /// Const, the variable name for Variable and the generated expression name for Expression.
        /// Index and Time cells hold Count as it was at Init time, which AddData does not read.
        /// </summary>
        public List<string> VariableList = new List<string>();

        /// <summary>
        /// Label components for every cell added so far, appended row by row; the shown code never
        /// clears it.
        /// </summary>
        public List<PanelComponent> ShowComponent = new List<PanelComponent>();

        /// <summary>
        /// Number of rows added so far; AddData uses it for the row offset and the 1-based row
        /// number, then increments it.
        /// </summary>
        public int Count;
        /// <summary>
        /// Total of every value passed to TimeAccumulation; it is added to the current time in Time
        /// cells.
        /// </summary>
        public float TimeRecord;
        /// <summary>
        /// Maps a chart time variable name to its initial value from PanelManager; AddData sets
        /// each such variable to that value plus the current time.
        /// </summary>
        public Dictionary<string, float> DiagramTimeDic = new Dictionary<string, float>();
        /// <summary>
        /// Maps a chart formula key to its formula text; Init and DiagramInit fill it, and ToString
        /// and Clone carry it.
        /// </summary>
        public Dictionary<string, string> DiagramExpDic = new Dictionary<string, string>();

        /// <summary>
        /// Template count seen at the last recorded cell; it stays zero until the first cell, and
        /// that is what makes AddData create the RecordData list.
        /// </summary>
        private int oldComponentTempleteCount = 0;
        /// <summary>
        /// Key of the last Init call, in the form window_name_row_id_id; a repeat call with the
        /// same three values returns without rebuilding anything. A failed Init clears it, so the
        /// next call rebuilds.
        /// </summary>
        public string ScrollSymbol = string.Empty;

        /// <summary>
        /// Cells are stored as text in row-major order under the template count as a string: with 3
        /// templates and 2 rows, key "3" holds 6 strings.
        /// </summary>
        public Dictionary<string, List<string>> RecordData = new Dictionary<string, List<string>>();

        /// <summary>
        /// 保留若干位小数，默认-1，全位数显示
        /// </summary>
        public int DecimalDigits = -1;

        /// <summary>
        /// Appends one row with one label per template. DisplayStrType and VariableList are read by
        /// position, so Init must already have filled them for every template index; after a
        /// failed Init no row is added.
        /// </summary>
        public void AddData(float current_time)
        {
            if (DisplayStrType.Count < ComponentTemplete.Count)
            {
                return;
            }
            // Advances every chart time variable first, so the expressions read below see the
            // current time: an initial value of 2 at current_time 0.5 sets the variable to 2.5.
            foreach (string exp in DiagramTimeDic.Keys)
            {
                ExpressionManager.ChangeValue(exp, DiagramTimeDic[exp] + current_time);
            }

            for (int i = 0; i < ComponentTemplete.Count; ++i)
            {
                PanelComponent data = new PanelComponent();
                data.ComponentType = GUIType.Label;

                //scrollview
                data.RectValue = ComponentTemplete[i].RectValue;
                if (IsVertical)
                {
                    // Example: with template y 5, pitch 20 and Count 3, the row sits at y 65;
                    // since 65 + 20 exceeds a view height of 80, the height becomes 85 and the
                    // scroll position moves to 65.
                    data.RectValue.y = Count * (DeltaLength) + data.RectValue.y;
                    if (data.RectValue.y + DeltaLength > StartView.ScrollViewRect.height)
                    {
                        StartView.ScrollViewRect.height = data.RectValue.y + DeltaLength;
                        ScrollPos.y = data.RectValue.y;
                    }
                }
                else
                {
                    data.RectValue.x = Count * (DeltaLength) + data.RectValue.x;
                    if (data.RectValue.x + DeltaLength > StartView.ScrollViewRect.width)
                    {
                        StartView.ScrollViewRect.width = data.RectValue.x + DeltaLength;
                        ScrollPos.x = data.RectValue.x;
                    }
                }
                data.Style = ComponentTemplete[i].Style;
                data.IsDefaultStyle = ComponentTemplete[i].IsDefaultStyle;
                if (DisplayStrType[i] == DisplayType.Const)
                {
                    data.Txt = VariableList[i];
                }
                else if (DisplayStrType[i] == DisplayType.Index)
                {
                    // Row numbers start at 1, so the first row, added while Count is 0, shows "1".
                    data.Txt = (Count + 1).ToString();
                }
                else if (DisplayStrType[i] == DisplayType.Time)
                {
                    // A Time cell shows the caller's time plus the running total from
                    // TimeAccumulation.
                    data.Txt = (current_time + TimeRecord).ToString();
                }
                else if (DecimalDigits != -1)
                {
                    // With DecimalDigits set, the value is parsed as a float and rounded: 3.14159
                    // with 2 digits gives "3.14". Text that does not parse goes to the catch,
                    // which shows the value unrounded.
                    float value = 0;
                    try
                    {
                        value = float.Parse(ExpressionManager.GetValue(VariableList[i]).ToString());
                        data.Txt = Math.Round(value, DecimalDigits).ToString();
                    }
                    catch
                    {
                        data.Txt = ExpressionManager.GetValue(VariableList[i]).ToString();
                    }
                }
                else
                {
                    data.Txt = ExpressionManager.GetValue(VariableList[i]).ToString();
                }
                //存储数据，用于技术与导出
                if (oldComponentTempleteCount == 0)
                {
                    // The very first cell creates the list under the template count, and later
                    // cells with an unchanged count append to that same list.
                    List<string> new_data_list = new List<string>();
                    new_data_list.Add(data.Txt);
                    RecordData.Add(ComponentTemplete.Count.ToString(), new_data_list);
                }
                else
                {
                    if (oldComponentTempleteCount== ComponentTemplete.Count)
                    {
                        RecordData[ComponentTemplete.Count.ToString()].Add(data.Txt);
                    }
                    else if (oldComponentTempleteCount< ComponentTemplete.Count)
                    {
                        List<string> new_data_list = new List<string>();
                        new_data_list.Add(data.Txt);
                        if (RecordData.ContainsKey(ComponentTemplete.Count.ToString()))
                        {
                            RecordData[ComponentTemplete.Count.ToString()].Add(data.Txt);
                        }
                        else
                        {
                            RecordData.Add(ComponentTemplete.Count.ToString(), new_data_list);
                        }
                    }
                    else if (oldComponentTempleteCount > ComponentTemplete.Count)
                    {
                        List<string> new_data_list = new List<string>();
                        new_data_list.Add(data.Txt);
                        if (RecordData.ContainsKey(ComponentTemplete.Count.ToString()))
                        {
                            RecordData[ComponentTemplete.Count.ToString()].Add(data.Txt);
                        }
                        else
                        {
                            RecordData.Add(ComponentTemplete.Count.ToString(), new_data_list);
                        }
                    }
                }
                ShowComponent.Add(data);
                // This is updated after every cell, so from the second cell on the counts match
                // and cells append rather than create.
                oldComponentTempleteCount = ComponentTemplete.Count;
            }
            // Count advances only when a row was actually produced, which keeps row numbers and
            // offsets in step.
            if (ComponentTemplete.Count > 0)
            {
                Count++;
            }
        }

        /// <summary>
        /// Every later Time cell shifts by the sum of all values passed here.
        /// </summary>
        public void TimeAccumulation(float time)
        {
            TimeRecord += time;
        }

        /// <summary>
        /// Classifies each template's text and prepares ExpressionManager for it, and must run
        /// before AddData. It returns without change when there are no templates, or when called
        /// again with the same window, row and id.
        /// </summary>
        public void Init(string window_name, string id,string row_id)
        {
            if (ComponentTemplete.Count == 0)
            {
                return;
            }
            if ((window_name + "_" + row_id + "_" + id )== ScrollSymbol)
            {
                return;
            }
            ScrollSymbol = window_name + "_" + row_id + "_" + id;
            // The lists are rebuilt so that index i lines up with ComponentTemplete[i] again.
            DisplayStrType.Clear();
            VariableList.Clear();
            DiagramTimeDic.Clear();
            for (int i = 0; i < ComponentTemplete.Count; ++i)
            {
                if (ComponentTemplete[i].TxtStr.StartsWith("$"))
                {
                    if (ComponentTemplete[i].TxtStr.Substring(1).ToLower() == "_xuhao" ||
                        ComponentTemplete[i].TxtStr.Substring(1).ToLower() == "_index")
                    {
                        DisplayStrType.Add(DisplayType.Index);
                        VariableList.Add(Count.ToString());
                    }
                    else if (ComponentTemplete[i].TxtStr.Substring(1).ToLower() == "_shijian"||
                        ComponentTemplete[i].TxtStr.Substring(1).ToLower() == "_time")
                    {
                        DisplayStrType.Add(DisplayType.Time);
                        VariableList.Add(Count.ToString());
                    }
                    else
                    {
                        // An unknown variable name stops Init at this template after logging it.
                        if (ExpressionManager.IsCreated(ComponentTemplete[i].TxtStr.Substring(1)))
                        {
                            DisplayStrType.Add(DisplayType.Variable);
                            VariableList.Add(ComponentTemplete[i].TxtStr.Substring(1));
                        }
                        else
                        {
                            Debug.Log(ComponentTemplete[i].TxtStr + "，该变量未被创建，请检查变量名称是否填写错误！");
                            ScrollSymbol = string.Empty;
                            return;
                        }
                    }
                }
                else if (ComponentTemplete[i].TxtStr.StartsWith("\""))
                {
                    DisplayStrType.Add(DisplayType.Const);
                    // Drops the first and last characters, so a template reading "kg" in quotes
                    // yields kg.
                    VariableList.Add(ComponentTemplete[i].TxtStr.Substring(1, ComponentTemplete[i].TxtStr.Length - 2));
                }
                else
                {
                    // Expressions are named window_name_id_index, without the row id, so each
                    // template slot creates its expression once and later calls only change its
                    // text. A failed create or change ends Init.
                    if (!ExpressionManager.IsCreatedExpression(window_name + "_" +id+"_"+i))
                    {
                        if (!ExpressionManager.CreateExpression(window_name + "_" + id + "_" + i,ComponentTemplete[i].TxtStr))
                        {
                            string error = string.Empty;
                            for (int j = 0; j < ExpressionManager.Errors.Count; ++j)
                            {
                                error += "(" + j + ") " + ExpressionManager.Errors[j].GetMessage() + ";";
                            }
                            Debug.Log(error);
                            ScrollSymbol = string.Empty;
                            return;
                        }
                    }
                    else
                    {
                        if (!ExpressionManager.ChangeExpression(window_name + "_" + id + "_" + i, ComponentTemplete[i].TxtStr))
                        {
                            string error = string.Empty;
                            for (int j = 0; j < ExpressionManager.Errors.Count; ++j)
                            {
                                error += "(" + j + ") " + ExpressionManager.Errors[j].GetMessage() + ";";
                            }
                            Debug.Log(error);
                            ScrollSymbol = string.Empty;
                            return;
                        }
                    }
                    DisplayStrType.Add(DisplayType.Expression);
                    VariableList.Add(window_name + "_" + id + "_" + i);
                }
                if(DisplayStrType[i] == DisplayType.Expression || DisplayStrType[i] == DisplayType.Variable)
                {
                    // Only text containing "_Exp" is matched against the chart data. A time key t
                    // counts when the text contains t_Exp, while a formula key counts wherever it
                    // appears in the text.
                    if(ComponentTemplete[i].TxtStr.Contains("_Exp"))
                    {
                        foreach (string time_key in PanelManager.DiagramData.TimeVarInitDic.Keys)
                        {
                            if (ComponentTemplete[i].TxtStr.Contains(time_key + "_Exp"))
                            {
                                if (!DiagramTimeDic.ContainsKey(time_key))
                                {
                                    DiagramTimeDic.Add(time_key, PanelManager.DiagramData.TimeVarInitDic[time_key]);
                                }
                                else
                                {
                                    DiagramTimeDic[time_key] = PanelManager.DiagramData.TimeVarInitDic[time_key];
                                }
                            }
                        }
                        foreach (string diagram_key in PanelManager.DiagramData.DiagramFormulaDic.Keys)
                        {
                            if (ComponentTemplete[i].TxtStr.Contains(diagram_key))
                            {
                                if (!DiagramExpDic.ContainsKey(diagram_key))
                                {
                                    DiagramExpDic.Add(diagram_key, PanelManager.DiagramData.DiagramFormulaDic[diagram_key]);
                                }
                                else
                                {
                                    DiagramExpDic[diagram_key] = PanelManager.DiagramData.DiagramFormulaDic[diagram_key];
                                }
                            }
                        }
                    }
                }
            }
            // The empty-template check at the start guarantees that index 0 exists here.
            if (IsVertical)
            {
                DeltaLength = ComponentTemplete[0].RectValue.height;
            }
            else
            {
                DeltaLength = ComponentTemplete[0].RectValue.width;
            }
        }

        /// <summary>
        /// Resets the chart entries already tracked to PanelManager's current values. Keys that are
        /// not yet tracked are not added, and keys PanelManager lacks keep their old values.
        /// </summary>
        public void DiagramInit()
        {
            // Keys are copied first, because assigning through the indexer while enumerating Keys
            // would invalidate the enumerator.
            List<string> diagramTimes = new List<string>(DiagramTimeDic.Keys);
            foreach(string key in diagramTimes)
            {
                if (PanelManager.DiagramData.TimeVarInitDic.ContainsKey(key))
                {
                    DiagramTimeDic[key] = PanelManager.DiagramData.TimeVarInitDic[key];
                }
            }
            List<string> diagramonMulas = new List<string>(DiagramExpDic.Keys);
            foreach (string key in diagramonMulas)
            {
                if (PanelManager.DiagramData.DiagramFormulaDic.ContainsKey(key))
                {
                    DiagramExpDic[key] = PanelManager.DiagramData.DiagramFormulaDic[key];
                }
            }
        }

        /// <summary>
        /// Joins its fields with "&amp;" in this order: time pairs, formula pairs, ScrollSymbol,
        /// IsVertical, IsJustOnce, Frequency, TotalTimeStr and RecordStart, plus DecimalDigits only
        /// when it is not -1. Each dictionary is written as key,value pairs joined by "|": {t:1.5,
        /// s:0} gives "t,1.5|s,0".
        /// </summary>
        public override string ToString()
        {
            string DiagramTimeStr = string.Empty;
            foreach(string key in DiagramTimeDic.Keys)
            {
                DiagramTimeStr += key + "," + DiagramTimeDic[key].ToString()+"|";
            }
            // The length check keeps Substring from running on the empty string an empty
            // dictionary produces.
            if(DiagramTimeStr.Length>0 && DiagramTimeStr.Substring(DiagramTimeStr.Length-1) == "|")
            {
                DiagramTimeStr = DiagramTimeStr.Substring(0, DiagramTimeStr.Length - 1);
            }
            string DiagramExpStr = string.Empty;
            foreach (string key in DiagramExpDic.Keys)
            {
                DiagramExpStr += key + "," + DiagramExpDic[key] + "|";
            }
            if (DiagramExpStr.Length > 0 && DiagramExpStr.Substring(DiagramExpStr.Length - 1) == "|")
            {
                DiagramExpStr = DiagramExpStr.Substring(0, DiagramExpStr.Length - 1);
            }
            if (DecimalDigits != -1)
            {
                return DiagramTimeStr + "&" + DiagramExpStr + "&" + ScrollSymbol + "&" + IsVertical.ToString() + "&" + IsJustOnce.ToString() + "&" + Frequency.ToString() 
                    + "&" + TotalTimeStr + "&" + RecordStart.ToString() + "&" + DecimalDigits.ToString();
            }
            return DiagramTimeStr + "&" + DiagramExpStr + "&" + ScrollSymbol + "&" + IsVertical.ToString() + "&" + IsJustOnce.ToString() + "&" + Frequency.ToString()
                    + "&" + TotalTimeStr + "&" + RecordStart.ToString();
        }

        /// <summary>
        /// Copies the settings, ScrollSymbol and both chart dictionaries, the latter into new
        /// dictionaries. Templates, rows, Count, TimeRecord and RecordData start empty or zero in
        /// the copy.
        /// </summary>
        public ScrollViewComponent Clone()
        {
            ScrollViewComponent obj = new ScrollViewComponent();
            obj.ScrollSymbol = ScrollSymbol;
            obj.IsVertical = IsVertical;
            obj.IsJustOnce = IsJustOnce;
            obj.Frequency = Frequency;
            obj.TotalTime = TotalTime;
            obj.TotalTimeStr = TotalTimeStr;
            obj.RecordStart = RecordStart;
            obj.DecimalDigits = DecimalDigits;

            foreach (string key in DiagramTimeDic.Keys)
            {
                obj.DiagramTimeDic.Add(key, DiagramTimeDic[key]);
            }

            foreach (string key in DiagramExpDic.Keys)
            {
                obj.DiagramExpDic.Add(key, DiagramExpDic[key]);
            }
            return obj;
        }
    }
}
