/*
 * Holds one test case's steps as numbered tables, using four parallel dictionaries keyed by table
 * index: row numbers, motion objects, modified flags and table rows. A row is stored at list
 * position row_index minus START_ROW_INDEX, so each table's rows must run without gaps from
 * START_ROW_INDEX. Recording (AutoRecord) and loading (AddTableData) either overwrite an existing
 * slot or append one, then copy the change to the table display. Display edits come back through
 * TableEvent, which saves, inserts, deletes, splits, renames or removes tables and forwards
 * results to the outside callback. SetterCallback must be called before recording or most events,
 * because that callback is invoked without a null check.
 */
using System;
using System.Collections.Generic;
using Blueprint.Data;

namespace Blueprint.TEE
{
    public class Blueprint_TEE_DataCenter
    {
        BlueTableSet _caseTableSet = new BlueTableSet();
        public BlueTableSet CaseTableSet { get { return _caseTableSet; } set { _caseTableSet = value; } }

        /// <summary>
        /// Table that the next recorded step goes into; Reset sets it back to the global start
        /// table index.
        /// </summary>
        private int _currentTableIndex = 1;

        public int CurrentTableIndex
        {
            get { return _currentTableIndex; }
            set { _currentTableIndex = value; }
        }

        /// <summary>
        /// Row that the next recorded step goes into; AutoRecord advances it after each record, and
        /// MotionToTable writes it into column 1 of the rows it builds.
        /// </summary>
        private int _currentRowIndex = 2;

        public int CurrentRowIndex
        {
            get { return _currentRowIndex; }
            set { _currentRowIndex = value; }
        }
        
        /// <summary>
        /// Filled by ReadTableTest and handed to the player as the table to play.
        /// </summary>
        private BlueTable _caseListTable;

        public BlueTable CaseListTable
        {
            get { return _caseListTable; }
            set { _caseListTable = value; }
        }

        /// <summary>
        /// 用于表格显示
        /// </summary>
        private TEETableDisplay _displayManager;
        
        /// <summary>
        /// 用于播放器工作
        /// </summary>
        private TEEPlayerDisplay _playerDisplayManager;

        /// <summary>
        /// Sorted table indices; position i here pairs with _tableNameList[i], which the save event
        /// uses as the file name for that table.
        /// </summary>
        public List<int> _tableIndexList = new List<int>();

        public List<string> _tableNameList = new List<string>();

        public List<string> _tableTitle = new List<string>();

        //外部调用
        private Action<string, TEEDataCenterEventArgs> _callBack;

        /// <summary>
        /// Row numbers of each table, kept ascending; Insert and Remove only add or drop at the
        /// tail, so the numbers stay a gap-free run while row contents shift in the other lists.
        /// </summary>
        public Dictionary<int, List<int>> _indexDic = new Dictionary<int, List<int>>();

        /// <summary>
        /// The motion, modified-flag and row lists of a table must stay the same length as its
        /// _indexDic list, because all four share the position row_index minus START_ROW_INDEX.
        /// </summary>
        public Dictionary<int, List<IAutoPlay>> _caseMotionData2 = new Dictionary<int, List<IAutoPlay>>();
        
        public Dictionary<int, List<bool>> _isModifiedData2 = new Dictionary<int, List<bool>>();
                
        public Dictionary<int, List<BlueTableRow>> _caseTableData2 = new Dictionary<int, List<BlueTableRow>>();
       
        string _caseName = "";
        public string CaseName
        {
            get { return _caseName; }
            // Also copies the name into the shared _args, so events raised later carry the current
            // case name.
            set { _caseName = value; _args.CaseName = value; }
        }

        /// <summary>
        /// 无论自动生成还是手动生成，都由DataManager维护自动生成器
        /// </summary>
        public Blueprint_TEE_ActivePlay Active = new Blueprint_TEE_ActivePlay();

        public int TableCount { get { return _tableIndexList.Count; } }
        private bool _changed = false;

