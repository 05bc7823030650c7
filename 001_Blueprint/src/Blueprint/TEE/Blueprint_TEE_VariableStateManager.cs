/*
 * Keeps four recorders, one per variable group (Variable, State, Action, BlueVar), and loads and
 * saves their values in one text file per case folder. VariableWrite and VariableSet compare their
 * folder against _formerDir. When it differs, they empty all four recorders and reload the file.
 * Then each recorder captures or applies values at one (table, row) pair. Load reads a file split
 * into sections: a section header line, then "__name:" lines, then "table,row:value" lines. Write
 * rebuilds the whole file from the four recorders in fixed group order. _hasStartRecord turns true
 * once the configured start indexes are seen, either while capturing or in a loaded file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;
using Blueprint.framework.impl;

namespace Blueprint.TEE
{
    public class Blueprint_TEE_VariableStateManager
    {
        #region 数据类型定义
        /// <summary>
        /// 记录变量类型，操作点及字段
        /// </summary>
        private enum VarType { Variable, State, Action, BlueVar, None }
        #endregion

        #region 成员变量
        /// <summary>
        /// Nothing in this class sets it back to false, and Clear leaves it as it is.
        /// </summary>
        private bool _hasStartRecord = false;           // 是否记录开始案例的状态信息
        /// <summary>
        /// Cache key for the file last loaded. VariableWrite and VariableSet both store the base
        /// folder plus the case name. So a change of folder or case empties the recorders and
        /// reloads the file.
        /// </summary>
        private string _formerDir = "";                 // 案例记录文件加目录名
        private string _variableFileName = "状态信息.txt";  // 类字段记录文件名
        /// <summary>
        /// Used only in log text. VariableSet updates it and VariableWrite does not.
        /// </summary>
        private string _caseName = "Unknown";           // 案例名称用于记录

        /// <summary>
        /// Filled with all four keys in the constructor. Clear never removes keys, so the indexer
        /// lookups below always find an entry.
        /// </summary>
        private Dictionary<VarType, Blueprint_TEE_VariableRecorder> _variableCenter =      // 类字段记录中心
            new Dictionary<VarType, Blueprint_TEE_VariableRecorder>();
        /// <summary>
        /// Reused by Write and emptied before each use.
        /// </summary>
        private StringBuilder _infoBuilder = new StringBuilder();           // 字符串构建器

        /// <summary>
        /// Defaults that the constructor always overwrites. A capture or load at exactly this
        /// (table, row) pair marks the start record.
        /// </summary>
        private int START_TABLE_INDEX = 1;              // 状态记录文件起始知识点索引
        private int START_ROW_INDEX = 2;                // 状态记录文件起始状态索引
        #endregion

        #region 构造函数
        public Blueprint_TEE_VariableStateManager(int start_table_index, int start_row_index)
        {
            START_TABLE_INDEX = start_table_index;
            START_ROW_INDEX = start_row_index;

            // 初始化记录中心
            _variableCenter.Add(VarType.Variable, new Blueprint_TEE_VariableRecorder(1, start_table_index, start_row_index));
            _variableCenter.Add(VarType.State, new Blueprint_TEE_VariableRecorder(2, start_table_index, start_row_index));
            _variableCenter.Add(VarType.Action, new Blueprint_TEE_VariableRecorder(3, start_table_index, start_row_index));
            _variableCenter.Add(VarType.BlueVar, new Blueprint_TEE_VariableRecorder(4, start_table_index, start_row_index));
        }
        #endregion

        #region 成员方法 
        /// <summary>
        /// 记录变量信息并写入记录文件
        /// </summary>
        /// <param name="file_dir">状态信息记录文件的文件夹目录</param>
        /// <param name="table_index">当前状态记录Excel表索引</param>
        /// <param name="row_index">当前状态记录Excel列索引</param>
        /// <param name="case_name">案例名</param>
        /// <param name="is_write">是否写 true：写入文件，false：不写入文件</param>
        public void VariableWrite(string file_dir, int table_index, int row_index, string case_name, bool is_write)
        {
            // file_dir is joined directly, so it must end with a separator. For example, "Data/"
            // and "Case1" give "Data/Case1/状态信息.txt".
            string file_path = file_dir + case_name + "/" + _variableFileName;                       // 获取完整文件路径

            // On a folder change, all four recorders are emptied before loading, so values from
            // another folder do not mix in.
            if (file_dir + case_name != _formerDir)
            {
                Blueprint_TEE_VariableRecorder varRecorder = _variableCenter[VarType.Variable];        // 获取变量记录器
                varRecorder.ClearData();    // 清空变量记录器记录的数据
                Blueprint_TEE_VariableRecorder stateRecorder = _variableCenter[VarType.State];         // 获取状态记录器
                stateRecorder.ClearData();  // 清空状态记录器记录的数据
                Blueprint_TEE_VariableRecorder actionRecorder = _variableCenter[VarType.Action];       // 获取操作记录器
                actionRecorder.ClearData();  // 清空操作记录器记录的数据
                Blueprint_TEE_VariableRecorder blueVarRecorder = _variableCenter[VarType.BlueVar];         // 获取蓝图脚本内部记录器
                blueVarRecorder.ClearData();  // 清空蓝图脚本内部记录器记录的数据

                // With no file yet, the recorders stay empty and the write below starts a new file
                // from current values only.
                if (File.Exists(file_path))     // 如果状态信息记录文件存在
                    Load(file_path);            // 加载状态信息记录文件
            }

            // Each group captures its registered variables' current values under (table, row).
            Blueprint_TEE_VariableRecorder varRecorderTemp = _variableCenter[VarType.Variable];        // 获取变量记录器
            varRecorderTemp.VariableWrite(table_index, row_index);                             // 更新动态信息
            Blueprint_TEE_VariableRecorder stateRecorderTemp = _variableCenter[VarType.State];         // 获取状态记录器
            stateRecorderTemp.VariableWrite(table_index, row_index);                             // 更新动态信息
            Blueprint_TEE_VariableRecorder actionRecorderTemp = _variableCenter[VarType.Action];         // 获取操作记录器
            actionRecorderTemp.VariableWrite(table_index, row_index);                             // 更新动态信息
            Blueprint_TEE_VariableRecorder blueVarRecorderTemp = _variableCenter[VarType.BlueVar];         // 获取蓝图脚本内部记录器
            blueVarRecorderTemp.VariableWrite(table_index, row_index);                             // 更新动态信息

            // Capturing the start pair marks the start record, even when nothing is written to
            // disk.
            if(table_index == START_TABLE_INDEX && row_index == START_ROW_INDEX)      // 记录者两个参数是否为开始案例信息
            {
                _hasStartRecord = true;
            }
            _formerDir = file_dir + case_name;
            
            // Overwrites the whole file. The case folder must already exist, because nothing here
            // creates it and File.WriteAllText does not.
            if (is_write)
                Write(file_path);                                       // 写入状态信息记录文件
        }

        /// <summary>
        /// 更新变量记录
        /// </summary>
        /// <param name="file_dir">案例记录文件加目录名</param>
        /// <param name="table_index">案例变量状态记录索引号</param>
        /// <param name="case_name">案例名</param>
        public void VariableSet(string file_dir, int table_index, int row_index, string case_name)
        {
            // No separator is added, so "Data/" and "Case1" become "Data/Case1", and the file path
            // below adds "/".
            file_dir = file_dir + case_name;    // 获取案例记录文件加路径
            _caseName = case_name;              // 更新案例名

            // After a reload the recorders hold only this case's file, so values for other cases
            // are not applied.
            if (file_dir != _formerDir)         // 如果发生案例修改
            {
                string file_path = file_dir + "/" + _variableFileName;                       // 获取完整文件路径
                Blueprint_TEE_VariableRecorder varRecorder = _variableCenter[VarType.Variable];        // 获取变量记录器
                varRecorder.ClearData();    // 清空变量记录器记录的数据
                Blueprint_TEE_VariableRecorder stateRecorder = _variableCenter[VarType.State];         // 获取状态记录器
                stateRecorder.ClearData();  // 清空状态记录器记录的数据
                Blueprint_TEE_VariableRecorder actionRecorder = _variableCenter[VarType.Action];       // 获取操作记录器
                actionRecorder.ClearData();  // 清空操作记录器记录的数据
                Blueprint_TEE_VariableRecorder blueVarRecorder = _variableCenter[VarType.BlueVar];         // 获取蓝图脚本内部记录器
                blueVarRecorder.ClearData();  // 清空蓝图脚本内部记录器记录的数据

                // When the file is missing, the method logs and returns before any value is
                // applied. The recorders are left empty and _formerDir is unchanged, so the next
                // call tries to load again.
                if (File.Exists(file_path))     // 如果状态信息记录文件存在
                    Load(file_path);            // 加载状态信息记录文件
                else                            // 否则（状态信息记录文件不存在）
                {
                    TEEDebug.LogError("教练考---案例名：" + case_name + "，该案例不存在状态信息记录文件，" + 
                        "请先生成状态信息，文件目录：" + file_dir);
                    return;
                }
            }

            // Each group pushes its stored values for (table, row) back into the variables.
            Blueprint_TEE_VariableRecorder varRecorderTemp = _variableCenter[VarType.Variable];       // 获取变量记录器
            varRecorderTemp.SetVariable(table_index, row_index, case_name);         // 更新变量值
            Blueprint_TEE_VariableRecorder stateRecorderTemp = _variableCenter[VarType.State];         // 获取状态记录器
            stateRecorderTemp.SetVariable(table_index, row_index, case_name);       // 更新变量值
            Blueprint_TEE_VariableRecorder actionRecorderTemp = _variableCenter[VarType.Action];       // 获取操作记录器
            actionRecorderTemp.SetVariable(table_index, row_index, case_name);         
            Blueprint_TEE_VariableRecorder blueVarRecorderTemp = _variableCenter[VarType.BlueVar];       // 获取蓝图脚本内部记录器
            blueVarRecorderTemp.SetVariable(table_index, row_index, case_name);         // 更新变量值

            _formerDir = file_dir;
        }

        /// <summary>
        /// 记录一个变量类型
        /// </summary>
        /// <param name="var_name">变量名称</param>
        /// <param name="t">变量类型</param>
        public void AddVariable(string var_name, Type t)
        {
            // Load keeps only values for names registered this way, so names must be added before
            // a case file is read.
            Blueprint_TEE_VariableRecorder varRecorder = _variableCenter[VarType.Variable];        // 获取变量记录器
            varRecorder.Add(var_name, t);                                       // 新增变量记录
        }

        /// <summary>
        /// 记录一个属于知识点的状态信息变量类型
        /// </summary>
        /// <param name="var_name">变量名称</param>
        /// <param name="t">变量类型</param>
        public void AddStateVar(string var_name, Type t)
        {
            Blueprint_TEE_VariableRecorder stateRecorder = _variableCenter[VarType.State];         // 获取状态记录器
            stateRecorder.Add(var_name, t);                                     // 新增状态记录
        }
        /// <summary>
        /// 记录一个属于操作点的状态信息变量类型
        /// </summary>
        /// <param name="var_name">变量名称</param>
        /// <param name="t">变量类型</param>
        public void AddActionVar(string var_name, Type t)
        {
            Blueprint_TEE_VariableRecorder actionRecorder = _variableCenter[VarType.Action];       // 获取操作记录器
            actionRecorder.Add(var_name, t);                                    // 新增状态记录
        }

        /// <summary>
        /// 记录一个蓝图脚本内部变量
        /// </summary>
        /// <param name="var_name">变量名称</param>
        /// <param name="t">变量类型</param>
        public void AddBlueVar(string var_name, Type t)
        {
            Blueprint_TEE_VariableRecorder blueVarRecorder = _variableCenter[VarType.BlueVar];         // 获取蓝图脚本内部记录器
            blueVarRecorder.Add(var_name, t);                                    // 新增状态记录
        }

        /// <summary>
        /// 加载文件
        /// </summary>
        /// <param name="file_path"></param>
        private void Load(string file_path)
        {
            // Blank lines and lines starting with "//" are skipped. A line that starts with a
            // group name (in any case) opens that group's section. "__name:" selects a variable.
            // Any other line is read as "table,row:value" for the selected variable.
            if (File.Exists(file_path))             // 判断该文件是否存在
            {
                using (FileStream fs = new FileStream(file_path, FileMode.Open, FileAccess.Read))
                using (StreamReader sr = new StreamReader(fs))
                {

                string line = sr.ReadLine();

                VarType vt = VarType.None;
                string var_name = "";

                while (line != null)
                {
                    line = line.Trim();
                    line = line.Trim('\n');
                    line = line.Trim('\r');

                    if (line != "" && !line.StartsWith("//"))
                    {
                        // Headers are matched by prefix, so a line such as "StateX" also opens the
                        // State section. Value lines start with digits, so they never match a
                        // header.
                        if (line.StartsWith("Variable", StringComparison.OrdinalIgnoreCase))
                        {
                            vt = VarType.Variable;
                        }
                        else if (line.StartsWith("State", StringComparison.OrdinalIgnoreCase))
                        {
                            vt = VarType.State;
                        }
                        else if (line.StartsWith("Action", StringComparison.OrdinalIgnoreCase))
                        {
                            vt = VarType.Action;
                        }
                        else if (line.StartsWith("BlueVar", StringComparison.OrdinalIgnoreCase))
                        {
                            vt = VarType.BlueVar;
                        }
                        else if (vt != VarType.None)
                        {
                            // The name selected here stays in effect for every value line that
                            // follows, until the next "__name:" line.
                            if (line.StartsWith("__name:", StringComparison.OrdinalIgnoreCase))
                            {
                                // Skips the 7 characters of "__name:". For example, "__name:speed"
                                // gives "speed", while "__name: speed" keeps the leading space and
                                // will not match a name registered as "speed".
                                var_name = line.Substring(7);
                            }
                            else if (var_name != "")
                            {
                                Blueprint_TEE_VariableRecorder tempRecorder = _variableCenter[vt];
                                // Values for unregistered names are dropped without a log message.
                                if (tempRecorder.HasVariable(var_name))
                                {
                                    // Splits on an ASCII or full-width colon. For example,
                                    // "1,2:3.5" gives ["1,2", "3.5"]. A value that itself contains
                                    // a colon produces more than two parts and is rejected.
                                    string[] linestr = line.Split(':', '：');
                                    if (linestr.Length != 2)
                                    {
                                        TEEDebug.LogError("教练考---案例名：" + _caseName + "，状态信息记录当前行格式错误：" + line 
                                            + "，文件路径：" + file_path);
                                        line = sr.ReadLine();
                                        continue;
                                    }

                                    // Splits on an ASCII or full-width comma, so "1,2" means table
                                    // 1, row 2.
                                    string[] indexstr = linestr[0].Split(',', '，');
                                    if (indexstr.Length != 2)
                                    {
                                        TEEDebug.LogError("教练考---案例名：" + _caseName + "，状态信息记录当前行格式错误，索引信息错误：" 
                                            + linestr[0] + "，文件路径：" + file_path);
                                        line = sr.ReadLine();
                                        continue;
                                    }

                                    // Indexes that are not numbers make int.Parse throw, which
                                    // ends the load.
                                    int table_index = int.Parse(indexstr[0]);
                                    int row_index = int.Parse(indexstr[1]);

                                    Blueprint_TEE_VariableRecorder varRecorder = _variableCenter[vt];
                                    Type t = varRecorder.GetVariableType(var_name);

                                    object obj = null;
                                    string errorMsg = "";
                                    // Converts the text to the type the variable was registered
                                    // with. Text that fails is logged and skipped.
                                    if (Blueprint.framework.impl.BlueDataConvert.ConvertValue(t, linestr[1], out obj, ref errorMsg))
                                    {
                                        _variableCenter[vt].AddVariable(var_name, table_index, row_index, obj);
                                        // Loading a value at the start pair also counts as having
                                        // a start record.
                                        if (!_hasStartRecord && table_index == START_TABLE_INDEX
                                            && row_index == START_ROW_INDEX)      // 记录者两个参数是否为开始案例信息
                                        {
                                            _hasStartRecord = true;
                                        }
                                    }
                                    else
                                    {
                                        TEEDebug.LogError("教练考---案例名：" + _caseName + "，变量值格式错误，当前行数据：" 
                                            + line + "，文件路径：" + file_path);
                                    }
                                }
                            }
                        }
                    }
                    line = sr.ReadLine();
                }
                sr.Close();
                fs.Close();
                }
            }
        }

        /// <summary>
        /// 将变量记录中心信息写入文件
        /// </summary>
        /// <param name="file_path"></param>
        private void Write(string file_path)
        {
            // Emptied first because the builder is shared between calls.
            _infoBuilder.Remove(0, _infoBuilder.Length);
            // The group order is fixed, and the file is replaced with only what the four recorders
            // hold.
            _infoBuilder.Append(_variableCenter[VarType.Variable].PosInfo());          // 加入普通变量的相关记录
            _infoBuilder.Append(_variableCenter[VarType.State].PosInfo());            // 加入状态变量的相关记录
            _infoBuilder.Append(_variableCenter[VarType.Action].PosInfo());            // 加入操作变量的相关记录
            _infoBuilder.Append(_variableCenter[VarType.BlueVar].PosInfo());            // 加入蓝图脚本内部变量相关记录
            File.WriteAllText(file_path, _infoBuilder.ToString(), Encoding.UTF8);         // 将字符串写入文件
        }

        /// <summary>
        /// 是否已经记录了开始场景案例的状态信息记录
        /// </summary>
        /// <returns>true：已记录；false：没有记录</returns>
        public bool HasStartRecord()
        {
            return _hasStartRecord;
        }

        /// <summary>
        /// 是否存在某案例记录状态集
        /// </summary>
        public bool HasTableData(int table_index)
        {
            // True only when all four groups have data for the table.
            if(_variableCenter[VarType.Variable].HasTableData(table_index)
                && _variableCenter[VarType.State].HasTableData(table_index)
                && _variableCenter[VarType.Action].HasTableData(table_index)
                && _variableCenter[VarType.BlueVar].HasTableData(table_index))
                return true;
            else
                return false;
        }

        /// <summary>
        /// 在案例编辑器设计界面各项状态添加记录时调用，新增索引值为 0 的记录同时调整各索引值
        /// </summary>
        public void DivideTable(int table_index, int row_index)
        {
            // The same arguments go to every group, so their indexes stay aligned with each other
            // and with the position manager.
            _variableCenter[VarType.Variable].DivideTable(table_index, row_index);  // 加入增加索引后的目标记录
            _variableCenter[VarType.State].DivideTable(table_index, row_index);     // 加入临时记录
            _variableCenter[VarType.Action].DivideTable(table_index, row_index);    // 加入增加索引后的目标记录
            _variableCenter[VarType.BlueVar].DivideTable(table_index, row_index);   // 加入增加索引后的目标记录  
        }

        /// <summary>
        /// 为保持各案例记录相关表格索引值的对应递增性，自动向指定案例添加记录状态
        /// </summary>
        public void InsertStateAt(int table_index, int row_index)
        {
            // Applied to all four groups in the same order as DivideTable.
            _variableCenter[VarType.Variable].InsertStateAt(table_index, row_index);
            _variableCenter[VarType.State].InsertStateAt(table_index, row_index);
            _variableCenter[VarType.Action].InsertStateAt(table_index, row_index);
            _variableCenter[VarType.BlueVar].InsertStateAt(table_index, row_index);
        }

        /// <summary>
        /// 为保持各案例记录相关表格索引值的对应递增性，自动删除向指定案例指定索引信息
        /// </summary>
        public void RemoveStateAt(int table_index, int row_index)
        {
            // Each group removes the same (table, row) pair.
            _variableCenter[VarType.Variable].RemoveStateAt(table_index, row_index);
            _variableCenter[VarType.State].RemoveStateAt(table_index, row_index);
            _variableCenter[VarType.Action].RemoveStateAt(table_index, row_index);
            _variableCenter[VarType.BlueVar].RemoveStateAt(table_index, row_index);
        }

        /// <summary>
        /// 为保持各案例记录相关表格索引值的对应递增性，自动向指定案例的同一知识点下的指定记录以下的记录状态全部删除
        /// </summary>
        public void RemoveStateBelow(int table_index, int row_index, bool include_current = false)
        {
            // include_current is passed through unchanged to every group.
            _variableCenter[VarType.Variable].RemoveStateBelow(table_index, row_index, include_current);
            _variableCenter[VarType.State].RemoveStateBelow(table_index, row_index, include_current);
            _variableCenter[VarType.Action].RemoveStateBelow(table_index, row_index, include_current);
            _variableCenter[VarType.BlueVar].RemoveStateBelow(table_index, row_index, include_current);
        }
        /// <summary>
        /// 清空记录器
        /// </summary>
        public void Clear()
        {
            // With _formerDir emptied, the next VariableWrite or VariableSet reloads from the
            // file.
            _formerDir = "";
            _caseName = "Unknown";
            _variableCenter[VarType.Variable].Clear();
            _variableCenter[VarType.State].Clear();
            _variableCenter[VarType.Action].Clear();
            _variableCenter[VarType.BlueVar].Clear();
            _infoBuilder.Remove(0, _infoBuilder.Length);
        }
        #endregion
    }
}
