/*
 * A static counterpart of StateManager for the second case. It keeps one process-wide index and
 * case-keyed content, where data is grouped by TaskName instead of spreadsheet position. EquipInit
 * loads CaseStateIndex.json and CaseStateControl.json from equip_root_name and reads the class
 * list from column A of the STATE sheet. StateManager.AddStateIndex feeds new index entries in
 * when continuous recording is on. CaseInit walks every recorded value and hands each class its
 * StateCaseDataUnit, and WriteState saves the content; there are no per-mode flags here.
 */
using Blueprint.Data;
using Motion.MotionPlatform;
using Motion.MotionPlatform.Tools;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

namespace Motion.StateControl
{
    /// <summary>
    /// All members are static, so the loaded data is shared across the application until the next
    /// EquipInit resets it.
    /// </summary>
    public class CaseStateManager
    {
        // 状态索引：状态ID对应状态值
        static StateIndexClass _stateIndex = new StateIndexClass();
        // 状态数据：根据ID和值判定状态
        static StateCaseContentClass _stateContent = new StateCaseContentClass();
        static string _indexPath = "";
        static string _contentPath = "";
        static List<string> _systemClassIndex = new List<string>();
        /// <summary>
        /// 存储状态类名和状态ID，状态ID可以和类名一样，也可以不同
        /// </summary>
        static Dictionary<string, string> _className = new Dictionary<string, string>();
        /// <summary>
        /// 存储类和状态ID，用类去操作对象
        /// </summary>
        static Dictionary<string, IStateInsterface> _classIndex = new Dictionary<string, IStateInsterface>();
        /// <summary>
        /// This is the key StateCaseDataUnit uses for every AddData and GetHashData call. Set it to
        /// the active case before recording or restoring.
        /// </summary>
        public static string TaskName = "";