        public Blueprint_TEE_DataCenter()
        {
            
            // Both displays get this instance and TableEvent as their callback, so edits made in
            // either view come back here.
            _displayManager = new TEETableDisplay(this, Blueprint_TEE_Global.START_TABLE_INDEX, Blueprint_TEE_Global.START_ROW_INDEX);
            _displayManager.SetterCallBack(TableEvent);
            _playerDisplayManager = new TEEPlayerDisplay(this, Blueprint_TEE_Global.START_TABLE_INDEX);
            _playerDisplayManager.SetterCallBack(TableEvent);
            // Replaces the field's default with the global value, so the row-to-position offset
            // used here matches the one the display was built with.
            START_ROW_INDEX = Blueprint_TEE_Global.START_ROW_INDEX;
        }

        public void SetterCallback(Action<string, TEEDataCenterEventArgs> call_back)
        {
            _callBack = call_back;
        }

        private TEEDataCenterEventArgs _args = new TEEDataCenterEventArgs();

        public void AddRowData(int table_index, int row_index, BlueTableRow row_data, IAutoPlay motion_Data)
        {

        }

        public void AddRowData(int table_index, int row_index, string table_name, string table_des, BlueTableRow row_data, IAutoPlay motion_Data)
        {

        }

        public void UpdateRow(int table_index, int row_index, BlueTableRow row_data)
        {

        }

        public void UpdateRow(int table_index, int row_index, IAutoPlay motion_data)
        {

        }

        public void UpdateRowData(int table_index, int row_index, int content_index, string content)
        {

        }

        public void AutoRecord(IAutoPlay item)
        {
            // Convert before the row counter is advanced, because MotionToTable stamps
            // _currentRowIndex into column 1.
            BlueTableRow table_data = MotionToTable(item);
            if (_caseMotionData2.ContainsKey(_currentTableIndex))
            {
                // A slot exists when Count + START_ROW_INDEX - 1 >= row; with START_ROW_INDEX 2
                // and Count 3 the table holds rows 2 to 4, so row 4 is overwritten and row 5 is
                // appended.
                if (_caseMotionData2[_currentTableIndex].Count + START_ROW_INDEX - 1 >= _currentRowIndex)
                {
                    _caseMotionData2[_currentTableIndex][_currentRowIndex - START_ROW_INDEX] = item;
                    _caseTableData2[_currentTableIndex][_currentRowIndex - START_ROW_INDEX] = table_data;
                    _isModifiedData2[_currentTableIndex][_currentRowIndex - START_ROW_INDEX] = false;
                    _displayManager.UpdateRow(_currentTableIndex, _currentRowIndex, table_data, TEETableDisplay.ColorType.Auto);
                }
                else
                {
                    // Append puts the item at position Count, which only matches row_index minus
                    // START_ROW_INDEX when the current row directly follows the table's last row.
                    _caseMotionData2[_currentTableIndex].Add(item);
                    _indexDic[_currentTableIndex].Add(_currentRowIndex);
                    _indexDic[_currentTableIndex].Sort();
                    _caseTableData2[_currentTableIndex].Add(table_data);
                    _isModifiedData2[_currentTableIndex].Add(false);
                    _displayManager.AddRow(_currentTableIndex, _currentRowIndex, table_data, TEETableDisplay.ColorType.Auto);
                }
                Blueprint_TEE_Global.TABLE_INDEX = _currentTableIndex;
                Blueprint_TEE_Global.ROW_INDEX = _currentRowIndex;
            }
            else
            {
                // The first row of an unknown table creates all four dictionary entries together
                // with its name and title.
                _tableIndexList.Add(_currentTableIndex);
                _tableIndexList.Sort();
                string table_name = "Blue" + _currentTableIndex;
                // Avoids a duplicate file name: if "Blue3" is already taken, the table becomes
                // "Blue3_3".
                if (_tableNameList.Contains(table_name))
                {
                    table_name = table_name + "_" + _currentTableIndex;
                }
                _tableNameList.Add(table_name);
                _tableTitle.Add("步骤说明" + _currentTableIndex);
                _indexDic.Add(_currentTableIndex, new List<int>() { _currentRowIndex });
                _caseMotionData2.Add(_currentTableIndex, new List<IAutoPlay>() { item });
                _isModifiedData2.Add(_currentTableIndex, new List<bool>() { false });
                _caseTableData2.Add(_currentTableIndex, new List<BlueTableRow>() { table_data });
                _displayManager.AddRow(_currentTableIndex, _currentRowIndex, table_data, TEETableDisplay.ColorType.Auto);
                Blueprint_TEE_Global.TABLE_INDEX = _currentTableIndex;
                Blueprint_TEE_Global.ROW_INDEX = _currentRowIndex;
            }
            _args.TableIndex = _currentTableIndex;
            _args.RowIndex = _currentRowIndex;
            _callBack("记录状态", _args);
            // Advances through the property, so the next step goes into the following row.
            CurrentRowIndex++;
            // Looks ahead at the row just moved to; if it already holds data and overwriting is
            // off, the outside callback is asked to stop recording.
            if (HasData(_currentTableIndex, _currentRowIndex) && !Blueprint_TEE_Global.AllowOverwrite)
            {
                TEEDataCenterEventArgs msg_args = new TEEDataCenterEventArgs();
                msg_args.CaseName = _caseName;
                msg_args.StringPara = "案例名：" + _caseName + "，该案例当前行内容已生成，且不允许覆盖生成，若要继续生成新数据，请先勾选“是否覆盖数据”选项！";
                _callBack("触发覆盖停止", msg_args);
            }
        }

