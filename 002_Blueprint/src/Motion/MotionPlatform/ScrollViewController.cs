/*
 * Turns blocks of spreadsheet rows into scroll-area components for open panel windows, restores
 * them from saved state and removes them again. CreateScrollView checks that the window is open,
 * then LoadScrollView reads the sheet named after the window and hands each row to AddComponent,
 * which parses it through GetGUIType, GetRect and GetColor. LoadFromState decodes '&'-separated
 * state strings, prepares expression variables, calls CreateScrollView and replays timed data
 * points. Components are keyed by window name joined to area id, and that key ties
 * ScrollCompnentDic, ScrollDataRecorder and the window's ScrollDic together, so adds and removes
 * must update all of them.
 */
namespace Motion.MotionPlatform
{
    using Blueprint.Data;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;

    /// <summary>
    /// Holds the scroll-area state of every panel window in four public dictionaries; the component
    /// that CreateScrollView builds is the same object LoadFromState configures afterwards, because
    /// both go through ScrollCompnentDic.
    /// </summary>
    public class ScrollViewController
    {
        /// <summary>
        /// Maps a window name to the component keys (window name + id) created for it;
        /// RemoveScrollView uses this list to find what to drop when the window closes, and each
        /// key is added at most once.
        /// </summary>
        public Dictionary<string, List<string>> ScrollDataRecorder = new Dictionary<string, List<string>>();
        /// <summary>
        /// Live components keyed by window name concatenated with the area id and no separator,
        /// e.g. window "Log" and id "3" give "Log3"; LoadScrollView assumes the entry already
        /// exists.
        /// </summary>
        public Dictionary<string, ScrollViewComponent> ScrollCompnentDic = new Dictionary<string, ScrollViewComponent>();
        /// <summary>
        /// Saved snapshots nested by window and then by area id, filled by LoadFromState;
        /// RemoveScrollView(window_name) walks the ids here to record a hidden state for each area.
        /// </summary>
        public Dictionary<string, Dictionary<string, List<ScrollViewComponent>>> ScrollState = new Dictionary<string, Dictionary<string, List<ScrollViewComponent>>>();
        /// <summary>
        /// Maps window name + index_id (the spreadsheet block id) to the component key window name
        /// + id; only the first mapping for a given index is stored and later ones are ignored.
        /// </summary>
        public Dictionary<string, string> RecordScrollData = new Dictionary<string, string>();

        /// <summary>
        /// Returns false with error_info set when the window isn't open or the layout fails to
        /// load, otherwise true; a repeat call for the same window, index and id reuses the
        /// component instead of rereading the sheet.
        /// </summary>
        public bool CreateScrollView(string window_name, string index_id, string id, ref string error_info)
        {
            if (PanelManager.PanelData.PanelWindowDic.ContainsKey(window_name))
            {
                // A component whose ScrollSymbol equals window_index_id, e.g. "Log_2_3", counts as
                // already built from this block, so only DiagramInit runs and the spreadsheet is
                // not read again.
                if (this.ScrollCompnentDic.ContainsKey(window_name + id) && (this.ScrollCompnentDic[window_name + id].ScrollSymbol == (window_name + "_" + index_id + "_" + id)))
                {
                    this.ScrollCompnentDic[window_name + id].DiagramInit();
                }
                else
                {
                    // The entry must exist before LoadScrollView runs, because that method writes
                    // the parsed views straight into ScrollCompnentDic[window_name + id].
                    if (!this.ScrollCompnentDic.ContainsKey(window_name + id))
                    {
                        this.ScrollCompnentDic.Add(window_name + id, new ScrollViewComponent());
                    }
                    if (!this.RecordScrollData.ContainsKey(window_name + index_id))
                    {
                        this.RecordScrollData.Add(window_name + index_id, window_name + id);
                    }
                    // On failure the newly added component and its RecordScrollData entry stay in
                    // place, but nothing is registered with the window or with ScrollDataRecorder.
                    if (!this.LoadScrollView(window_name, index_id, id, ref error_info))
                    {
                        return false;
                    }
                    // The time and expression tables are emptied before Init on each fresh load,
                    // so only values set after this call remain in them.
                    this.ScrollCompnentDic[window_name + id].DiagramTimeDic.Clear();
                    this.ScrollCompnentDic[window_name + id].DiagramExpDic.Clear();
                    this.ScrollCompnentDic[window_name + id].Init(window_name, id, index_id);
                    // Registering the key under its window lets RemoveScrollView(window_name) find
                    // and delete it later; the Contains check keeps each key unique in the list.
                    if (this.ScrollDataRecorder.ContainsKey(window_name))
                    {
                        if (!this.ScrollDataRecorder[window_name].Contains(window_name + id))
                        {
                            this.ScrollDataRecorder[window_name].Add(window_name + id);
                        }
                    }
                    else
                    {
                        this.ScrollDataRecorder.Add(window_name, new List<string> { window_name + id });
                    }
                    // The window's ScrollIndex and ScrollDic are updated together, so the ordered
                    // id list and the lookup always hold the same ids; an id already present keeps
                    // whichever component was registered first.
                    if (!PanelManager.PanelData.PanelWindowDic[window_name].ScrollDic.ContainsKey(id))
                    {
                        PanelManager.PanelData.PanelWindowDic[window_name].ScrollIndex.Add(id);
                        PanelManager.PanelData.PanelWindowDic[window_name].ScrollDic.Add(id, this.ScrollCompnentDic[window_name + id]);
                    }
                }
            }
            else
            {
                // The message reports that no active window with this id exists, so no scroll area
                // was generated.
                error_info = "窗口ID： " + window_name + "，当前程序中没有该ID的激活窗口，滚动区域窗口生成失效；";
                return false;
            }
            return true;
        }

