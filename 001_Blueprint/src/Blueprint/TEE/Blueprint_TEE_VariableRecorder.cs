/*
 * Records, for each named value, the points in a case where that value changed, so the case can
 * later be rewound to any step. A position is a table index plus a row index. For each name the
 * recorder keeps sorted table indices, sorted row lists per table and the value at each row, and
 * these three maps must always change together. VariableWrite reads live values after a step and
 * stores only the changes, plus a full baseline at the start position. SetVariable writes those
 * values back for a chosen position, and the Insert, Remove and Divide methods renumber or drop
 * entries when the script's tables are edited. Because this is a struct whose collections are
 * reference types, copies share recorded data but not the start indices or the kind.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace Blueprint.TEE
{
    internal struct Blueprint_TEE_VariableRecorder
    {
        /// <summary>
        /// 开始插入的表序号
        /// </summary>
        private int START_TABLE_INDEX;
        /// <summary>
        /// 开始插入的行号
        /// </summary>
        private int START_ROW_INDEX; 
        /// <summary>
        /// 自定义状态变量名列表（自定义状态名，类型，插入状态表的表序号序列，所有表的插入状态信息） 
        /// </summary>
        private List<string> _varNameList;
        /// <summary>
        /// 指定变量名的变量类型
        /// </summary>
        private Dictionary<string, Type> _varType;
        /// <summary>
        /// 指定变量名的变量所插入状态表的表序号序列
        /// </summary>
        private Dictionary<string, List<int>> _varTableIndexList;
        /// <summary>
        /// 指定变量名的变量，在插入状态表中，所属行号序列
        /// </summary>
        private Dictionary<string, Dictionary<int, List<int>>> _varIndexDic;        
        /// <summary>
        /// 指定变量名的变量，在插入状态表中，所属行号的变量值
        /// </summary>
        private Dictionary<string, Dictionary<int, Dictionary<int, object>>> _varDic;

        /// <summary>
        /// Reused by PosInfo, which empties it at the start of each call instead of allocating a
        /// new one.
        /// </summary>
        private StringBuilder _infoBuilder;

        private Expression.impl.VariableToString _varToString;

        private int _type;///<<<< 变量类型：1-Variable，2-State，3-Action，4-BlueVar

        /// <summary>
        /// The start position given here is the one place where VariableWrite stores every value
        /// unconditionally and where SetVariable requires a recorded baseline.
        /// </summary>
        public Blueprint_TEE_VariableRecorder(int type, int start_table_index, int start_row_index)
        {
            START_TABLE_INDEX = start_table_index;
            START_ROW_INDEX = start_row_index;
            _varNameList = new List<string>();
            _varType = new Dictionary<string, Type>();
            _varTableIndexList = new Dictionary<string, List<int>>();
            _varIndexDic = new Dictionary<string, Dictionary<int, List<int>>>();
            _varDic = new Dictionary<string, Dictionary<int, Dictionary<int, object>>>();
            _infoBuilder = new StringBuilder();
            _type = type;
            _varToString = new Expression.impl.VariableToString();
        }

        /// <summary>
        /// 添加变量
        /// </summary>
        /// <param name="var_name"></param>
        /// <param name="t"></param> 
        public void Add(string var_name, Type t)
        {
            // Keyed on _varTableIndexList, so registering a name twice keeps the first type and
            // adds no second entry to _varNameList; AddVariable ignores names never registered
            // here.
            if (!_varTableIndexList.ContainsKey(var_name) )
            {                
                _varNameList.Add(var_name);
                _varType.Add(var_name, t);
                _varTableIndexList.Add(var_name, new List<int>());
                _varIndexDic.Add(var_name, new Dictionary<int, List<int>>());
                _varDic.Add(var_name, new Dictionary<int, Dictionary<int, object>>());
            }
        }
        /// <summary>
        /// 向现有案例中插入变量
        /// </summary>
        /// <param name="var_name"></param>
        /// <param name="table_index"></param>
        /// <param name="row_index"></param>
        /// <param name="value"></param>
        public void AddVariable(string var_name, int table_index, int row_index, object value)
        { 
            //变量无记录就不插入变量
            if (!_varTableIndexList.ContainsKey(var_name))
            {
                return ;
            }
            //存在变量，并且表序号不存在，先为当前表序号设置记录
            if (!_varIndexDic[var_name].ContainsKey(table_index))
            {
                // Sorting after each new table keeps the list ascending, which LastData relies on
                // when it walks backwards to the nearest earlier table.
                _varTableIndexList[var_name].Add(table_index);
                _varTableIndexList[var_name].Sort();
                _varIndexDic[var_name].Add(table_index, new List<int>());
                _varDic[var_name].Add(table_index, new Dictionary<int, object>());
            }

            // When a step is executed again, a row that is already recorded has its value
            // replaced, so the row list never holds a duplicate.
            if (_varIndexDic[var_name][table_index].Contains(row_index))//已经存在包含的情况，这种情况一般出现在重现执行下，直接覆盖值
            {
                 _varDic[var_name][table_index][row_index] = value;
                
            }
            else//不含有，进行值记录添加
            {
                _varIndexDic[var_name][table_index].Add(row_index);
                // Row lists stay ascending, which LastData's backward walk and the in-place
                // renumbering in InsertStateAt and RemoveStateAt depend on.
                _varIndexDic[var_name][table_index].Sort();
                _varDic[var_name][table_index].Add(row_index, value);
            }
        }

        /// <summary>
        /// 记录变量
        /// </summary>
        public void VariableWrite(int table_index, int row_index)
        {                      
            // At the start position every value is stored regardless of change, giving LastData a
            // baseline for all later lookups. Elsewhere a value is stored only when it differs
            // from the nearest earlier record.
            if (table_index == START_TABLE_INDEX && row_index == START_ROW_INDEX)
            {
                for (int i = 0; i < _varNameList.Count; i++)
                {
                    AddVariable(_varNameList[i], table_index, row_index, GetVarValue(_varNameList[i], _type));                      
                }
            }
            else
            {
                for (int i = 0; i < _varNameList.Count; i++)
                {
                    // Changed reads the live value again itself and may delete an entry already
                    // stored at this position, so the write below happens only for a real change.
                    object v = GetVarValue(_varNameList[i], _type);
                    if (Changed(_varNameList[i], table_index, row_index))
                    {
                        AddVariable(_varNameList[i], table_index, row_index, v);
                    }
                } 
            }
        }

        /// <summary>
        /// 设置变量值
        /// </summary>
        public void SetVariable(int table_index, int row_index, string case_name)
        {
            // Restores each registered value for one position in one of three ways. The start
            // position uses the baseline and logs an error if it is missing. An exact record is
            // used as is. Otherwise the nearest earlier record from LastData is written, which is
            // null when nothing earlier exists.
            for (int i = 0; i < _varNameList.Count; i++)
            {  
                if (HasVariable(_varNameList[i]))
                {
                    if (table_index == START_TABLE_INDEX && row_index == START_ROW_INDEX)//第一种特殊情况，表序号和行号等于初始记录起点
                    {
                        if (HasStartVariable(_varNameList[i]))
                        {
                            SetVarValue(_varNameList[i], _varDic[_varNameList[i]][START_TABLE_INDEX][START_ROW_INDEX], _type);
                        }
                        else
                        {
                            TEEDebug.LogError("教练考---案例名：" + case_name + "，变量名：" + _varNameList[i] + "，当前变量不存在初始状态信息记录，请重新生成状态信息！");
                        }
                    }
                    else if (_varDic[_varNameList[i]].ContainsKey(table_index) && _varDic[_varNameList[i]][table_index].ContainsKey(row_index))//第二种特殊情况，当前变量的值直接从当前位置保存的值获取
                    {
                        SetVarValue(_varNameList[i], _varDic[_varNameList[i]][table_index][row_index], _type);
                    }
                    else//第三种情况，向前回溯
                    {       
                        object result = LastData(_varNameList[i], table_index, row_index);                       
                        SetVarValue(_varNameList[i], result, _type);
                    }
                }
                else
                {
                    TEEDebug.LogError("教练考---案例名：" + case_name + "，变量名：" + _varNameList[i] + "，当前变量不存在状态信息记录，请重新生成状态信息！");
                }                   
            }            
        }
        
        /// <summary>
        /// Branches on the _type field; the type argument is not read. For states and actions the
        /// current value is compared before the write, and an action is fired through
        /// ActionTableManager only when the restored value differs, so rewinding onto an unchanged
        /// action does not fire it again.
        /// </summary>
        private void SetVarValue(string name, object value, int type)
        {
            string error = "";
            if (_type == 1)
            {
                Blueprint.framework.impl.FrameworkFormula.ChangeVariableValue(Blueprint_TEE_Global.PROJECT_NAME, name, value);
            }
            else if (_type == 2 || _type == 3)
            {
                bool same = object.Equals(value, Blueprint.framework.impl.FrameworkFormula.GetStateVariable(Blueprint_TEE_Global.PROJECT_NAME, name).GetValue());
                Blueprint.framework.impl.FrameworkFormula.ChangeStateVariableValue(Blueprint_TEE_Global.PROJECT_NAME, name, value);
                
                //触发动作响应
                if (_type == 3 && !same)
                {
                    TEEDebug.Log("改变的响应：" + name + "，当前值：" + value);
                    Blueprint.framework.impl.ActionTableManager.SetActionState(Blueprint_TEE_Global.PROJECT_NAME, name);
                }                
            }
            else if (_type == 4)
            {
                // BlueVarManager reports failure through the returned flag and the error text
                // filled in through ref.
                if (!Blueprint.framework.impl.BlueVarManager.SetValue(Blueprint_TEE_Global.PROJECT_NAME, name, value, ref error))
                {
                    TEEDebug.LogError("教练考---BlueVar变量设置错误：" + error);
                }
            }
        }

        /// <summary>
        /// 前面最后一个数据
        /// </summary>
        /// <param name="var_name"></param>
        /// <param name="table_index"></param>
        /// <param name="row_index"></param>
        /// <returns></returns>
        public object LastData(string var_name, int table_index, int row_index)
        {
            // Looks strictly before the given position: in the same table only rows below
            // row_index count, while an earlier table contributes its last row. Example: with
            // table 0 rows [0,4] and table 2 rows [1,3], position (2,3) returns the value at
            // (2,1), (2,1) falls back to (0,4), and (1,5) also returns (0,4). Logs an error and
            // returns null when no earlier record exists.
            object result = null;
            for (int i = _varTableIndexList[var_name].Count - 1; i >= 0; i--)
            {
                // The table list is ascending, so the first match found from the end is the
                // nearest table at or before table_index.
                if (_varTableIndexList[var_name][i] <= table_index)//找到比或等于当前表序号的最后一个表序号
                {
                    int tid = _varTableIndexList[var_name][i];
                    for (int j = _varIndexDic[var_name][tid].Count - 1; j >= 0; j--)
                    {
                        int rid = _varIndexDic[var_name][tid][j];
                        if (table_index == tid)//如果序号相同，只取当前最后一次值，对于之前的值，即使不存在，也不取，直接进入下一层查询，否则之前可能会查到下一个状态的值
                        {
                            if (rid < row_index)
                            {
                                result = _varDic[var_name][tid][rid];
                                return result;
                            }
                        }
                        else
                        {//如果序号不同，可以直接查找最后一个行序号，取到后，返回
                            result = _varDic[var_name][tid][rid];
                            return result;
                        } 
                    }   
                }
            }
            TEEDebug.LogError("教练考---变量名：" + var_name + "，表序号：" + table_index + "，行号：" + row_index + "，获取变量为空，初始变量信息可能未记录，请检查！");
            return null;
        }

        /// <summary>
        /// 获取当前属性的上一个变量值，并比较要插入的变量值，如果相等，则以上一个变量值为准，清除当前要插入的值，否则，插入当前变量值
        /// </summary>
        /// <returns></returns>
        public bool Changed(string var_name, int table_index, int row_index)
        {            
            // Compares the nearest earlier record with the live value. When both are null, or when
            // they are equal, any entry already stored at this exact position is deleted and false
            // is returned; LastData never reads that entry. A null on only one side counts as a
            // change.
            object last_v = LastData(var_name, table_index, row_index);
            object this_v = GetVarValue(var_name, _type);
            if (last_v == null || this_v == null)
            {
                if (last_v == null && this_v == null)
                {
                    //变量的上一个变量值和现有变量值都为空的情况，一般出现在变量值的创建和复制的情况下，只是变量赋值的情况，不是变量状态变化的情况，所以，清除当前插入变量值操作，返回没有变化
                    Remove(var_name, table_index, row_index);
                    return false;
                }
                return true;
            }
            else
            {
                if (last_v.Equals(this_v))
                {
                    //存在上一个值，并且上一个值与现有变量相等的情况，则持续上一个值的变化趋势，开始新插入值被删除，返回false
                    Remove(var_name, table_index, row_index);
                    return false;
                }
            }
            return true;
        }

        private object GetVarValue(string var_name, int type)
        {
            // Variables, states and actions are all read with FrameworkFormula.GetValue and
            // BlueVar values with BlueVarManager; any other kind, including 0 after Clear, reads
            // as null.
            if (_type == 1)
            {
                return Blueprint.framework.impl.FrameworkFormula.GetValue(Blueprint_TEE_Global.PROJECT_NAME, var_name);
            }
            else if (_type == 2 || _type == 3)
            {
                return Blueprint.framework.impl.FrameworkFormula.GetValue(Blueprint_TEE_Global.PROJECT_NAME, var_name);
            }
            else if (_type == 4)
            {
                return Blueprint.framework.impl.BlueVarManager.GetValue(Blueprint_TEE_Global.PROJECT_NAME, var_name);
            }
            return null;
        }

        /// <summary>
        /// 删除指定变量的记录
        /// </summary>
        /// <param name="var_name"></param>
        /// <param name="table_index"></param>
        /// <param name="row_index"></param>
        public void Remove(string var_name, int table_index, int row_index)
        {
            //如果存在要插入的记录，就删除
            if (_varDic.ContainsKey(var_name) && _varDic[var_name].ContainsKey(table_index))
            {
                // Removes one record from both maps; List.Remove drops the row by its value, not
                // by its position.
                if (_varDic[var_name][table_index].ContainsKey(row_index))
                {
                    _varDic[var_name][table_index].Remove(row_index);
                    _varIndexDic[var_name][table_index].Remove(row_index);

                    // A table left without rows is removed from all three maps, so LastData and
                    // PosInfo never visit an empty table.
                    if (_varIndexDic[var_name][table_index].Count == 0)
                    {
                        _varDic[var_name].Remove(table_index);
                        _varIndexDic[var_name].Remove(table_index);
                        _varTableIndexList[var_name].Remove(table_index);
                    }
                }
            }
        }

        /// <summary>
        /// 是否有指定表中的变量记录
        /// </summary>
        /// <param name="table_index"></param>
        /// <returns></returns>
        public bool HasTableData(int table_index)
        {
            // True only when every registered name has at least one record in this table, and also
            // true when no names are registered.
            List<string> key = new List<string>(_varIndexDic.Keys);
            for (int i = 0; i < key.Count; i++)
            {
                if (!_varIndexDic[key[i]].ContainsKey(table_index))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 表分离，因把指定表序号之前的所有表分出去，指定位置之后的状态从新开始记录，所以，之前的表除去和现在的表序号相同的情况外，之前的所有表需要从插入记录中移除
        /// </summary>
        /// <param name="table_index"></param>
        /// <param name="row_index"></param>
        /// <returns></returns>
        public void DivideTable(int table_index, int row_index)
        {
            // First drops the records at and after row_index in the dividing table, then clears
            // every later table from START_ROW_INDEX onwards, so recording can resume from this
            // point.
            RemoveStateBelow(table_index, row_index, true);
            List<string> key = new List<string>(_varIndexDic.Keys);
            for (int i = 0; i < key.Count; i++)
            {
                //如果将变量表分离后，当前变量的表序号还有大于分离点的表序号，则需要移除状态                
                for (int j = _varTableIndexList[key[i]].Count - 1; j >= 0; j--)
                {
                    // The loop runs backwards because RemoveStateBelow can delete this table from
                    // the same list, which would shift entries not yet visited.
                    if (_varTableIndexList[key[i]][j] > table_index)
                    {
                        RemoveStateBelow(_varTableIndexList[key[i]][j], START_ROW_INDEX, true);
                    }
                  }
            }
        }

        /// <summary>
        /// 处理插入记录中的行序号关系：大于或等于插入行的行序号向后顺延一行
        /// </summary>
        /// <param name="row_index"></param>
        public void InsertStateAt(int table_index, int row_index)
        {
            // Moves every record at or after row_index in the given table one row down, making
            // room for an inserted row.
            List<string> key = new List<string>(_varIndexDic.Keys);
            for (int i = 0; i < key.Count; i++)
            {
                if (_varIndexDic.ContainsKey(key[i]))
                {
                    if (_varIndexDic[key[i]].ContainsKey(table_index))
                    {
                        // Walking from the last row means slot index+1 has already been vacated
                        // before a row moves into it, so the order holds. Example: rows [2,5,6]
                        // with an insert at 5 become [2,6,7].
                        for (int j = _varIndexDic[key[i]][table_index].Count - 1; j >= 0; j--)
                        {
                            int index = _varIndexDic[key[i]][table_index][j];
                            if (index >= row_index)
                            {
                                object v = _varDic[key[i]][table_index][index];
                                _varDic[key[i]][table_index].Remove(index);
                                if (!_varDic[key[i]][table_index].ContainsKey(index + 1))
                                {
                                    _varDic[key[i]][table_index].Add(index + 1, v);
                                }
                                _varIndexDic[key[i]][table_index][j] = index + 1;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 处理删除记录中的行序号关系，分两类情况：1-等于删除行，移除记录。2-大于删除行，行序号前移一行
        /// </summary>
        /// <param name="row_index"></param>
        public void RemoveStateAt(int table_index,int row_index)
        {
            // Deletes the record at row_index in the given table and moves later ones up by one.
            // Example: rows [2,5,6] with row 5 removed become [2,5], where the old row 6 now holds
            // its value at 5.
            List<string> key = new List<string>(_varIndexDic.Keys);
            for (int i = 0; i < key.Count; i++)
            {
                if (_varIndexDic.ContainsKey(key[i]))
                {
                    if (_varIndexDic[key[i]].ContainsKey(table_index))
                    {
                        // Walks forward so the lower slot is already free before a later row moves
                        // into it.
                        for (int j = 0; j < _varIndexDic[key[i]][table_index].Count; j++)
                        {
                            int index = _varIndexDic[key[i]][table_index][j];
                            if (index == row_index)
                            {
                                Remove(key[i], table_index, index);
                                if (!_varIndexDic[key[i]].ContainsKey(table_index))
                                {
                                    break;
                                }
                                // Remove shortened the list, so the same position is visited
                                // again; the break above covers the case where the whole table was
                                // dropped.
                                j--;
                            }
                            else if (index > row_index)
                            {
                                object v = _varDic[key[i]][table_index][index];
                                _varDic[key[i]][table_index].Remove(index);
                                if (!_varDic[key[i]][table_index].ContainsKey(index - 1))
                                {
                                    _varDic[key[i]][table_index].Add(index - 1, v);
                                }
                                _varIndexDic[key[i]][table_index][j] = index - 1;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 说明，如果在状态表中插入第n行，现存储的行序号值都大于n时，移除全部变量表中的储行序号插入记录，使记录停止插入值
        /// </summary>
        /// <param name="row_index"></param>
        public void RemoveStateBelow(int table_index, int row_index,bool inclue_current = false)
        {
            // Drops every record after row_index in the given table, and also the one at row_index
            // when inclue_current is true. Example: rows [1,3,4] with row 3 and inclue_current
            // true leave [1].
            List<string> key = new List<string>(_varIndexDic.Keys);
            for (int i = 0; i < key.Count; i++)
            {
                if (_varIndexDic.ContainsKey(key[i]))
                {
                    if (_varIndexDic[key[i]].ContainsKey(table_index))
                    {
                        for (int j = _varIndexDic[key[i]][table_index].Count - 1; j >= 0; j--)
                        {
                            if (_varIndexDic[key[i]][table_index][j] == row_index && inclue_current != false)
                            {
                                Remove(key[i], table_index, _varIndexDic[key[i]][table_index][j]);
                            }
                            else if (_varIndexDic[key[i]][table_index][j] > row_index)
                            {
                                Remove(key[i], table_index, _varIndexDic[key[i]][table_index][j]);
                            }
                            // Removing the last row deletes the table entry, so the loop must stop
                            // before indexing it again.
                            if (!_varIndexDic[key[i]].ContainsKey(table_index))
                            {
                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 是否包含变量
        /// </summary>
        /// <param name="var_name"></param>
        /// <returns></returns>
        public bool HasVariable(string var_name)
        {
            return _varTableIndexList.ContainsKey(var_name);
        }

        /// <summary>
        /// 是否包含初始变量
        /// </summary>
        /// <param name="var_name"></param>
        /// <returns></returns>
        public bool HasStartVariable(string var_name)
        {
            // SetVariable uses this check to decide whether the start position can be restored or
            // only logged.
            if (_varDic.ContainsKey(var_name))
            {
                if (_varDic[var_name].ContainsKey(START_TABLE_INDEX))
                {
                    if (_varDic[var_name][START_TABLE_INDEX].ContainsKey(START_ROW_INDEX))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        public Type GetVariableType(string var_name)
        {
            if (_varType.ContainsKey(var_name))
            {
                return _varType[var_name];
            }
            return null;
        }

        public string PosInfo()
        {
            // Builds a text dump: a header naming the kind, then for each registered name a
            // "__name:" line and one "table,row:value" line per record in ascending order, with
            // each value formatted by VariableToString for its registered type.
            _infoBuilder.Remove(0, _infoBuilder.Length);
            //记录类型
            string head = "";
            if (_type == 1)
            {
                head = "Variable *********************************\r\n";
            }
            else if (_type == 2)
            {
                head = "State ************************************\r\n";
            }
            else if (_type == 3)
            {
                head = "Action ***********************************\r\n";
            }
            else if (_type == 4)
            {
                head = "BlueVar **********************************\r\n";
            }
            else
            {
                head = "Unknown **********************************\r\n";
            }
            _infoBuilder.Append(head);
            for (int i = 0; i < _varNameList.Count; i++)
            {
                _infoBuilder.Append("__name:");
                _infoBuilder.Append(_varNameList[i]);
                _infoBuilder.Append("\r\n");
                for (int j = 0; j < _varTableIndexList[_varNameList[i]].Count; j++)
                {
                    int tab_index = _varTableIndexList[_varNameList[i]][j];
                    for (int k = 0; k < _varIndexDic[_varNameList[i]][tab_index].Count; k++)
                    {
                        int row_index = _varIndexDic[_varNameList[i]][tab_index][k];
                        _infoBuilder.Append(tab_index);
                        _infoBuilder.Append(",");
                        _infoBuilder.Append(row_index);
                        _infoBuilder.Append(":");
                        _infoBuilder.Append(_varToString.GetString(_varType[_varNameList[i]], _varDic[_varNameList[i]][tab_index][row_index]));
                        _infoBuilder.Append("\r\n");

                    }
                }
                _infoBuilder.Append("\r\n");
            }
            _infoBuilder.Append("\r\n");
            return _infoBuilder.ToString();
        }
        
        /// <summary>
        /// 清空
        /// </summary>
        public void Clear()
        {
            // Forgets all registrations and records and sets _type to 0, a kind that GetVarValue
            // reads as null and SetVarValue ignores; the start indices are kept.
            _varNameList.Clear();
            _varType.Clear();
            _varTableIndexList.Clear();
            _varIndexDic.Clear();
            _varDic.Clear();
            _infoBuilder.Remove(0, _infoBuilder.Length);
            _type = 0;
        }

        /// <summary>
        /// 清空数据
        /// </summary>
        public void ClearData()
        {
            // Keeps registered names and types but drops every record, so HasStartVariable is
            // false until the next VariableWrite at the start position.
            for (int i = 0; i < _varNameList.Count; i++)
            {
                _varTableIndexList[_varNameList[i]].Clear();
                _varIndexDic[_varNameList[i]].Clear();
                _varDic[_varNameList[i]].Clear();                
            }            
        }
    }
}