        /// <summary>
        /// 添加Sheet。
        /// </summary>
        public bool AddTableInfo(int table_index, string table_title)
        {
            // Only registers the table with the player display; the data lists for the table are
            // created by the first AddTableData call.
            _playerDisplayManager.AddTable(table_index, table_title);

            return true;
        }

        public bool AddTableData(int table_index, int row_index, BlueTableRow table_data, string table_name, string table_description)
        {
            bool right = true;
            // On a row that cannot be converted, the stored row is replaced by one that holds only
            // its row number, the motion slot stays null and the method returns false, while the
            // row still takes its place in the table.
            IAutoPlay motion_data = TableToMotion(table_data);
            if (motion_data == null)
            {
                TEEDebug.LogError("错误位置表格第" + row_index + "行，该行转化运动信息错误！", _caseName);
                table_data = new BlueTableRow(row_index.ToString());
                right = false;
            }

            // Same overwrite-or-append rule as AutoRecord, but the table name and title come from
            // the caller and rows are shown in the normal color.
            if (!_indexDic.ContainsKey(table_index))
            {
                _tableIndexList.Add(table_index);
                _tableIndexList.Sort();
                _tableNameList.Add(table_name);
                _tableTitle.Add(table_description);
                _indexDic.Add(table_index, new List<int>() { row_index });
                _caseMotionData2.Add(table_index, new List<IAutoPlay>() { motion_data });

                _isModifiedData2.Add(table_index, new List<bool>() { false });
                _caseTableData2.Add(table_index, new List<BlueTableRow>() { table_data });

                _displayManager.AddRow(table_index, row_index, table_data, TEETableDisplay.ColorType.Normal);
            }
            else
            {
                if (_caseTableData2[table_index].Count + START_ROW_INDEX - 1 >= row_index)
                {
                    _caseTableData2[table_index][row_index - START_ROW_INDEX] = table_data;
                    _caseMotionData2[table_index][row_index - START_ROW_INDEX] = motion_data;
                    _isModifiedData2[table_index][row_index-START_ROW_INDEX] = false;
                    _displayManager.UpdateRow(table_index, row_index, table_data, TEETableDisplay.ColorType.Normal);
                }
                else
                {
                    _indexDic[table_index].Add(row_index);
                    _indexDic[table_index].Sort();
                    _isModifiedData2[table_index].Add(false);
                    _caseTableData2[table_index].Add(table_data);
                    _caseMotionData2[table_index].Add(motion_data);
                    _displayManager.AddRow(table_index, row_index, table_data, TEETableDisplay.ColorType.Normal);
                }
            }
            return right;
        }
        