        /// <summary>
        /// Each value other than Show encodes one area as '&amp;'-separated fields: 0 a variable
        /// list "name,value|name,value", 1 an expression list "name,expr|...", 2 the target
        /// window_index_id, 3 IsVertical, 4 IsJustOnce, 5 Frequency, 6 TotalTime as a number or
        /// "$variable", 7 RecordStart, and an optional 8 DecimalDigits.
        /// </summary>
        public void LoadFromState(string index, Hashtable diagram_hash)
        {
            // The hash must contain a Show entry; "false" in any letter case means the areas stay
            // hidden and nothing is rebuilt, which is the form RemoveScrollView records.
            if (diagram_hash["Show"].ToString().ToUpper() == "FALSE")
            {
                return;
            }
            foreach (string key in diagram_hash.Keys)
            {
                if (key != "Show")
                {
                    string[] fields = diagram_hash[key].ToString().Split(new char[] { '&' });
                    // The target splits on '_', so window names and ids must not contain
                    // underscores; "Log_2_3" gives window "Log", block index "2", id "3" and
                    // component key "Log3".
                    string[] target = fields[2].Split(new char[] { '_' });
                    // An existing component keeps its other settings and only its time table is
                    // reset, so the Add calls below start from an empty table.
                    if (!this.ScrollCompnentDic.ContainsKey(target[0] + target[2]))
                    {
                        this.ScrollCompnentDic.Add(target[0] + target[2], new ScrollViewComponent());
                    }
                    else
                    {
                        this.ScrollCompnentDic[target[0] + target[2]].DiagramTimeDic.Clear();
                    }
                    string[] variableEntries = fields[0].Split(new char[] { '|' });
                    for (int i = 0; i < variableEntries.Length; i++)
                    {
                        string[] variable = variableEntries[i].Split(new char[] { ',' });
                        // A variable that already exists keeps its current value in the expression
                        // manager, while the component's time table always takes the parsed value
                        // from the string.
                        if (!Expression.impl.ExpressionManager.IsCreatedVariable(variable[0]))
                        {
                            // float.Parse follows the current culture's decimal separator, and a
                            // parse failure throws out of this method rather than being logged.
                            Expression.impl.ExpressionManager.CreateVariable(variable[0], "float", float.Parse(variable[1]));
                        }
                        this.ScrollCompnentDic[target[0] + target[2]].DiagramTimeDic.Add(variable[0], float.Parse(variable[1]));
                    }
                    string[] expressionEntries = fields[1].Split(new char[] { '|' });
                    for (int j = 0; j < expressionEntries.Length; j++)
                    {
                        string[] expression = expressionEntries[j].Split(new char[] { ',' });
                        // Expressions are created the first time and otherwise replaced, so the
                        // saved text always overrides whatever was set before.
                        if (!Expression.impl.ExpressionManager.IsCreatedExpression(expression[0]))
                        {
                            Expression.impl.ExpressionManager.CreateExpression(expression[0], expression[1]);
                        }
                        else
                        {
                            Expression.impl.ExpressionManager.ChangeExpression(expression[0], expression[1]);
                        }
                    }
                    string error_info = string.Empty;
                    // CreateScrollView builds or reuses the component from the spreadsheet; if it
                    // fails, the error is logged only in the editor and the remaining entries of
                    // the hash are not processed.
                    if (!this.CreateScrollView(target[0], target[1], target[2], ref error_info))
                    {
                        if (Motion_Data.isEditor)
                        {
                            Debug.LogError(fields[2] + "，滚动区域指定窗口参数格式错误！");
                        }
                        return;
                    }
                    else
                    {
                        // Fields 3 to 7 go through bool.Parse and float.Parse, which throw on bad
                        // text instead of reporting through error_info.
                        this.ScrollCompnentDic[target[0] + target[2]].IsVertical = bool.Parse(fields[3]);
                        this.ScrollCompnentDic[target[0] + target[2]].IsJustOnce = bool.Parse(fields[4]);
                        this.ScrollCompnentDic[target[0] + target[2]].Frequency = float.Parse(fields[5]);
                        // A leading "$" names an expression value to read, e.g. "$dur" reads dur
                        // from ExpressionManager; its text must parse as a float, or the method
                        // logs and stops.
                        if (fields[6].StartsWith("$"))
                        {
                            try
                            {
                                this.ScrollCompnentDic[target[0] + target[2]].TotalTime = float.Parse(Expression.impl.ExpressionManager.GetValue(fields[6].Substring(1)).ToString());
                            }
                            catch
                            {
                                Debug.LogError("ScrollView状态转化错误，初始时间变量有问题！");
                                return;
                            }
                        }
                        else
                        {
                            this.ScrollCompnentDic[target[0] + target[2]].TotalTime = float.Parse(fields[6]);
                        }
                        this.ScrollCompnentDic[target[0] + target[2]].RecordStart = bool.Parse(fields[7]);
                        // DecimalDigits is only set when a ninth field exists, so eight-field
                        // strings keep the component's current digits.
                        if (fields.Length > 8)
                        {
                            this.ScrollCompnentDic[target[0] + target[2]].DecimalDigits = int.Parse(fields[8]);
                        }
                        // Each restore appends another Clone to the area's history list under
                        // window and then id; a new id or a new window gets its list created on
                        // first use.
                        if (this.ScrollState.ContainsKey(target[0]))
                        {
                            if (this.ScrollState[target[0]].ContainsKey(target[2]))
                            {
                                this.ScrollState[target[0]][target[2]].Add(this.ScrollCompnentDic[target[0] + target[2]].Clone());
                            }
                            else
                            {
                                this.ScrollState[target[0]].Add(target[2], new List<ScrollViewComponent> { this.ScrollCompnentDic[target[0] + target[2]].Clone() });
                            }
                        }
                        else
                        {
                            this.ScrollState.Add(target[0], new Dictionary<string, List<ScrollViewComponent>> {
                                { 
                                    target[2],
                                    new List<ScrollViewComponent> { this.ScrollCompnentDic[target[0] + target[2]].Clone() }
                                }
                            });
                        }
                        // A one-shot area gets a single data point at time 0; otherwise points are
                        // replayed at every multiple of Frequency up to TotalTime, with an extra
                        // point at 0 when RecordStart is set.
                        if (this.ScrollCompnentDic[target[0] + target[2]].IsJustOnce)
                        {
                            this.ScrollCompnentDic[target[0] + target[2]].AddData(0f);
                        }
                        else
                        {
                            if (this.ScrollCompnentDic[target[0] + target[2]].RecordStart)
                            {
                                this.ScrollCompnentDic[target[0] + target[2]].AddData(0f);
                            }
                            // The count truncates: TotalTime 2 with Frequency 0.5 gives 4 points
                            // at 0.5, 1.0, 1.5 and 2.0, and TotalTime 2.2 also gives 4, ending at
                            // 2.0. Frequency must be positive for the count to be meaningful.
                            int pointCount = (int) (this.ScrollCompnentDic[target[0] + target[2]].TotalTime / this.ScrollCompnentDic[target[0] + target[2]].Frequency);
                            float pointTime = 0f;
                            int addedCount = 0;
                            for (int k = 1; k <= pointCount; k++)
                            {
                                // The time is built by repeated float addition, so after many
                                // steps it can differ slightly from k times Frequency.
                                pointTime += this.ScrollCompnentDic[target[0] + target[2]].Frequency;
                                this.ScrollCompnentDic[target[0] + target[2]].AddData(pointTime);
                                addedCount++;
                            }
                            if (addedCount < pointCount)
                            {
                                for (int m = 1; m <= pointCount - addedCount; m++)
                                {
                                    pointTime += this.ScrollCompnentDic[target[0] + target[2]].Frequency;
                                }
                                this.ScrollCompnentDic[target[0] + target[2]].AddData(pointTime);
                            }
                            // TimeAccumulation receives the full TotalTime rather than the last
                            // replayed point, so a truncated remainder such as the 0.2 above is
                            // still passed on.
                            this.ScrollCompnentDic[target[0] + target[2]].TimeAccumulation(this.ScrollCompnentDic[target[0] + target[2]].TotalTime);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reads the task's Panel.xls and fills the existing component for window_name + id with
        /// its start view, end view and label templates; returns false with error_info set on a
        /// missing sheet, a bad row or a block of the wrong shape.
        /// </summary>
        private bool LoadScrollView(string window_name, string index_id, string id, ref string error_info)
        {
            // The workbook path is always taskRootPath + taskName + "/_Panel/Panel.xls", and the
            // window name selects the sheet.
            string excelFileName = MotionPlatformData.taskRootPath + MotionPlatformData.taskName + "/_Panel/Panel.xls";
            NewExcelOperator excelOperator = new NewExcelOperator();
            BlueTable table = excelOperator.ExcelReader(excelFileName, window_name);
            // A null or empty table is reported together with the file path; a table with rows but
            // no block for index_id returns true and leaves the component unchanged.
            if ((table != null) && (table.RowCount != 0))
            {
                for (int i = 0; i < table.RowCount; i++)
                {
                    // Column B (index 1) holds the block id, and the first row matching index_id
                    // starts the block.
                    if (table[i][1].ToString().Trim() != index_id)
                    {
                        continue;
                    }
                    // One buffer is reused for every row; each pass overwrites every column before
                    // AddComponent reads it.
                    string[] data_row = new string[table.ColumnCount];
                    List<PanelComponent> list = new List<PanelComponent>();
                    int excel_index = i;
                    // The block continues while column B repeats index_id or is blank, so
                    // continuation rows may leave B empty; the first row with a different
                    // non-blank id ends it.
                    while (excel_index < table.RowCount)
                    {
                        if ((table[excel_index][1].ToString().Trim() != index_id) && (table[excel_index][1].ToString().Trim() != string.Empty))
                        {
                            break;
                        }
                        // Rows with a blank type in column D are skipped, which allows spacer rows
                        // inside a block.
                        if (table[excel_index][3].ToString().Trim() != string.Empty)
                        {
                            for (int j = 0; j < table.ColumnCount; j++)
                            {
                                data_row[j] = table[excel_index][j].ToString().Trim();
                            }
                            PanelComponent temp = new PanelComponent();
                            // Any bad row aborts the whole load with the message AddComponent
                            // wrote, and components parsed before it are discarded.
                            if (!this.AddComponent(window_name, id, data_row, excel_index, ref error_info, ref temp))
                            {
                                return false;
                            }
                            list.Add(temp);
                        }
                        excel_index++;
                    }
                    // A valid block has at least three components: BeginScrollView first,
                    // EndScrollView last and one or more labels between them.
                    if (list.Count < 3)
                    {
                        error_info = "WindowID: " + window_name + "，错误位置：（ID:" + index_id + "，B），滚动区域填写错误，控件个数不对，BeginScrollView、EndScrollView，再加至少一个Label；";
                        return false;
                    }
                    if (list[0].ComponentType == GUIType.BeginScrollView)
                    {
                        // Scrollbar visibility is copied from the start view, where AddComponent
                        // parsed it from column W.
                        this.ScrollCompnentDic[window_name + id].StartView = list[0];
                        this.ScrollCompnentDic[window_name + id].ShowHorizon = list[0].ShowHorizontal;
                        this.ScrollCompnentDic[window_name + id].ShowVertical = list[0].ShowVertical;
                    }
                    else
                    {
                        error_info = "WindowID: " + window_name + "，错误位置：（ID:" + index_id + "，C），滚动区域填写错误，起始控件应该为BeginScrollView；";
                        return false;
                    }
                    if (list[list.Count - 1].ComponentType == GUIType.EndScrollView)
                    {
                        this.ScrollCompnentDic[window_name + id].EndView = list[list.Count - 1];
                    }
                    else
                    {
                        error_info = "WindowID: " + window_name + "，错误位置：（ID:" + index_id + "，C），滚动区域填写错误，结束控件应该为EndScrollView；";
                        return false;
                    }
                    // The template is rebuilt from scratch, so a reload never mixes in labels from
                    // an earlier read.
                    this.ScrollCompnentDic[window_name + id].ComponentTemplete.Clear();
                    for (int k = 1; k < (list.Count - 1); k++)
                    {
                        this.ScrollCompnentDic[window_name + id].ComponentTemplete.Add(list[k]);
                    }
                    // Only the first block with this index_id is used, and later rows with the
                    // same id are ignored.
                    break;
                }
                return true;
            }
            error_info = "WindowID: " + window_name + "，该窗口名字对应的表格为空或不存在；路径：" + excelFileName;
            return false;
        }

        /// <summary>
        /// Drops every component recorded for the window. In the editor while it creates states, it
        /// also records a Show=false state for each saved area, so a later LoadFromState skips it.
        /// The window's own ScrollDic and ScrollIndex are left as they are.
        /// </summary>
        public void RemoveScrollView(string window_name)
        {
            if (this.ScrollDataRecorder.ContainsKey(window_name))
            {
                for (int i = 0; i < this.ScrollDataRecorder[window_name].Count; i++)
                {
                    if (this.ScrollCompnentDic.ContainsKey(this.ScrollDataRecorder[window_name][i]))
                    {
                        this.ScrollCompnentDic.Remove(this.ScrollDataRecorder[window_name][i]);
                    }
                }
                this.ScrollDataRecorder.Remove(window_name);
            }
            if (this.ScrollState.ContainsKey(window_name))
            {
                foreach (string str in this.ScrollState[window_name].Keys)
                {
                    // The hashtable holds only Show, which is exactly what LoadFromState checks
                    // before returning early.
                    Hashtable stateValue = new Hashtable();
                    stateValue.Add("Show", "false");
                    if (Motion_Data.isEditor && (MotionPlatformData.currentMotion == MotionPlatformState.CreateState))
                    {
                        // The state is stored at row mainRowNumber + 2 under "State_ScrollView"
                        // with the key window_id, e.g. "Log_3", following the window-then-id
                        // nesting of ScrollState.
                        MotionPlatformData.stateControlManager.AddState(MotionPlatformData.excelName, MotionPlatformData.mainRowNumber + 2, "State_ScrollView", window_name + "_" + str, stateValue);
                    }
                }
                // The window's whole snapshot history is discarded once its hidden states have
                // been recorded.
                this.ScrollState.Remove(window_name);
            }
        }

        /// <summary>
        /// Removes one area from every structure: the component map, the window's key list, the
        /// saved snapshots, and the window's ScrollDic and ScrollIndex. Unlike the one-argument
        /// overload, it records no hidden state, and a second call finds nothing and does nothing.
        /// </summary>
        public void RemoveScrollView(string window_name, string id)
        {
            if (this.ScrollDataRecorder.ContainsKey(window_name))
            {
                for (int i = 0; i < this.ScrollDataRecorder[window_name].Count; i++)
                {
                    // Each key appears at most once in the list because CreateScrollView checks
                    // Contains before adding, so removing during the forward scan takes out just
                    // that entry.
                    if (this.ScrollDataRecorder[window_name][i] == (window_name + id))
                    {
                        if (this.ScrollCompnentDic.ContainsKey(window_name + id))
                        {
                            this.ScrollCompnentDic.Remove(window_name + id);
                        }
                        this.ScrollDataRecorder[window_name].Remove(window_name + id);
                    }
                }
            }
            if (this.ScrollState.ContainsKey(window_name) && this.ScrollState[window_name].ContainsKey(id))
            {
                this.ScrollState[window_name].Remove(id);
            }
            if (PanelManager.PanelData.PanelWindowDic.ContainsKey(window_name))
            {
                if (PanelManager.PanelData.PanelWindowDic[window_name].ScrollDic.ContainsKey(id))
                {
                    PanelManager.PanelData.PanelWindowDic[window_name].ScrollDic.Remove(id);
                }
                if (PanelManager.PanelData.PanelWindowDic[window_name].ScrollIndex.Contains(id))
                {
                    PanelManager.PanelData.PanelWindowDic[window_name].ScrollIndex.Remove(id);
                }
            }
        }

        /// <summary>
        /// Parses one spreadsheet row into temp by column: D type, E rect, F text, G/H normal
        /// background and text colour, I/J hover, K/L active, M font, N size, O style, P alignment,
        /// and W the scroll settings of a BeginScrollView. It returns false on the first problem,
        /// naming the sheet row as excel_index + 2 and the column letter.
        /// </summary>
        public bool AddComponent(string window_name, string id, string[] data_row, int excel_index, ref string error_info, ref PanelComponent temp)
        {
            // GetGUIType resets the flag to true, while GetRect and GetColor only ever set it to
            // false, so after the type check the single flag catches any later failure.
            bool is_right = true;
            GUIType componentType = this.GetGUIType(data_row[3].ToString().Trim(), ref is_right);
            if (!is_right)
            {
                error_info = "WindowID: " + window_name + "，错误位置：（" + (excel_index + 2) + "，D），组件类型参数格式错误；";
                return false;
            }
            if (((componentType != GUIType.BeginScrollView) && (componentType != GUIType.EndScrollView)) && (componentType != GUIType.Label))
            {
                error_info = "WindowID: " + window_name + "，错误位置：（" + (excel_index + 2) + "，D），在滚动区域显示时控件类型只能为BeginScrollView、EndScrollView和Label；";
                return false;
            }
            temp.ComponentType = componentType;
            // An EndScrollView needs only its type, and the rest of its row is not read.
            if (componentType == GUIType.EndScrollView)
            {
                return true;
            }
            Rect rect = this.GetRect(data_row[4].ToString(), ref is_right);
            if (!is_right)
            {
                error_info = "WindowID: " + window_name + "，错误位置：（" + (excel_index + 2) + "，E），Rect参数格式错误；";
                return false;
            }
            temp.RectValue = rect;
            // Raw cell text is stored beside the parsed values in the Str fields and
            // BackgroundStr, with empty strings for blank cells.
            temp.RectStr = data_row[4].ToString().Trim();
            temp.Txt = data_row[5].ToString();
            temp.TxtStr = data_row[5].ToString();
            if (data_row[6].ToString().Trim() != string.Empty)
            {
                Texture2D resource = null;
                try
                {
                    // Resources.Load returns null for a path with no asset and the cast keeps
                    // null, so the background becomes null without reaching the catch; the catch
                    // runs when the loaded asset is not a Texture2D.
                    resource = (Texture2D) Resources.Load(data_row[6].ToString().Trim());
                    temp.Style.normal.background = resource;
                    temp.BackgroundStr[0] = data_row[6].ToString().Trim();
                }
                catch
                {
                    error_info = "WindowID: " + window_name + "，错误位置：（" + (excel_index + 2) + "，G），该背景图片路径错误；";
                    return false;
                }
            }
            else
            {
                // BackgroundStr slots are 0 normal background, 1 normal text colour, 2 hover
                // background, 3 hover colour, 4 active background and 5 active colour.
                temp.BackgroundStr[0] = string.Empty;
            }
            if (data_row[7].ToString().Trim() != string.Empty)
            {
                Color normalTextColor = Color.white;
                // The initial white is always replaced by GetColor's result, and GetColor itself
                // falls back to white on bad input.
                normalTextColor = this.GetColor(data_row[7].ToString(), ref is_right);
                if (!is_right)
                {
                    error_info = "WindowID: " + window_name + "，错误位置：（" + (excel_index + 2) + "，H），该颜色填写格式错误；";
                    return false;
                }
                temp.Style.normal.textColor = normalTextColor;
                temp.BackgroundStr[1] = data_row[7].ToString().Trim();
            }
            else
            {
                temp.BackgroundStr[1] = string.Empty;
            }
            if (data_row[8].ToString().Trim() != string.Empty)
            {
                Texture2D hoverBackground = null;
                try
                {
                    hoverBackground = (Texture2D) Resources.Load(data_row[8].ToString().Trim());
                    temp.Style.hover.background = hoverBackground;
                    temp.BackgroundStr[2] = data_row[8].ToString().Trim();
                }
                catch
                {
                    error_info = "WindowID: " + window_name + "，错误位置：（" + (excel_index + 2) + "，I），该背景图片路径错误；";
                    return false;
                }
            }
            else
            {
                temp.BackgroundStr[2] = string.Empty;
            }
            if (data_row[9].ToString().Trim() != string.Empty)
            {
                Color hoverTextColor = Color.white;
                hoverTextColor = this.GetColor(data_row[9].ToString(), ref is_right);
                if (!is_right)
                {
                    error_info = "WindowID: " + window_name + "，错误位置：（" + (excel_index + 2) + "，J），该颜色填写格式错误；";
                    return false;
                }
                temp.Style.hover.textColor = hoverTextColor;
                temp.BackgroundStr[3] = data_row[9].ToString().Trim();
            }
            else
            {
                temp.BackgroundStr[3] = string.Empty;
            }
            if (data_row[10].ToString().Trim() != string.Empty)
            {
                Texture2D activeBackground = null;
                try
                {
                    activeBackground = (Texture2D) Resources.Load(data_row[10].ToString().Trim());
                    temp.Style.active.background = activeBackground;
                    temp.BackgroundStr[4] = data_row[10].ToString().Trim();
                }
                catch
                {
                    error_info = "WindowID: " + window_name + "，错误位置：（" + (excel_index + 2) + "，K），该背景图片路径错误；";
                    return false;
                }
            }
            else
            {
                temp.BackgroundStr[4] = string.Empty;
            }
            if (data_row[11].ToString().Trim() != string.Empty)
            {
                Color activeTextColor = Color.white;
                activeTextColor = this.GetColor(data_row[11].ToString(), ref is_right);
                if (!is_right)
                {
                    error_info = "WindowID: " + window_name + "，错误位置：（" + (excel_index + 2) + "，L），该颜色填写格式错误；";
                    return false;
                }
                temp.Style.active.textColor = activeTextColor;
                temp.BackgroundStr[5] = data_row[11].ToString().Trim();
            }
            else
            {
                temp.BackgroundStr[5] = string.Empty;
            }
            if (data_row[12].ToString().Trim() != string.Empty)
            {
                try
                {
                    // Font loading behaves like the textures: a missing asset gives null, and only
                    // a wrong asset type reaches the catch.
                    temp.Style.font = (Font) Resources.Load(data_row[12].ToString().Trim());
                    temp.FontStr = data_row[12].ToString().Trim();
                }
                catch
                {
                    error_info = "WindowID: " + window_name + "，错误位置：（" + (excel_index + 2) + "，M），字体加载路径错误；";
                    return false;
                }
            }
            else
            {
                temp.FontStr = string.Empty;
            }
            if (data_row[13].ToString().Trim() != string.Empty)
            {
                try
                {
                    // int.Parse accepts only whole numbers, so "12.5" in column N is reported as a
                    // format error.
                    temp.Style.fontSize = int.Parse(data_row[13].ToString().Trim());
                    temp.FontSizeStr = data_row[13].ToString().Trim();
                }
                catch
                {
                    error_info = "WindowID: " + window_name + "，错误位置：（" + (excel_index + 2) + "，N），字体大小填写格式错误；";
                    return false;
                }
            }
            else
            {
                temp.FontSizeStr = string.Empty;
            }
            if (data_row[14].ToString().Trim() != string.Empty)
            {
                // Style names match in English regardless of case, or in Chinese; a blank cell
                // means Normal, and an unknown name fails with column O.
                if ((data_row[14].ToString().Trim().ToLower() == "normal") || (data_row[14].ToString().Trim().ToLower() == "正常"))
                {
                    temp.Style.fontStyle = FontStyle.Normal;
                }
                else if ((data_row[14].ToString().Trim().ToLower() == "bold") || (data_row[14].ToString().Trim().ToLower() == "加粗"))
                {
                    temp.Style.fontStyle = FontStyle.Bold;
                }
                else if ((data_row[14].ToString().Trim().ToLower() == "italic") || (data_row[14].ToString().Trim().ToLower() == "倾斜"))
                {
                    temp.Style.fontStyle = FontStyle.Italic;
                }
                else if ((data_row[14].ToString().Trim().ToLower() == "boldanditalic") || (data_row[14].ToString().Trim().ToLower() == "加粗并倾斜"))
                {
                    temp.Style.fontStyle = FontStyle.BoldAndItalic;
                }
                else
                {
                    error_info = "WindowID: " + window_name + "，错误位置：（" + (excel_index + 2) + "，O），字体风格类型填写错误；";
                    return false;
                }
                temp.FontStyle = data_row[14].ToString().Trim();
            }
            else
            {
                temp.Style.fontStyle = FontStyle.Normal;
                temp.FontStyle = string.Empty;
            }
            if (data_row[15].ToString().Trim() != string.Empty)
            {
                // All nine TextAnchor positions are accepted in English or Chinese; unlike font
                // style, a blank cell leaves the style's alignment as it was.
                if ((data_row[15].ToString().Trim().ToLower() == "middlecenter") || (data_row[15].ToString().Trim().ToLower() == "中中"))
                {
                    temp.Style.alignment = TextAnchor.MiddleCenter;
                }
                else if ((data_row[15].ToString().Trim().ToLower() == "middleleft") || (data_row[15].ToString().Trim().ToLower() == "中左"))
                {
                    temp.Style.alignment = TextAnchor.MiddleLeft;
                }
                else if ((data_row[15].ToString().Trim().ToLower() == "middleright") || (data_row[15].ToString().Trim().ToLower() == "中右"))
                {
                    temp.Style.alignment = TextAnchor.MiddleRight;
                }
                else if ((data_row[15].ToString().Trim().ToLower() == "uppercenter") || (data_row[15].ToString().Trim().ToLower() == "上中"))
                {
                    temp.Style.alignment = TextAnchor.UpperCenter;
                }
                else if ((data_row[15].ToString().Trim().ToLower() == "upperleft") || (data_row[15].ToString().Trim().ToLower() == "上左"))
                {
                    temp.Style.alignment = TextAnchor.UpperLeft;
                }
                else if ((data_row[15].ToString().Trim().ToLower() == "upperright") || (data_row[15].ToString().Trim().ToLower() == "上右"))
                {
                    temp.Style.alignment = TextAnchor.UpperRight;
                }
                else if ((data_row[15].ToString().Trim().ToLower() == "lowercenter") || (data_row[15].ToString().Trim().ToLower() == "下中"))
                {
                    temp.Style.alignment = TextAnchor.LowerCenter;
                }
                else if ((data_row[15].ToString().Trim().ToLower() == "lowerleft") || (data_row[15].ToString().Trim().ToLower() == "下左"))
                {
                    temp.Style.alignment = TextAnchor.LowerLeft;
                }
                else if ((data_row[15].ToString().Trim().ToLower() == "lowerright") || (data_row[15].ToString().Trim().ToLower() == "下右"))
                {
                    temp.Style.alignment = TextAnchor.LowerRight;
                }
                else
                {
                    error_info = "WindowID: " + window_name + "，错误位置：（" + (excel_index + 2) + "，P），字体对齐方式填写错误；";
                    return false;
                }
                temp.FontAalignment = data_row[15].ToString().Trim();
            }
            else
            {
                temp.FontAalignment = string.Empty;
            }
            // Column W is required only for BeginScrollView, and the short-circuit means labels
            // never index past column P.
            if ((temp.ComponentType == GUIType.BeginScrollView) && (data_row[22].ToString().Trim() == string.Empty))
            {
                error_info = "WindowID: " + window_name + "，错误位置：（" + (excel_index + 2) + "，W），ScrollView缺少ScrollView参数；";
                return false;
            }
            if ((temp.ComponentType == GUIType.BeginScrollView) && (data_row[22].ToString().Trim() != string.Empty))
            {
                // Column W has the form rect_horizontal_vertical, e.g. "0,0,300,600_false_true";
                // missing flags keep the PanelComponent defaults.
                string[] scrollViewParts = data_row[22].ToString().Split(new char[] { '_' });
                if (scrollViewParts.Length > 1)
                {
                    try
                    {
                        temp.ShowHorizontal = bool.Parse(scrollViewParts[1]);
                    }
                    catch
                    {
                        error_info = "WindowID: " + window_name + "，错误位置：（" + (excel_index + 2) + "，E），ScrollView参数格式错误，要指定ScrollView水平滚动条是否显示，请使用　_　＋　true或者false；";
                        return false;
                    }
                }
                if (scrollViewParts.Length > 2)
                {
                    try
                    {
                        temp.ShowVertical = bool.Parse(scrollViewParts[2]);
                    }
                    catch
                    {
                        error_info = "WindowID: " + window_name + "，错误位置：（" + (excel_index + 2) + "，E），ScrollView参数格式错误，要指定ScrollView垂直滚动条是否显示，请使用　_　＋　true或者false；";
                        return false;
                    }
                }
                // The rect part follows GetRect's rules, so "0,0,width,600" spans the full screen
                // width.
                Rect scrollViewRect = this.GetRect(scrollViewParts[0], ref is_right);
                if (!is_right)
                {
                    error_info = "WindowID: " + window_name + "，错误位置：（" + (excel_index + 2) + "，E），ScrollView参数格式错误，应为一个Rect；";
                    return false;
                }
                temp.ScrollViewRect = scrollViewRect;
                // A scrollbar thickness of 15 is used when the window has no skin; with a skin,
                // the horizontal bar's fixedHeight and the vertical bar's fixedWidth are used
                // instead.
                float fixedHeight = 15f;
                float fixedWidth = 15f;
                // PanelWindowDic must already hold window_name here, which CreateScrollView
                // checks; the bare skin test uses UnityEngine.Object's null check.
                if (PanelManager.PanelData.PanelWindowDic[window_name].WindowSkin)
                {
                    fixedHeight = PanelManager.PanelData.PanelWindowDic[window_name].WindowSkin.horizontalScrollbar.fixedHeight;
                    fixedWidth = PanelManager.PanelData.PanelWindowDic[window_name].WindowSkin.verticalScrollbar.fixedWidth;
                }
                // The content rect is fitted to the visible RectValue. With RectValue 200 by 100
                // and bars of 15: with both bars, a content width of at most 200 becomes 185 and a
                // height of at most 100 becomes 85, while larger values are kept. Vertical only
                // forces width 184 and raises height to at least 100. Horizontal only raises width
                // to at least 200 and forces height 84. Neither forces 184 by 84.
                if (temp.ShowHorizontal && temp.ShowVertical)
                {
                    if (temp.ScrollViewRect.width <= temp.RectValue.width)
                    {
                        temp.ScrollViewRect.width = temp.RectValue.width - fixedWidth;
                    }
                    if (temp.ScrollViewRect.height <= temp.RectValue.height)
                    {
                        temp.ScrollViewRect.height = temp.RectValue.height - fixedHeight;
                    }
                }
                else if (!temp.ShowHorizontal && temp.ShowVertical)
                {
                    temp.ScrollViewRect.width = (temp.RectValue.width - fixedWidth) - 1f;
                    if (temp.ScrollViewRect.height <= temp.RectValue.height)
                    {
                        temp.ScrollViewRect.height = temp.RectValue.height;
                    }
                }
                else if (temp.ShowHorizontal && !temp.ShowVertical)
                {
                    if (temp.ScrollViewRect.width <= temp.RectValue.width)
                    {
                        temp.ScrollViewRect.width = temp.RectValue.width;
                    }
                    temp.ScrollViewRect.height = (temp.RectValue.height - fixedHeight) - 1f;
                }
                else
                {
                    temp.ScrollViewRect.width = (temp.RectValue.width - fixedWidth) - 1f;
                    temp.ScrollViewRect.height = (temp.RectValue.height - fixedHeight) - 1f;
                }
                temp.ScrollViewRectString = data_row[22].ToString().Trim();
            }
            temp.IsDefault();
            return true;
        }

        /// <summary>
        /// Matches the trimmed, lower-cased name in English or Chinese. "none" and "null" are valid
        /// and give None, but an unknown name also gives None with is_right false, so callers must
        /// test the flag rather than the result.
        /// </summary>
        public GUIType GetGUIType(string type_str, ref bool is_right)
        {
            is_right = true;
            type_str = type_str.Trim().ToLower();
            if ((type_str == "button") || (type_str == "按钮"))
            {
                return GUIType.Button;
            }
            if ((type_str == "label") || (type_str == "标签"))
            {
                return GUIType.Label;
            }
            if ((type_str == "texture2d") || (type_str == "图片"))
            {
                return GUIType.Texture2D;
            }
            if ((type_str == "textfield") || (type_str == "输入框"))
            {
                return GUIType.TextField;
            }
            if ((type_str == "passwordfield") || (type_str == "密码输入框"))
            {
                return GUIType.PasswordField;
            }
            if ((type_str == "textarea") || (type_str == "文字输入框"))
            {
                return GUIType.TextArea;
            }
            if ((type_str == "toolbar") || (type_str == "工具栏"))
            {
                return GUIType.Toolbar;
            }
            if ((type_str == "toggle") || (type_str == "开关"))
            {
                return GUIType.Toggle;
            }
            if ((type_str == "horizontalslider") || (type_str == "水平拖动条"))
            {
                return GUIType.HorizontalSlider;
            }
            if ((type_str == "verticalslider") || (type_str == "垂直拖动条"))
            {
                return GUIType.VerticalSlider;
            }
            if ((type_str == "beginscrollview") || (type_str == "开始滚动区域"))
            {
                return GUIType.BeginScrollView;
            }
            if ((type_str == "endscrollview") || (type_str == "结束滚动区域"))
            {
                return GUIType.EndScrollView;
            }
            if ((type_str == "box") || (type_str == "框"))
            {
                return GUIType.Box;
            }
            if ((type_str == "window") || (type_str == "窗口"))
            {
                return GUIType.Window;
            }
            if ((type_str == "none") || (type_str == "null"))
            {
                return GUIType.None;
            }
            is_right = false;
            return GUIType.None;
        }

        public Rect GetRect(string str, ref bool is_right)
        {
            // Starts from a 100 by 100 rect at the origin and returns whatever was parsed so far
            // if a later part fails; the flag is only ever set to false here.
            Rect rect = new Rect(0f, 0f, 100f, 100f);
            // Both the ASCII comma and the full-width comma separate parts; fewer than four parts
            // throw inside the try and mark the string invalid, while extra parts are ignored.
            string[] parts = str.Split(new char[] { ',', '，' });
            try
            {
                if ((parts[2].Trim().ToLower() == "width") || (parts[2].Trim().ToLower() == "宽"))
                {
                    // The keywords width and height take the screen size at parse time, so the
                    // stored rect does not follow a later resolution change.
                    rect.width = Screen.width;
                }
                else
                {
                    rect.width = (float) Convert.ToDouble(parts[2]);
                }
                if ((parts[3].Trim().ToLower() == "height") || (parts[3].Trim().ToLower() == "高"))
                {
                    rect.height = Screen.height;
                }
                else
                {
                    rect.height = (float) Convert.ToDouble(parts[3]);
                }
                if ((parts[0].Trim().ToLower() == "left") || (parts[0].Trim().ToLower() == "左"))
                {
                    rect.x = 0f;
                }
                else if ((parts[0].Trim().ToLower() == "center") || (parts[0].Trim().ToLower() == "中"))
                {
                    rect.x = (((float) Screen.width) - rect.width) / 2f;
                }
                else if ((parts[0].Trim().ToLower() == "right") || (parts[0].Trim().ToLower() == "右"))
                {
                    rect.x = ((float) Screen.width) - rect.width;
                }
                else
                {
                    rect.x = (float) Convert.ToDouble(parts[0]);
                }
                if ((parts[1].Trim().ToLower() == "upper") || (parts[1].Trim().ToLower() == "上"))
                {
                    rect.y = 0f;
                }
                else if ((parts[1].Trim().ToLower() == "middle") || (parts[1].Trim().ToLower() == "中"))
                {
                    rect.y = (((float) Screen.height) - rect.height) / 2f;
                }
                else if ((parts[1].Trim().ToLower() == "lower") || (parts[1].Trim().ToLower() == "下"))
                {
                    rect.y = ((float) Screen.height) - rect.height;
                }
                else
                {
                    rect.y = (float) Convert.ToDouble(parts[1]);
                }
                return rect;
            }
            catch
            {
                is_right = false;
                return rect;
            }
        }

        /// <summary>
        /// Accepts either 3 or 4 comma-separated channels on a 0 to 255 scale, or a colour name;
        /// any failure returns white with is_right false, and the flag is never set back to true
        /// here.
        /// </summary>
        public Color GetColor(string str, ref bool is_right)
        {
            Color color = Color.white;
            if (str.Contains(","))
            {
                // Only the ASCII comma separates values here, unlike GetRect. "255,128,0" gives
                // red 1, green about 0.502, blue 0 and alpha 1, and a fourth value sets alpha the
                // same way.
                string[] channels = str.Split(new char[] { ',' });
                try
                {
                    if (channels.Length == 3)
                    {
                        color = new Color(float.Parse(channels[0]) / 255f, float.Parse(channels[1]) / 255f, float.Parse(channels[2]) / 255f);
                    }
                    else if (channels.Length == 4)
                    {
                        color = new Color(float.Parse(channels[0]) / 255f, float.Parse(channels[1]) / 255f, float.Parse(channels[2]) / 255f, float.Parse(channels[3]) / 255f);
                    }
                    else
                    {
                        is_right = false;
                    }
                    return color;
                }
                catch
                {
                    is_right = false;
                    return color;
                }
            }
            // Names match in English regardless of case, or in Chinese; gray and grey resolve to
            // Unity's identical grey value.
            if ((str.Trim().ToLower() == "white") || (str.Trim().ToLower() == "白色"))
            {
                color = Color.white;
            }
            else if ((str.Trim().ToLower() == "black") || (str.Trim().ToLower() == "黑色"))
            {
                color = Color.black;
            }
            else if ((str.Trim().ToLower() == "red") || (str.Trim().ToLower() == "红色"))
            {
                color = Color.red;
            }
            else if ((str.Trim().ToLower() == "yellow") || (str.Trim().ToLower() == "黄色"))
            {
                color = Color.yellow;
            }
            else if ((str.Trim().ToLower() == "blue") || (str.Trim().ToLower() == "蓝色"))
            {
                color = Color.blue;
            }
            else if ((str.Trim().ToLower() == "green") || (str.Trim().ToLower() == "绿色"))
            {
                color = Color.green;
            }
            else if ((str.Trim().ToLower() == "gray") || (str.Trim().ToLower() == "灰白色"))
            {
                color = Color.gray;
            }
            else if ((str.Trim().ToLower() == "grey") || (str.Trim().ToLower() == "灰色"))
            {
                color = Color.grey;
            }
            else
            {
                if ((str.Trim().ToLower() != "cyan") && (str.Trim().ToLower() != "蓝绿色"))
                {
                    is_right = false;
                    return color;
                }
                color = Color.cyan;
            }
            return color;
        }

        /// <summary>
        /// Empties the component map, the per-window key lists and the saved snapshots in one step;
        /// RecordScrollData and the windows' own ScrollDic entries are not touched.
        /// </summary>
        public void Clear()
        {
            this.ScrollDataRecorder.Clear();
            this.ScrollCompnentDic.Clear();
            this.ScrollState.Clear();
        }
    }
}
