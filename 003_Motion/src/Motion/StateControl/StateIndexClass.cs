/*
 * Holds, for each state class id, the list of state values recorded for it. Two private tables
 * keep new duplicates out of that list and limit new ids to those listed in the STATE sheet. Only
 * IndexDic is public, so only it is saved to JSON. After loading, InitCheckData rebuilds the
 * duplicate table and Init refills the allowed ids. Add reports whether anything changed, so
 * callers rewrite the file only then.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Motion.StateControl
{
    /// <summary>
    /// 每生成一个新案例就会存储相应的状态索引，自动写入或者添加到Json中；
    /// 动作状态类的状态索引存储空间
    /// </summary>
    public class StateIndexClass
    {
        /// <summary>
        /// 状态的ID存储空间
        /// 
        ///{
        ///    "PLC_Ctrl" : ["PLC_1", "PLC_2", "PLC_3"],
        ///    "PressStateD1Plc" : ["D1_ON", "D1_OFF", "D2"]
        ///}
        /// </summary>
        public Dictionary<string, List<string>> IndexDic = new Dictionary<string, List<string>> { };
        /// <summary>
        /// Mirrors IndexDic as sets for duplicate checks. Add requires an entry here for every id
        /// present in IndexDic.
        /// </summary>
        Dictionary<string, Dictionary<string, string>> _indexCheckDic = new Dictionary<string, Dictionary<string, string>> { };// 用来判断是否含有该状态ID，是否重复
        /// <summary>
        /// Only the keys are read. Each key is an id from the STATE sheet that Add may introduce as
        /// new.
        /// </summary>
        Dictionary<string, bool> _systemIndexDic = new Dictionary<string, bool> { };// 仅用来存储Excel中有的状态类，检查是否与这些相对应


        /// <summary>
        /// 仅用来存储Excel中有的状态类，检查是否与这些相对应
        /// </summary>
        /// <param name="system_index"></param>
        public void Init(List<string> system_index)
        {
            _systemIndexDic.Clear();
            for (int i = 0; i < system_index.Count; i++)
            {
                if (!_systemIndexDic.ContainsKey(system_index[i]))
                {
                    _systemIndexDic.Add(system_index[i], false);
                }
            }
        }
        public void InitCheckData()
        {
            _indexCheckDic.Clear();
            // Duplicates already present in a loaded file are warned about but stay in the
            // IndexDic list.
            foreach (var key in IndexDic.Keys)
            {
                _indexCheckDic.Add(key, new Dictionary<string, string> { });
                for (int i = 0; i < IndexDic[key].Count; i++)
                {
                    if (!_indexCheckDic[key].ContainsKey(IndexDic[key][i]))
                    {
                        _indexCheckDic[key].Add(IndexDic[key][i], "");
                    }
                    else
                    {
                        Debug.LogWarning("状态ID：" + key + "，重复状态值：" + IndexDic[key][i]);
                    }
                }
            }
        }
        /// <summary>
        /// 用来添加状态，让后后面查询使用
        /// </summary>
        /// <param name="state_id"></param>
        /// <param name="state_value"></param>
        public bool Add(string state_id, string state_value)
        {
            bool is_need_write = false;
            if (IndexDic.ContainsKey(state_id))
            {
                // Relies on InitCheckData having run after loading. Otherwise an id already
                // present in IndexDic has no check entry.
                if (!_indexCheckDic[state_id].ContainsKey(state_value))
                {
                    IndexDic[state_id].Add(state_value);
                    _indexCheckDic[state_id].Add(state_value, "");
                    is_need_write = true;
                }
            }
            else
            {
                // A new id is accepted only if the STATE sheet lists it. Otherwise it is logged,
                // nothing is stored, and Add returns false.
                if (_systemIndexDic.ContainsKey(state_id))
                {
                    IndexDic.Add(state_id, new List<string> { state_value });
                    _indexCheckDic.Add(state_id, new Dictionary<string, string> { { state_value, "" } });
                    is_need_write = true;
                }
                else
                {
                    Debug.LogError("状态ID：" + state_id + "，该状态ID没有出现在状态索引表StateControl.xls中。");
                }
            }
            return is_need_write;// 外部获知是否需要写入，避免频繁的写入状态文件
        }
        /// <summary>
        /// 清除历史状态索引
        /// </summary>
        public void Clear()
        {
            // Also drops the allowed ids, so Init must run again before Add can accept a new id.
            IndexDic.Clear();
            _indexCheckDic.Clear();
            _systemIndexDic.Clear();
        }
    }
}