        public void InsertEmptyData()
        { 
        
        }

        public void UpdateTableRow(int table_index, int row_index, int content_index, string content)
        {            
            // Changes a cell only when the table exists, the row lies within the stored range and
            // the row has the column; the motion object and modified flag are left unchanged.
            if (_caseTableData2.ContainsKey(table_index) && _caseTableData2[table_index].Count + START_ROW_INDEX - 1 >= row_index && _caseTableData2[table_index][row_index - START_ROW_INDEX].Count > content_index)
            {
                _caseTableData2[table_index][row_index - START_ROW_INDEX][content_index] = content;
            }
        }

        /// <summary>
        /// 普通图谱为1
        /// </summary>
        private int _testTableIndex = 1;


        /// <summary>
        /// 行进度为2
        /// </summary>
        private int _testRowIndex = 2;

        /// <summary>
        /// Adds a fixed sample row to the display only, without touching the data lists, then moves
        /// the test row on by one.
        /// </summary>
        public void Test()
        {
            TEEDebug.Log("测试中");
            _displayManager.AddRow(_testTableIndex, _testRowIndex, 
                new BlueTableRow("描述项", _testRowIndex.ToString(), "时间", "AUTO", "258", "Move.D键按下(1,36)&Move.W键按下(9,37,79,120)&Move.A键按下(33,126)", "测试项1", "测试项2"),
                TEETableDisplay.ColorType.Auto);
            _testRowIndex++;
        }

        
        /// <summary>
        /// Counts the row numbers in _indexDic; 0 for an unknown table.
        /// </summary>
        public int RowCount(int table_index)
        {
            if (_indexDic.ContainsKey(table_index))
            {
                return _indexDic[table_index].Count;
            }
            return 0;
        }

        public int MaxRow(int table_index)
        {
            return -1;
        }

        public bool TableIndexValid(int table_index)
        {
            if (_indexDic.ContainsKey(table_index))
            {
                return true;
            }
            return false;
        }

        public bool RowIndexValid(int table_index, int row_index)
        {
            if (_indexDic.ContainsKey(table_index))
            {
                if (_indexDic[table_index].Contains(row_index))
                {
                    return true;
                }
                return false;
            }
            return false;
        }

        /// <summary>
        /// Maps a position in the sorted index list to its table index, or -1 when out of range.
        /// </summary>
        public int GetTableIndex(int list_index)
        {
            if (list_index >= 0 && list_index < _tableIndexList.Count)
            {
                return _tableIndexList[list_index];
            }
            return -1;
        }

        /// <summary>
        /// Returns the row number at a list position of the table, or -1 when the table or position
        /// is unknown.
        /// </summary>
        public int GetRowIndex(int table_index, int list_index)
        {
            if (_indexDic.ContainsKey(table_index))
            {
                if (list_index >= 0 && list_index < _indexDic[table_index].Count)
                {
                    return _indexDic[table_index][list_index];
                }
                return -1;
            }
            return -1;
        }

        /// <summary>
        /// Inserts a blank row at the given row's position and renumbers column 1 of every later
        /// row; with START_ROW_INDEX 2 and rows 2 to 4, inserting at row 3 gives the new row the
        /// label 3 and relabels the old rows 3 and 4 as 4 and 5.
        /// </summary>
        public bool Insert(int table_index, int row_index)
        {
            if (_caseTableData2.ContainsKey(table_index))
            {
                BlueTableRow table_data = new BlueTableRow("", row_index.ToString(), "" , "", "", "", "");
                _caseTableData2[table_index].Insert(row_index - START_ROW_INDEX, table_data);
                for (int i = (row_index - START_ROW_INDEX + 1); i < _caseTableData2[table_index].Count; i++)
                {
                    _caseTableData2[table_index][i][1] = (i + START_ROW_INDEX).ToString();
                }
            }

            if (_caseMotionData2.ContainsKey(table_index))
            {
                // The new slot has no motion and is flagged as modified.
                _caseMotionData2[table_index].Insert(row_index - START_ROW_INDEX, null);
            }

            if (_indexDic.ContainsKey(table_index))
            {
                // Appends the last row number + 1 rather than inserting, so the row-number list
                // stays a gap-free run one longer.
                _indexDic[table_index].Add(_indexDic[table_index][_indexDic[table_index].Count - 1] + 1);
            }

            if (_isModifiedData2.ContainsKey(table_index))
            {
                _isModifiedData2[table_index].Insert(row_index - START_ROW_INDEX, true);
            }
            return true;
        }
        