        /// <summary>
        /// 外部设备初始化
        /// </summary>
        /// <param name="equip_root_name"></param>
        /// <param name="file_path"></param>
        public static void EquipInit(string equip_root_name, string file_path)
        {
            // 案例2
            _stateIndex.Clear();
            // A missing file only produces a warning, because single-case setups never create it.
            _indexPath = equip_root_name + "CaseStateIndex.json";
            if (File.Exists(_indexPath))
                ReadStateIndex(_indexPath);
            else
                Debug.LogWarning("多个案例才要注意哦O(∩_∩)O~~~~路径：" + _indexPath + "，案例状态索引不存在，案例间跳转可能出错，请注意！");
            // Rebuilds the private duplicate-check table that the JSON does not carry, so Add
            // works on ids loaded from the file.
            _stateIndex.InitCheckData();

            _stateContent.Clear();
            _classIndex.Clear();
            _contentPath = equip_root_name + "CaseStateControl.json";
            if (File.Exists(_contentPath))
                ReadStateContent(_contentPath);
            else
                Debug.LogWarning("多个案例才要注意哦O(∩_∩)O~~~~路径：" + _contentPath + "，案例状态数据不存在，案例间跳转可能出错，请注意！");

            // 系统状态ID索引初始化，用于对上下文做一个判断
            _systemClassIndex.Clear();
            _className.Clear();
            if (File.Exists(file_path))
            {
                NewExcelOperator eo = new NewExcelOperator();
                // Only column A is read here, so this manager has no mode flags.
                BlueTable bt = eo.ExcelReader(file_path, "STATE", "A", "A");
                for (int i = 0; i < bt.RowCount; i++)
                {
                    string class_id = bt[i][0].ToString().Trim();
                    if (class_id != "")
                    {
                        if (!_className.ContainsKey(class_id))
                        {
                            _className.Add(class_id, class_id);
                            _systemClassIndex.Add(class_id);
                        }
                    }
                }
                // This must follow ReadStateIndex, since reading replaces the index object and
                // drops the private system-id set.
                _stateIndex.Init(_systemClassIndex);
            }
            else
            {
                Debug.LogWarning("系统状态索引表格缺失，状态记录功能将无法使用，请检查该表格，路径：" + file_path);
            }

            // 案例2参数初始化，在多个案例的情况下才会有案例1生成的状态数据
            foreach (var key in _classIndex.Keys)
            {
                // Only classes recreated from the content file are initialised here. Each receives
                // the values recorded for its id.
                if (_stateIndex.IndexDic.ContainsKey(key))
                    _classIndex[key].ParaInit(_stateIndex.IndexDic[key]);
            }
        }
        /// <summary>
        /// 写入状态索引，只能存储状态index信息，不能存储实际数据信息，因为实际数据信息与类型相关
        /// </summary>
        /// <param name="file_path"></param>
        static void WirteStateIndex(string file_path)
        {
            string state_json = JsonConvert.SerializeObject(_stateIndex, Formatting.Indented);
            File.WriteAllText(file_path, state_json, Encoding.UTF8);
        }
        /// <summary>
        /// 读取状态索引
        /// </summary>
        /// <param name="file_path"></param>
        static void ReadStateIndex(string file_path)
        {
            try
            {
                string json_content = "";
                json_content += File.ReadAllText(file_path);
                // On failure the catch clears the current index object, leaving it empty.
                _stateIndex = JsonConvert.DeserializeObject<StateIndexClass>(json_content) ?? new StateIndexClass();
            }
            catch
            {
                Debug.LogError("路径：" + file_path + "，状态索引读取错误，请检查该文件！");
                _stateIndex.Clear();
            }
        }
        /// <summary>
        /// 写入状态信息，只能存储状态信息，不能存储实际数据信息，因为实际数据信息与类型相关
        /// </summary>
        /// <param name="file_path"></param>
        static void WirteStateContent(string file_path)
        {
            string state_json = JsonConvert.SerializeObject(_stateContent, Formatting.Indented);
            File.WriteAllText(file_path, state_json, Encoding.UTF8);
        }
        /// <summary>
        /// 读取状态信息
        /// </summary>
        /// <param name="file_path"></param>
        static void ReadStateContent(string file_path)
        {
            try
            {
                string json_content = "";
                json_content += File.ReadAllText(file_path);
                _stateContent = JsonConvert.DeserializeObject<StateCaseContentClass>(json_content) ?? new StateCaseContentClass();
            }
            catch
            {
                Debug.LogError("路径：" + file_path + "，状态数据读取错误，请检查该文件！");
                _stateContent.Clear();
                return;
            }

            _classIndex.Clear();
            // These instances get no StateStorage. CaseInit passes each class its data directly
            // instead.
            foreach (var key in _stateContent.DataCenter.Keys)
            {
                Type t = Type.GetType("Motion.StateControl." + key);
                if (t == null)
                {
                    // 主程序的程序集Assembly-CSharp
                    t = System.Reflection.Assembly.Load("Assembly-CSharp").GetType("Motion.StateControl." + key, false, true);
                    if (t == null)
                    {
                        // 其他应用程序的程序集
                        foreach (var a in AppDomain.CurrentDomain.GetAssemblies())
                        {
                            t = a.GetType("Motion.StateControl." + key, false, true);
                            if (t != null)
                                break;
                        }
                    }
                }
                if (t == null)
                {
                    Debug.LogError("Type: Motion.StateControl." + key + "，该类型在所有程序集中都不存在！");
                    continue;
                }
                IStateInsterface istate_class = (IStateInsterface)Activator.CreateInstance(t);
                _classIndex.Add(key, istate_class);
            }
        }
        /// <summary>
        /// 添加状态，相应的索引应该添加
        /// </summary>
        /// <param name="state_id"></param>
        /// <param name="state_value"></param>
        public static void AddStateIndex(string state_id, string state_value)
        {
            // Returns quietly when the value is already known. Otherwise the file at _indexPath,
            // which EquipInit sets, is rewritten.
            if (_stateIndex.Add(state_id, state_value))
                WirteStateIndex(_indexPath);
        }
        /// <summary>
        /// 案例初始化
        /// </summary>
        /// <param name="is_set_case"></param>
        public static void CaseInit(bool is_set_case)
        {
            // Each id's values go to its class together with that id's StateCaseDataUnit.
            // is_set_case is passed through unchanged.
            foreach (var key in _stateIndex.IndexDic.Keys)
            {
                if (_classIndex.ContainsKey(key))
                {
                    for (int i = 0; i < _stateIndex.IndexDic[key].Count; i++)
                    {
                        // Ids that are in the index but have no content entry are skipped, even
                        // when their class exists.
                        if (_stateContent.DataCenter.ContainsKey(key))
                        {
                            _classIndex[key].CaseInit(_stateContent.DataCenter[key], _stateIndex.IndexDic[key][i], is_set_case);
                        }
                    }
                }
                else
                {
                    //先生成CaseStateControl.json，再生成StateIndex.json，就会遇到问题；
                    if (_className.ContainsKey(key))
                    {
                        // The same three-step type lookup as StateManager. This fallback is
                        // case-sensitive, unlike the one in ReadStateContent.
                        Type t = Type.GetType("Motion.StateControl." + _className[key]);
                        if (t == null)
                        {
                            // 主程序的程序集Assembly-CSharp
                            t = System.Reflection.Assembly.Load("Assembly-CSharp").GetType("Motion.StateControl." + _className[key]);
                            if (t == null)
                            {
                                // 其他应用程序的程序集
                                foreach (var a in AppDomain.CurrentDomain.GetAssemblies())
                                {
                                    t = a.GetType("Motion.StateControl." + _className[key]);
                                    if (t != null)
                                    {
                                        Debug.Log(a.ToString() + " --- Motion.StateControl." + _className[key] + "，在其他程序集中加载到该类型！");
                                        break;
                                    }
                                }
                            }
                        }
                        if (t == null)
                        {
                            Debug.LogError("Type: Motion.StateControl." + _className[key] + "，该类型在所有程序集中都不存在！");
                            continue;
                        }

                        IStateInsterface istate_class = (IStateInsterface)Activator.CreateInstance(t);
                        if (!_stateContent.DataCenter.ContainsKey(key))
                        {
                            // An empty unit is added to DataCenter, so whatever the class's
                            // CaseInit stores in it is saved by WriteState.
                            _stateContent.DataCenter.Add(key, new StateCaseDataUnit());
                        }
                        _classIndex.Add(key, istate_class);
                        for (int i = 0; i < _stateIndex.IndexDic[key].Count; i++)
                        {
                            _classIndex[key].CaseInit(_stateContent.DataCenter[key], _stateIndex.IndexDic[key][i], is_set_case);
                        }
                    }
                    else
                    {
                        Debug.LogError("不要着急，重新生成该案例状态信息试试，O(∩_∩)O~~~~状态ID：" + key + "，该状态ID没有与之对应的状态类，请检查状态索引表StateControl.xls。");
                    }
                }
            }
        }
        /// <summary>
        /// 写入状态信息
        /// </summary>
        public static void WriteState()
        {
            // Saves the content to the path EquipInit set. The index has already been saved as
            // entries arrived.
            WirteStateContent(_contentPath);
        }
    }
}
