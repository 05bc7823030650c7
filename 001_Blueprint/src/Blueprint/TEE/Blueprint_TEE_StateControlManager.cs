/*
 * Ties two state managers together for one training task: one for the four groups of named
 * variables and one for object positions. Both are built with the same start indexes. InitTask
 * must run first. It reads the tracked object names from ObjectName.xls, finds each object in the
 * scene and orders the list so that a listed parent comes before its child. StateSet and
 * StateWrite pass that same name list and transform map to the position manager. After either
 * call, the global HasCaseStartRecord flag is refreshed from both managers. The step edits
 * (divide, insert, remove) go to both managers in the same order, so their table and row indexes
 * stay aligned.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Blueprint.framework.impl;
using Blueprint.Data;

namespace Blueprint.TEE
{
    public class Blueprint_TEE_StateControlManager
    {
        #region 成员变量
        /// <summary>
        /// Owns the four variable groups and their per-case text file.
        /// </summary>
        private Blueprint_TEE_VariableStateManager _variableState;
        /// <summary>
        /// Receives _nameList and _transDic on every set or write, because it does not hold its own
        /// copy of the tracked objects.
        /// </summary>
        private Blueprint_TEE_PositionStateManager _posState;

        /// <summary>
        /// Compared in InitTask, so calling it again with the same task name keeps the current
        /// lists and does not read the table again.
        /// </summary>
        private string _taskName = "";
        /// <summary>
        /// Set by StateSet and StateWrite. The test methods reuse the last value.
        /// </summary>
        private string _caseName = "Case1";

        /// <summary>
        /// Names of the tracked objects in restore order. Every entry is also a key in _transDic,
        /// because InitTask only adds both together.
        /// </summary>
        private List<string> _nameList = new List<string>();
        private Dictionary<string, Transform> _transDic = new Dictionary<string, Transform>();

        #endregion

        #region 构造函数
        /// <summary>
        /// Both managers get the same start indexes, so they agree on which (table, row) pair
        /// counts as the start record that HasStartRecord reports.
        /// </summary>
        public Blueprint_TEE_StateControlManager(int start_table_index, int start_row_index)
        {
            _variableState = new Blueprint_TEE_VariableStateManager(start_table_index, start_row_index);
            _posState = new Blueprint_TEE_PositionStateManager(start_table_index, start_row_index);
        }
        #endregion

        #region 成员方法
        /// <summary>
        /// 根据项目名初始化物体位置状态记录名
        /// </summary>
        /// <param name="task_name">项目名</param>
        public void InitTask(string task_name)
        {
            // A changed name clears the lists and reloads them. The name is stored before the
            // table check, so if the table is missing, a later call with the same name does not
            // try again.
            if (task_name != _taskName)
            {
                _taskName = task_name;

                // The lists are emptied first, so an early return below leaves no objects from the
                // previous task.
                _nameList.Clear();
                _transDic.Clear();

                if (!Directory.Exists(Blueprint_TEE_Global.TEE_PATH))
                {
                    Directory.CreateDirectory(Blueprint_TEE_Global.TEE_PATH);
                }

                // Without the table, both lists stay empty, and position set and write then have
                // no objects to handle.
                if (!File.Exists(Blueprint_TEE_Global.TEE_PATH + "ObjectName.xls"))
                {
                    TEEDebug.LogError("教练考---项目：" + task_name 
                        + "，该项目下ObjectName.xls表不存在，请先创建ObjectName.xls表格，否则无法启动自动教练考记录！");
                    return;
                }

                // Only the first column of each row is read below.
                BlueTable ObjectNameTable = Blueprint_TEE_Global.Reader.TableReader(
                    Blueprint_TEE_Global.TEE_PATH + "ObjectName.xls", "NAME", "A", "B", true);

                for (int i = 0; i < ObjectNameTable.RowCount; i++)
                {
                    // Blank name cells are skipped.
                    if (ObjectNameTable[i][0] != "")
                    {
                        // When a name appears twice, the first row wins and each later row is only
                        // logged with its cell position.
                        if (_transDic.ContainsKey(ObjectNameTable[i][0]))
                        {
                            TEEDebug.LogWarning("教练考---项目：" + task_name + "，教练考ObjectName表，位置："
                                + ObjectNameTable.Pos(i, 0) + "，物体名：" + ObjectNameTable[i][0] 
                                + "，该物体在表格中重复出现（当前只记录最先出现的物体，其余忽略）！");
                        }
                        else
                        {
                            // A name that cannot be found in the scene is logged and left out of
                            // both collections, which keeps them in step.
                            GameObject go = GameObjectTools.FindGameObject(ObjectNameTable[i][0]);
                            if (go == null)
                            {
                                TEEDebug.LogError("教练考---项目：" + task_name + "，教练考ObjectName表，位置：" 
                                    + ObjectNameTable.Pos(i, 0) + "，物体名：" + ObjectNameTable[i][0] + "，该物体无法在场景中找到！");
                            }
                            else
                            {
                                _nameList.Add(ObjectNameTable[i][0]);
                                _transDic.Add(ObjectNameTable[i][0], go.transform);
                            }
                        }
                    }
                }

                // Moves each listed parent in front of its child. Example: [Child, Other, Parent],
                // where Child's parent is Parent at index 2. Parent is inserted at 0, which gives
                // [Parent, Child, Other, Parent]. The old copy, now at index 3, is removed, which
                // gives [Parent, Child, Other]. Then i is reset so that index 0, now Parent, is
                // checked against its own parent.
                for (int i = 0; i < _nameList.Count; ++i)
                {
                    // Only the direct parent is looked at. Grandparents are handled when the moved
                    // parent is examined in turn.
                    Transform transform = _transDic[_nameList[i]].parent;
                    if (transform != null)
                    {
                        // 记录其父物体在该物体之前的情况
                        int parentIndex = _nameList.IndexOf(transform.name);
                        // Parents that are not listed, or already come earlier, leave the order
                        // unchanged.
                        if (parentIndex != -1 && parentIndex > i)    // 存在该父物体且位置在该物体之后
                        {
                            _nameList.Insert(i,transform.name);
                            _nameList.RemoveAt(parentIndex + 1);
                            // Undoes the loop increment, so the element now at i (the moved
                            // parent) is checked next.
                            i--;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 状态信息文件设置方法（先根据参数定位到指定案例，再设置指定状态信息）
        /// </summary>
        /// <param name="file_dir">目标案例状态记录文件所在文件夹（判析用）</param>
        /// <param name="table_index">目标案例的状态记录Excel Sheet索引</param>
        /// <param name="row_index">目标案例的状态记录Excel 行索引</param>
        /// <param name="case_name">目标案例的案例名</param>
        public void StateSet(string file_dir, int table_index, int row_index, string case_name)
        {
            // Applies stored variable values and then positions for (table, row) in the given
            // case.
            _caseName = case_name;

            _variableState.VariableSet(file_dir, table_index, row_index, _caseName);    // 设置变量状态信息
            _posState.PositionSet(_nameList, _transDic, file_dir, table_index, row_index, _caseName);      // 设置位置信息

            // True only when both managers hold a start record.
            Blueprint_TEE_Global.HasCaseStartRecord = HasStartRecord();		// 记录当前案例是否记录开始案例时刻的状态信息
        }

        /// <summary>
        /// 状态信息文件写入方法（先根据参数定位到指定案例，再将记录到的状态信息写入指定提文件）
        /// </summary>
        /// <param name="file_dir">目标案例状态记录文件所在文件夹（判析用）</param>
        /// <param name="table_index">目标案例的状态记录Excel Sheet索引</param>
        /// <param name="row_index">目标案例的状态记录Excel 行索引</param>
        /// <param name="case_name">目标案例的案例名</param>
        /// <param name="is_write">是否写 true：写入文件，false：不写入文件</param>
        public void StateWrite(string file_dir, int table_index, int row_index, string case_name, bool is_write)
        {
            // With is_write false, the values are captured in memory only and nothing is written
            // to the file.
            _caseName = case_name;

            _variableState.VariableWrite(file_dir, table_index, row_index, _caseName, is_write);    // 写入变量信息
            _posState.PositionWrite(_nameList, _transDic, file_dir, table_index, row_index, _caseName, is_write);      // 写入位置信息
            
            Blueprint_TEE_Global.HasCaseStartRecord = HasStartRecord();		// 记录当前案例是否记录开始案例时刻的状态信息
        }

        /// <summary>
        /// 是否存在某Range记录
        /// </summary>
        /// <param name="table_index">记录表索引</param>
        /// <returns>true：存在其记录，false：不存在其记录</returns>
        public bool HasTableData(int table_index)
        {
            // Needs both managers to hold data for the table.
            if (_variableState.HasTableData(table_index) && _posState.HasTableData(table_index))
                return true;
            else
                return false;
        }

        /// <summary>
        /// 在案例编辑器设计界面各项状态添加记录时调用，新增索引值为 0 的记录同时调整各索引值
        /// </summary>
        public void DivideTable(int table_index, int row_index)
        {
            // Both managers get the same arguments, so their step numbering stays in step.
            _variableState.DivideTable(table_index, row_index);   // 加入增加索引后的目标记录
            _posState.DivideTable(table_index, row_index);        // 加入临时记录
        }

        /// <summary>
        /// 为保持各案例记录相关表格索引值的对应递增性，自动向指定案例添加记录状态
        /// </summary>
        public void InsertStateAt(int table_index, int row_index)
        {
            // Same order and arguments for both managers, for the same reason as DivideTable.
            _variableState.InsertStateAt(table_index, row_index);

            _posState.InsertStateAt(table_index, row_index);
        }

        /// <summary>
        /// 为保持各案例记录相关表格索引值的对应递增性，自动向指定案例删除记录状态
        /// </summary>
        public void RemoveStateAt(int table_index, int row_index)
        {
            _variableState.RemoveStateAt(table_index, row_index);

            _posState.RemoveStateAt(table_index, row_index);
        }

        /// <summary>
        /// 为保持各案例记录相关表格索引值的对应递增性，自动向指定案例的同一知识点下的指定记录以下的记录状态全部删除
        /// </summary>
        public void RemoveStateBelow(int table_index, int row_index, bool include_current = false)
        {
            _variableState.RemoveStateBelow(table_index, row_index, include_current);

            _posState.RemoveStateBelow(table_index, row_index, include_current);
        }

        /// <summary>
        /// 位置记录测试用函数
        /// </summary>
        public void PosStateTest(int key)
        {
            // Writes positions for fixed (table, row) pairs with keys 1 to 3, and restores them
            // with keys 4 to 7, under TEE_PATH and the current case. Other keys do nothing.
            if (key == 1)
            {
                _posState.PositionWrite(_nameList, _transDic, Blueprint_TEE_Global.TEE_PATH, 1, 2, _caseName, true);
            }
            else if (key == 2)
            {
                _posState.PositionWrite(_nameList, _transDic, Blueprint_TEE_Global.TEE_PATH, 1, 5, _caseName, true);
            }
            else if (key == 3)
            {
                _posState.PositionWrite(_nameList, _transDic, Blueprint_TEE_Global.TEE_PATH, 2, 2, _caseName, true);
            }
            else if (key == 4)
            {
                _posState.PositionSet(_nameList, _transDic, Blueprint_TEE_Global.TEE_PATH, 1, 2, _caseName);
            }
            else if (key == 5)
            {
                _posState.PositionSet(_nameList, _transDic, Blueprint_TEE_Global.TEE_PATH, 1, 5, _caseName);
            }
            else if (key == 6)
            {
                _posState.PositionSet(_nameList, _transDic, Blueprint_TEE_Global.TEE_PATH, 2, 2, _caseName);
            }
            else if (key == 7)
            {
                _posState.PositionSet(_nameList, _transDic, Blueprint_TEE_Global.TEE_PATH, 2, 5, _caseName);
            }
        }
        /// <summary>
        /// 变量记录测试用函数
        /// </summary>
        public void VariableTest(int key)
        {
            // Same key scheme as PosStateTest, applied to the variable groups only.
            if (key == 1)
            {
                _variableState.VariableWrite(Blueprint_TEE_Global.TEE_PATH, 1, 2, _caseName, true);
            }
            else if (key == 2)
            {
                _variableState.VariableWrite(Blueprint_TEE_Global.TEE_PATH, 1, 5, _caseName, true);
            }
            else if (key == 3)
            {
                _variableState.VariableWrite(Blueprint_TEE_Global.TEE_PATH, 2, 2, _caseName, true);
            }
            else if (key == 4)
            {
                _variableState.VariableSet(Blueprint_TEE_Global.TEE_PATH, 1, 2, _caseName);
            }
            else if (key == 5)
            {
                _variableState.VariableSet(Blueprint_TEE_Global.TEE_PATH, 1, 5, _caseName);
            }
            else if (key == 6)
            {
                _variableState.VariableSet(Blueprint_TEE_Global.TEE_PATH, 2, 2, _caseName);
            }
            else if (key == 7)
            {
                _variableState.VariableSet(Blueprint_TEE_Global.TEE_PATH, 2, 5, _caseName);
            }
        }
        /// <summary>
        /// 记录一个变量类型
        /// </summary>
        /// <param name="var_name">变量名称</param>
        /// <param name="t">变量类型</param>
        public void AddVariable(string var_name, Type t)
        {
            // The group a name is registered in decides which section of the case file its values
            // go to. A name must be registered before a file is loaded, or its stored values are
            // skipped.
            _variableState.AddVariable(var_name, t);
        }

        /// <summary>
        /// 记录一个属于知识点的状态信息变量类型
        /// </summary>
        /// <param name="var_name">变量名称</param>
        /// <param name="t">变量类型</param>
        public void AddStateVar(string var_name, Type t)
        {
            _variableState.AddStateVar(var_name, t);
        }

        /// <summary>
        /// 记录一个属于操作点的状态信息变量类型
        /// </summary>
        /// <param name="var_name">变量名称</param>
        /// <param name="t">变量类型</param>
        public void AddActionVar(string var_name, Type t)
        {
            _variableState.AddActionVar(var_name, t);
        }

        /// <summary>
        /// 记录一个蓝图脚本内部变量
        /// </summary>
        /// <param name="var_name">变量名称</param>
        /// <param name="t">变量类型</param>
        public void AddBlueVar(string var_name, Type t)
        {
            _variableState.AddBlueVar(var_name, t);
        }

        /// <summary>
        /// 状态信息记录管理器是否已经记录了开始场景案例的状态信息记录
        /// </summary>
        /// <returns>true：已记录；false：没有记录</returns>
        public bool HasStartRecord()
        {
            // Both managers must hold a start record.
            if (_variableState.HasStartRecord() && _posState.HasStartRecord())
                return true;
            else
                return false;
        }

        /// <summary>
        /// 判断是否属于记录范围
        /// </summary>
        public bool InTheRange(int table_index, int row_index)
        {
            // Always returns true, whatever the arguments.
            return true;
        }
        /// <summary>
        /// 清空记录器
        /// </summary>
        public void Clear()
        {
            // Resets the case name and the tracked objects, then clears both managers.
            _caseName = "";
            _taskName = "";
            _nameList.Clear();
            _transDic.Clear();
            _posState.Clear();
            _variableState.Clear();
        }
        #endregion
    }
}