        /// <summary>
        /// Removes the slot at the row's position from each list; the row-number list loses its
        /// last entry, so the run shrinks from the end.
        /// </summary>
        public bool Remove(int table_index, int row_index)
        {
            if (_caseTableData2.ContainsKey(table_index) && _caseTableData2[table_index].Count + START_ROW_INDEX - 1 >= row_index)
            {
                _caseTableData2[table_index].RemoveAt(row_index - START_ROW_INDEX);
            }

            if (_caseMotionData2.ContainsKey(table_index) && _caseMotionData2[table_index].Count + START_ROW_INDEX - 1 >= row_index)
            {
                _caseMotionData2[table_index].RemoveAt(row_index - START_ROW_INDEX);
            }

            if (_indexDic.ContainsKey(table_index))
            {
                _indexDic[table_index].RemoveAt(_indexDic[table_index].Count - 1);
            }

            if (_isModifiedData2.ContainsKey(table_index) && _isModifiedData2[table_index].Count + START_ROW_INDEX - 1 >= row_index)
            {
                _isModifiedData2[table_index].RemoveAt(row_index - START_ROW_INDEX);            
            }
            return true;
        }

        public bool RemoveRange()
        {
            return true;        
        }

        public bool InsertAt(int table_index, int row_index, IAutoPlay item)
        {
            return true;
        }

        public bool TableSplit()
        {           
            return true;        
        }

        private int START_ROW_INDEX = 2;

        /// <summary>
        /// Builds a new motion from the stored row rather than returning the stored motion object,
        /// so cell edits made through UpdateTableRow are included.
        /// </summary>
        public IAutoPlay GetMotionData(int table_index, int row_index) 
        {
            if (_caseTableData2.ContainsKey(table_index) && _caseTableData2[table_index].Count + START_ROW_INDEX - 1 >= row_index)
            {
                BlueTableRow table_data = _caseTableData2[table_index][row_index - START_ROW_INDEX];
                return TableToMotion(table_data);
            }
            return null; 
        }

        public BlueTableRow GetTableData(int table_index, int row_index)
        {
            if (_caseTableData2.ContainsKey(table_index) && _caseTableData2[table_index].Count + START_ROW_INDEX - 1 >= row_index)
            {
                return _caseTableData2[table_index][row_index - START_ROW_INDEX];
            }
            return null;
        }

        /// <summary>
        /// Builds a row with an empty description in column 0, the current row number in column 1,
        /// an empty time in column 2 and the motion's ToRowString fields from column 3 on; three
        /// fields give a row of six cells.
        /// </summary>
        public BlueTableRow MotionToTable(IAutoPlay motion_data)
        {
            if (motion_data == null)
            {
                return null; 
            }

            string [] motion_string = motion_data.ToRowString();
            string [] result = new string[3 + motion_string.Length];

            result[0] = "";
            result[1] = _currentRowIndex.ToString();
            result[2] = "";
            for(int i = 3; i < result.Length; i++)
            {
                result[i] = motion_string[i - 3];
            }
            return new BlueTableRow(result);
        }

