/*
 * Stores object poses for each step-table column as differences. BaseLocationData holds each
 * object's base pose. DynamicRecorder holds poses recorded at particular columns. Each column's
 * LocationChain maps an object's position in ChangedObjRecorder to the column whose record it
 * should use. AddColVariation compares each captured transform with the pose that GetLastData
 * resolves from the preceding column, and stores a new record only when the object moved;
 * otherwise it points back at the earlier record, and an object with no pointer resolves to its
 * base pose. ColumnRecorder stays sorted so that GetLastIndex can step back to the nearest earlier
 * column.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
namespace Motion.Location {
    public class LocationCenter {
        public bool HasStartLine;
        /// <summary>
        /// Columns at or below this number read from BaseLocationData instead of the chains; the
        /// second constructor replaces the default of 2.
        /// </summary>
        private int START_COL_NUM = 2;
        /// <summary>
        /// GetLastData indexes this directly, so every object that resolves to its base pose must
        /// have an entry here, or the lookup throws KeyNotFoundException.
        /// </summary>
        public Dictionary<string, LocationUnit> BaseLocationData = new Dictionary<string, LocationUnit>();
        /// <summary>
        /// A missing object index in a column means that object's pose falls back to an earlier
        /// column or to its base pose.
        /// </summary>
        public Dictionary<int, LocationChain> DynamicLocationChain = new Dictionary<int, LocationChain>();
        /// <summary>
        /// Keyed by object name with "_" and the column number appended, so "Box" recorded at
        /// column 5 is stored under "Box_5".
        /// </summary>
        public Dictionary<string, LocationUnit> DynamicRecorder = new Dictionary<string, LocationUnit>();
        /// <summary>
        /// Recorded columns, kept ascending and without duplicates by AddNewColumn.
        /// </summary>
        public List<int> ColumnRecorder = new List<int>();
        /// <summary>
        /// Names in first-seen order; a name's position here is the integer key used in every
        /// LocationChain.
        /// </summary>
        public List<string> ChangedObjRecorder = new List<string>();
        /// <summary>
        /// Reverse of ChangedObjRecorder, mapping name to position; rebuilt by CreateObjIndex and
        /// extended whenever AddColVariation registers a new name.
        /// </summary>
        private Dictionary<string, int> _changedObjIndex = new Dictionary<string, int>();

        public LocationCenter() { }
        public LocationCenter(int start_col) {
            START_COL_NUM = start_col;
        }

        /// <summary>
        /// START_COL_NUM keeps its value.
        /// </summary>
        public void Clear() {
            BaseLocationData.Clear();
            DynamicLocationChain.Clear();
            DynamicRecorder.Clear();
            ColumnRecorder.Clear();
            ChangedObjRecorder.Clear();
            _changedObjIndex.Clear();
            HasStartLine = false;
        }

        /// <summary>
        /// Needed after ChangedObjRecorder is filled from outside, because AddColVariation looks
        /// names up here; a name listed twice makes Add throw ArgumentException.
        /// </summary>
        public void CreateObjIndex() {
            _changedObjIndex.Clear();
            for (int i = 0; i < ChangedObjRecorder.Count; i++) {
                _changedObjIndex.Add(ChangedObjRecorder[i], i);
            }
        }

        /// <summary>
        /// Returns last_col if it is recorded, else the largest recorded column below table_col,
        /// else START_COL_NUM. With ColumnRecorder [3, 5, 8], table_col 7 and last_col 6: 6 is not
        /// recorded, the backward scan skips 8 and returns 5, which is the nearest only because the
        /// list is ascending.
        /// </summary>
        public int GetLastIndex(int table_col, int last_col) {
            // 如果上一列存在，我已经知道自己要的上一列存在，于是直接返回
            if (ColumnRecorder.IndexOf(last_col) != -1) {
                return last_col;
            }
            // 如果没有，寻找最近小于自己的坐标的点
            for (int i = ColumnRecorder.Count - 1; i >= 0; i--) {
                if (ColumnRecorder[i] < table_col) {
                    return ColumnRecorder[i];
                }
            }
            // 为了兼容性应该不会走到这个位置，如果出现这种情况，有点糟糕
            return START_COL_NUM;
        }

        /// <summary>
        /// dynamic_index returns the column whose record was used, or -1 when the base pose is
        /// returned. Any last_index above START_COL_NUM that is visited must have a chain, or the
        /// indexer throws.
        /// </summary>
        public LocationUnit GetLastData(int name_key, int last_index, out int dynamic_index) {
            dynamic_index = -1;
            if (last_index <= START_COL_NUM) {
                return BaseLocationData[ChangedObjRecorder[name_key]];
            }
            if (DynamicLocationChain[last_index].IndexDic.ContainsKey(name_key)) {
                dynamic_index = DynamicLocationChain[last_index].IndexDic[name_key];
            }
            // With no pointer, dynamic_index stays -1 and the loop steps back column by column.
            // Example: column 5 has no pointer, column 3 points to 3 and "Box_3" exists, so that
            // record is returned with dynamic_index 3.
            while (!DynamicRecorder.ContainsKey(ChangedObjRecorder[name_key] + "_" + dynamic_index.ToString()) && last_index != START_COL_NUM) {
                last_index = GetLastIndex(last_index, last_index - 1);
                if (last_index <= START_COL_NUM) {
                    dynamic_index = -1;
                    return BaseLocationData[ChangedObjRecorder[name_key]];
                }
                if (DynamicLocationChain[last_index].IndexDic.ContainsKey(name_key)) {
                    dynamic_index = DynamicLocationChain[last_index].IndexDic[name_key];
                } else {
                    dynamic_index = -1;
                }
            }
            if (last_index <= START_COL_NUM) {
                dynamic_index = -1;
                return BaseLocationData[ChangedObjRecorder[name_key]];
            }
            return DynamicRecorder[ChangedObjRecorder[name_key] + "_" + dynamic_index.ToString()];
        }

        /// <summary>
        /// last_index should be the nearest earlier recorded column. Each handled name is removed
        /// from trans_dic, so the caller's dictionary is changed.
        /// </summary>
        public void AddColVariation(Dictionary<string, Transform> trans_dic, int table_col, int last_index) {
            // Re-recording an existing column: first revisit every object it already points to,
            // then treat the remaining captured names as additions.
            if (DynamicLocationChain.ContainsKey(table_col)) {
                // The keys are copied because the loop edits IndexDic.
                List<int> all_key = new List<int>(DynamicLocationChain[table_col].IndexDic.Keys);
                string t_name = "";
                foreach (int t_key in all_key) {
                    t_name = ChangedObjRecorder[t_key];
                    if (trans_dic.ContainsKey(t_name)) {
                        // Right after the start column, every captured object gets its own record
                        // without any comparison.
                        if (last_index != START_COL_NUM) {
                            int index;
                            LocationUnit t_unit = GetLastData(t_key, last_index, out index);
                            // 如果上一次的位置信息和当前的位置信息不一样，材料发生了移动
                            if (t_unit.Moved(trans_dic[t_name])) {
                                // 添加当前列的记录
                                AddNewRecorder(t_name, trans_dic[t_name], table_col, t_key);
                                // 修改当前链表对应名称的指针索引
                                DynamicLocationChain[table_col].IndexDic[t_key] = table_col;
                            } else {
                                // Unmoved: the pointer is redirected to the earlier record, and
                                // the column's own record is deleted if the pointer used to target
                                // it.
                                int last_i = DynamicLocationChain[table_col].IndexDic[t_key];
                                // 脱离了记录 => 这种情况应该是不可到达的情况，因为只有之前不一样，才会进入这个循环之中
                                if (index == -1) {
                                    // If an unmoved object resolves to its base pose, an error is
                                    // logged and its pointer is dropped, so it falls back to that
                                    // base pose.
                                    Debug.LogError("出现了没有预估的情况：与Base数据不一样才进入这一流程，但是结果判断出来却是Base。（Name: " + t_name + "，当前行：" + table_col + "，上一行：" + last_index);
                                    DynamicLocationChain[table_col].IndexDic.Remove(t_key);
                                } else {
                                    DynamicLocationChain[table_col].IndexDic[t_key] = index;
                                }
                                if (last_i != index && last_i == table_col) {
                                    DynamicRecorder.Remove(t_name + "_" + last_i.ToString());
                                }
                            }
                        }
                        // 第 1 列不需要进行比较
                        else {
                            // 添加新纪录
                            AddNewRecorder(t_name, trans_dic[t_name], table_col, t_key);
                            // 改变指针索引
                            DynamicLocationChain[table_col].IndexDic[t_key] = table_col;
                        }
                        // 处理完毕当前的键值，将其从Trans字典中删除
                        trans_dic.Remove(t_name);
                    } else {
                        // 判断一下它的对结构状态，如果对照指针索引也处理不到自己，那么说明记录过自己，但是这一次应该抛弃
                        int index = -1;
                        // Object not captured this time: if its previous pose is the base, this
                        // column's own record and pointer are dropped; a pointer to an earlier
                        // record is kept.
                        GetLastData(t_key, last_index, out index);
                        if (index == -1) {
                            if (DynamicRecorder.ContainsKey(t_name + "_" + table_col.ToString())) {
                                DynamicRecorder.Remove(t_name + "_" + table_col.ToString());
                            }
                            DynamicLocationChain[table_col].IndexDic.Remove(t_key);
                        }
                    }
                }
                // 处理剩余的键值
                foreach (string t_name_key in trans_dic.Keys) {
                    int this_n_index = 0;
                    // Leftover names have no pointer in this column yet, so Add never meets an
                    // existing key. A known name is recorded only if it moved; if unmoved, it
                    // points at the earlier record, or gets no pointer when that is the base.
                    if (_changedObjIndex.ContainsKey(t_name_key)) {
                        this_n_index = _changedObjIndex[t_name_key];
                        int index;
                        LocationUnit t_unit = GetLastData(this_n_index, last_index, out index);
                        // 如果上一次的位置信息和当前的位置信息不一样，材料发生了移动
                        if (t_unit.Moved(trans_dic[t_name_key])) {
                            // 添加当前列的记录
                            AddNewRecorder(t_name_key, trans_dic[t_name_key], table_col, this_n_index);
                            // 添加当前链表对应名称的指针索引
                            DynamicLocationChain[table_col].IndexDic.Add(this_n_index, table_col);
                        }
                        // 添加对上一次记录的引用
                        else if (index != -1) {
                            DynamicLocationChain[table_col].IndexDic.Add(this_n_index, index);
                        }
                    } else {
                        // A name never seen before is registered and recorded without comparison.
                        ChangedObjRecorder.Add(t_name_key);
                        _changedObjIndex.Add(t_name_key, ChangedObjRecorder.Count - 1);
                        this_n_index = ChangedObjRecorder.Count - 1;
                        // 添加当前列的记录
                        AddNewRecorder(t_name_key, trans_dic[t_name_key], table_col, this_n_index);
                        // 添加当前链表对应名称的指针索引
                        DynamicLocationChain[table_col].IndexDic.Add(this_n_index, table_col);
                    }
                }
            } else {
                // The new chain joins DynamicLocationChain only at the end, so the GetLastData
                // calls in these loops see earlier columns only.
                LocationChain _lc = new LocationChain(true);
                AddNewColumn(table_col);
                // 只考虑第一列
                if (last_index == START_COL_NUM) {
                    // After the start column, every captured object is recorded, whether or not it
                    // differs from its base pose.
                    foreach (string t_name_key in trans_dic.Keys) {
                        int this_n_index = 0;
                        if (_changedObjIndex.ContainsKey(t_name_key)) {
                            this_n_index = _changedObjIndex[t_name_key];
                        } else {
                            ChangedObjRecorder.Add(t_name_key);
                            _changedObjIndex.Add(t_name_key, ChangedObjRecorder.Count - 1);
                            this_n_index = ChangedObjRecorder.Count - 1;
                        }
                        // 添加当前列的记录
                        AddNewRecorder(t_name_key, trans_dic[t_name_key], table_col, this_n_index);
                        // 添加当前链表对应名称的指针索引
                        _lc.IndexDic.Add(this_n_index, table_col);
                    }
                }
                // 考虑后面的列
                else {
                    foreach (string t_name_key in trans_dic.Keys) {
                        int this_n_index = 0;
                        if (_changedObjIndex.TryGetValue(t_name_key, out this_n_index)) {
                            // 如果前一个列链表之中保存具有这个键，说明是之前创建好的链表序列
                            if (DynamicLocationChain[last_index].IndexDic.ContainsKey(this_n_index)) {
                                // If the previous column has a pointer for this object, it is
                                // recorded only when moved, and otherwise reuses that pointer's
                                // target. If there is no pointer, it is recorded here with no
                                // comparison.
                                int t_index = -1;
                                LocationUnit t_unit = GetLastData(this_n_index, last_index, out t_index);
                                // 如果上一次的位置信息和当前的位置信息不一样，材料发生了移动
                                if (t_unit.Moved(trans_dic[t_name_key])) {
                                    // 添加当前列的记录
                                    AddNewRecorder(t_name_key, trans_dic[t_name_key], table_col, this_n_index);
                                    _lc.IndexDic.Add(this_n_index, table_col);
                                }
                                // 添加到新的链表结构之中（可以直接添加对上一列静态/动态链表的引用）
                                else if (t_index != -1) {
                                    _lc.IndexDic.Add(this_n_index, t_index);
                                }
                            }
                            // 如果没有这个键，有两个选项：1、是现在新添加的记录；2、之前预留的结构
                            else {
                                // 添加当前列的记录
                                AddNewRecorder(t_name_key, trans_dic[t_name_key], table_col, this_n_index);
                                _lc.IndexDic.Add(this_n_index, table_col);
                            }
                        }
                        // 如果什么都没有就是新的数据
                        else {
                            ChangedObjRecorder.Add(t_name_key);
                            _changedObjIndex.Add(t_name_key, ChangedObjRecorder.Count - 1);
                            this_n_index = ChangedObjRecorder.Count - 1;
                            // 添加当前列的记录
                            AddNewRecorder(t_name_key, trans_dic[t_name_key], table_col, this_n_index);
                            _lc.IndexDic.Add(this_n_index, table_col);
                        }
                    }
                }
                DynamicLocationChain.Add(table_col, _lc);
            }
        }

        /// <summary>
        /// Overwriting goes through SetNewTrans, which writes into the shared array, so the stored
        /// entry changes even though the indexer returns a struct copy.
        /// </summary>
        private void AddNewRecorder(string name, Transform trans, int table_col, int name_index) {
            if (DynamicRecorder.ContainsKey(name + "_" + table_col.ToString())) {
                DynamicRecorder[name + "_" + table_col.ToString()].SetNewTrans(trans);
                return;
            }
            DynamicRecorder.Add(name + "_" + table_col.ToString(), new LocationUnit(trans));
        }

        /// <summary>
        /// Keeps the list ascending, which the backward scan in GetLastIndex depends on.
        /// </summary>
        public void AddNewColumn(int table_col) {
            if (ColumnRecorder.IndexOf(table_col) == -1) {
                ColumnRecorder.Add(table_col);
                ColumnRecorder.Sort();
            }
        }
    }

    /// <summary>
    /// Copies of this struct share one IndexDic, so edits through
    /// DynamicLocationChain[col].IndexDic reach the stored chain.
    /// </summary>
    public struct LocationChain {
        public Dictionary<int, int> IndexDic;

        /// <summary>
        /// The flag is not read; this constructor exists to create IndexDic, which is null in a
        /// default value.
        /// </summary>
        public LocationChain(bool start) {
            IndexDic = new Dictionary<int, int>();
        }

        public void Clear() {
            IndexDic.Clear();
        }
    }

    /// <summary>
    /// C holds world position x, y, z, then Euler angles x, y, z in degrees; copies share the
    /// array.
    /// </summary>
    public struct LocationUnit {
        public float[] C;

        /// <summary>
        /// All six values start at zero; the flag is not read.
        /// </summary>
        public LocationUnit(bool invalid_value) {
            C = new float[6];
        }

        public LocationUnit(Transform trans) {
            C = new float[] { trans.position.x, trans.position.y, trans.position.z, trans.eulerAngles.x, trans.eulerAngles.y, trans.eulerAngles.z };
        }

        public void SetNewTrans(Transform trans) {
            C[0] = trans.position.x; C[1] = trans.position.y; C[2] = trans.position.z;
            C[3] = trans.eulerAngles.x; C[4] = trans.eulerAngles.y; C[5] = trans.eulerAngles.z;
        }
        /// <summary>
        /// 判断Transform是否与记录的位置和角度不同
        /// </summary>
        public bool Moved(Transform trans) {
            // Each value is compared with Mathf.Approximately, so float noise is not counted as
            // movement.
            if (Mathf.Approximately(trans.position.x, C[0]) && Mathf.Approximately(trans.position.y, C[1]) && Mathf.Approximately(trans.position.z, C[2]) &&
                Mathf.Approximately(trans.eulerAngles.x, C[3]) && Mathf.Approximately(trans.eulerAngles.y, C[4]) && Mathf.Approximately(trans.eulerAngles.z, C[5])) {
                return false;
            }
            return true;
        }

        public void SetLocation(Transform trans) {
            // Writes the world position first, then the Euler rotation.
            trans.position = new Vector3(C[0], C[1], C[2]);
            trans.eulerAngles = new Vector3(C[3], C[4], C[5]);
        }
    }
}