        /// <summary>
        /// Column 3 picks the motion type, ignoring case: "TIME" gives a time unit from column 4
        /// parsed by float.Parse, which throws on non-numeric text; "AUTO" gives a trigger parsed
        /// from columns 4 and 5; anything else returns null.
        /// </summary>
        public IAutoPlay TableToMotion(BlueTableRow table_data)
        {
            if (table_data[3].ToUpper() == "TIME")
            {
                return new TEETimeUnit(float.Parse(table_data[4]));
            }
            else if (table_data[3].ToUpper() == "AUTO")
            {
                TEETriggerUnit triggerUnit = new TEETriggerUnit();
                triggerUnit.TriggerParse(table_data[4], table_data[5]);
                return triggerUnit;
            }
            return null;      
        }

        /// <summary>
        /// Builds a "BLUE" sheet with a header row followed by the table's rows in row-number
        /// order; returns null for an unknown table.
        /// </summary>
        public BlueTable ConvertToBlueTable(int table_index)
        {
            if (_caseTableData2.ContainsKey(table_index))
            {
                BlueTable table = new BlueTable("BLUE");
                table.AddRow("A:本行描述", "B:行ID", "C:时间", "D:运动标识符", "E:总帧数或总时间", "F:运动帧信息", "G:参数");
                for (int i = 0; i < _indexDic[table_index].Count; i++)
                {
                    int row_index = _indexDic[table_index][i];
                    // Maps each row number back to its list position by subtracting
                    // START_ROW_INDEX.
                    table.AddRow(_caseTableData2[table_index][row_index - START_ROW_INDEX]);
                }
                return table;
            }
            return null;
        }

        public void ConvertToPlay()
        {
            
        }

        public void Save()
        {

        }
        
        /// <summary>
        /// table event
        /// </summary>
        public void TableEvent(string event_id, TEEDataCenterEventArgs e)
        {
            // Dispatches on the event id string; some branches return early, while the others fall
            // through to later checks, which do not match because the ids differ.
            TEEDebug.Log("DataCenter: " + event_id);
            if (event_id == "保存")
            {
                // Save writes one .xls per table, named from the parallel name list, into TEE_PATH
                // plus the case name folder.
                for (int i = 0; i < _tableIndexList.Count; i++)
                {
                    string path = Blueprint_TEE_Global.TEE_PATH + _caseName + "/" + _tableNameList[i] + ".xls";
                    Blueprint_TEE_Global.Writer.TableWriter(path, ConvertToBlueTable(_tableIndexList[i]), true);
                }
                // Also writes the current table and row position, so the state can be found again.
                Blueprint_TEE_Global.Manager.StateWrite(Blueprint_TEE_Global.TEE_PATH, _currentTableIndex, _currentRowIndex, _caseName, true);


                // After saving, every row goes back to the normal color and the save button is
                // turned off.
                for (int i = 0; i < _tableIndexList.Count; i++)
                {
                    int table_index = _tableIndexList[i];
                    for (int j = 0; j < _indexDic[table_index].Count; j++)
                    {
                        int row_index = _indexDic[table_index][j];
                        _displayManager.ChangeInputFieldColor(table_index, row_index, TEETableDisplay.ColorType.Normal);
                    }     
                }
                _displayManager.ChangeSaveButton(false);
                return;
            }
            if (event_id == "加载")
            {
                if (_changed) //已经修改未保存
                {
                    return;
                }
                
            }
            if (event_id == "跳转")
            {
                _callBack(event_id, e);
                return;
            }            
            if (event_id == "删除行")
            {
                // The display is changed first; because && stops early, the data is only changed
                // when the display succeeded, and the callback only runs when both did.
                if (_displayManager.RemoveRow(e.TableIndex, e.RowIndex) && Remove(e.TableIndex, e.RowIndex))
                {
                    _callBack("删除行", e);
                }
            }
            
            if (event_id == "添加行")
            {
                if (_displayManager.InsertRow(e.TableIndex, e.RowIndex) && Insert(e.TableIndex, e.RowIndex))
                {
                    _callBack("添加行", e);
                }
            }
            if (event_id == "分隔到新表")
            {
                if (_displayManager.DivideToNewTable(e.TableIndex, e.RowIndex))
                { 
                    //数据相关
                    for (int i = _tableIndexList.Count - 1; i >= 0; i--)
                    {
                        int target_index = _tableIndexList[i];
                        if (target_index > e.TableIndex)
                        {
                            _tableIndexList[i] = target_index + 1;
                            List<int> row = _indexDic[target_index];
                            _indexDic.Add(target_index + 1, row);
                            _indexDic.Remove(target_index);

                            List<IAutoPlay> motions = _caseMotionData2[target_index];
                            _caseMotionData2.Add(target_index + 1, motions);
                            _caseMotionData2.Remove(target_index);

                            List<bool> modifiedFlags = _isModifiedData2[target_index];
                            _isModifiedData2.Add(target_index + 1, modifiedFlags);
                            _isModifiedData2.Remove(target_index);

                            List<BlueTableRow> tableRows = _caseTableData2[target_index];
                            _caseTableData2.Add(target_index + 1, tableRows);
                            _caseTableData2.Remove(target_index);
                        }
                    }
                    _tableIndexList.Add(e.TableIndex + 1);
                    _tableIndexList.Sort();
                    _tableNameList.Add("Blue" + (e.TableIndex + 1));
                    // All names are rebuilt from their list position, so after the split they run
                    // without gaps; with START_ROW_INDEX 2 they become Blue2, Blue3 and so on.
                    for (int i = 0; i < _tableNameList.Count; i++)
                    {
                        _tableNameList[i] = "Blue" + (i + START_ROW_INDEX);
                    }
                    _tableTitle.Insert(e.TableIndex - START_ROW_INDEX + 2, "步骤" + e.TableIndex);
                    // The key one above the split table is free after the shift and gets four
                    // empty lists.
                    _indexDic.Add(e.TableIndex + 1, new List<int>());
                    _caseMotionData2.Add(e.TableIndex + 1, new List<IAutoPlay>());
                    _isModifiedData2.Add(e.TableIndex + 1, new List<bool>());
                    _caseTableData2.Add(e.TableIndex + 1, new List<BlueTableRow>());                    

                    // Starts at the position after the split row; i-- then i++ leaves i unchanged,
                    // so each RemoveAt pulls the next row into position i until the table shrinks
                    // to i rows. With START_ROW_INDEX 2 and rows 2 to 6, a split at row 3 moves
                    // rows 4, 5 and 6 and keeps rows 2 and 3; the moved rows are numbered again
                    // from START_ROW_INDEX, as the display numbers them.
                    for (int i = e.RowIndex - START_ROW_INDEX + 1; i < _indexDic[e.TableIndex].Count; i--, i++)
                    {
                        _indexDic[e.TableIndex + 1].Add(_indexDic[e.TableIndex + 1].Count + START_ROW_INDEX);
                        _caseMotionData2[e.TableIndex + 1].Add(_caseMotionData2[e.TableIndex][i]);
                        _isModifiedData2[e.TableIndex + 1].Add(_isModifiedData2[e.TableIndex][i]);
                        _caseTableData2[e.TableIndex + 1].Add(_caseTableData2[e.TableIndex][i]);

                        _indexDic[e.TableIndex].RemoveAt(i);
                        _caseMotionData2[e.TableIndex].RemoveAt(i);
                        _isModifiedData2[e.TableIndex].RemoveAt(i);
                        _caseTableData2[e.TableIndex].RemoveAt(i);
                    }
                }
                _playerDisplayManager.InsertTable(e.TableIndex, "步骤" + e.TableIndex);
                return;
            }
            if (event_id == "分隔到下表")
            {
            
            }
            if (event_id == "修改行内容")
            {
            
            }
            if (event_id == "重命名表格")
            {
                // The title position is the table index minus START_TABLE_INDEX; the new title
                // comes with the event.
                _tableTitle[e.TableIndex - Blueprint_TEE_Global.START_TABLE_INDEX] = e.StringPara;
                _callBack(event_id, e);
            }
            if (event_id == "删除表格")
            {
                // The same position is used in the name, title and index lists.
                int pos = e.TableIndex - Blueprint_TEE_Global.START_TABLE_INDEX;
                _tableNameList.RemoveAt(pos);
                _tableTitle.RemoveAt(pos);

                // Walks the sorted indices upward: the deleted table's key is removed before the
                // higher tables reach it, so each table k can take key k-1 without a duplicate.
                for (int i = 0; i < _tableIndexList.Count; i++)
                {
                    int table_index = _tableIndexList[i];
                    if (table_index > e.TableIndex)
                    {
                        List<IAutoPlay> motions = _caseMotionData2[table_index];

                        List<BlueTableRow> tableRows = _caseTableData2[table_index];                        
                        List<bool> modifiedFlags = _isModifiedData2[table_index];
                        List<int> rowIndices = _indexDic[table_index];

                        _caseMotionData2.Remove(table_index);
                        _caseTableData2.Remove(table_index);
                        _isModifiedData2.Remove(table_index);
                        _indexDic.Remove(table_index);

                        _caseMotionData2.Add(table_index - 1, motions);
                        _caseTableData2.Add(table_index - 1, tableRows);
                        _isModifiedData2.Add(table_index - 1, modifiedFlags);
                        _indexDic.Add(table_index - 1, rowIndices);
                        _tableIndexList[i] = table_index - 1;
                        continue;
                    }
                    else if (table_index == e.TableIndex)
                    {
                        _caseMotionData2.Remove(table_index);
                        _caseTableData2.Remove(table_index);
                        _isModifiedData2.Remove(table_index);
                        _indexDic.Remove(table_index);
                    }
                }
                // Removed only after the loop, because the loop reads this list.
                _tableIndexList.RemoveAt(pos);
                _playerDisplayManager.DeleteTable(e.TableIndex);
                _displayManager.DeleteTable(e.TableIndex);
                _callBack(event_id, e);
            }
        }

        /// <summary>
        /// Writes table 0 as a "BLUE" sheet to the given path.
        /// </summary>
        public void OutputActive(string path)
        {
            BlueTable table = ConvertToBlueTable(0);
            Blueprint_TEE_Global.Writer.TableWriter(path, table, true);
        }

        /// <summary>
        /// Reads the "BLUE" sheet at the path, gives it to the player and starts playback.
        /// </summary>
        public void ReadTableTest(string path)
        { 
            _caseListTable = Blueprint_TEE_Global.Reader.TableReader(path, "BLUE", true);

            Blueprint_TEE_EditorManager.Player.PlayTable = _caseListTable;
            Blueprint_TEE_Global.Manager.StartPlaying();
        }

        /// <summary>
        /// Empties the index, name and title lists and the four dictionaries, the case name and the
        /// display, and clears the global started-recording flag; the current table and row are left
        /// for Reset.
        /// </summary>
        public void Clear()
        {
            _tableIndexList.Clear();
            _tableNameList.Clear();
            _tableTitle.Clear();
            _indexDic.Clear();
            _caseMotionData2.Clear();
            _isModifiedData2.Clear();
            _caseTableData2.Clear();
            _caseName = "";
            _displayManager.Clear();
            Blueprint_TEE_Global.HasCaseStartRecord = false;
        }

        public void Reset()
        {
            CurrentTableIndex = Blueprint_TEE_Global.START_TABLE_INDEX;
            CurrentRowIndex = Blueprint_TEE_Global.START_ROW_INDEX;
        }
        
        /// <summary>
        /// True when the row lies within the stored range, using the same Count + START_ROW_INDEX -
        /// 1 test as the overwrite-or-append choice.
        /// </summary>
        public bool HasData(int table_index, int row_index)
        {
            if (_caseTableData2.ContainsKey(table_index) && _caseTableData2[table_index].Count + START_ROW_INDEX - 1 >= row_index)
            {
                return true;
            }
            return false;
        }
    }
}
