/*
 * Loads the first case's state index and state content from JSON, reads the STATE sheet of a
 * spreadsheet to learn which state classes exist and in which modes each may restore state, and
 * drives those classes through init, add and set calls. ParaInitialize must run first, because it
 * fills _stateIndex, _stateContent, _classIndex and the allow table that every other method reads.
 * AddState records a value in the index, which is written to disk at once when the value is new.
 * It then hands the data to the class, which keeps it in a StateDataUnit shared with
 * _stateContent; WriteState saves that content later. InitState and SetState walk every recorded
 * value of every class, State_Variables first, and new index entries are mirrored into
 * CaseStateManager when continuous recording is on.
 */
using Blueprint.Data;
using Motion.MotionPlatform;
using Motion.MotionPlatform.Tools;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

namespace Motion.StateControl
{
#if false // 接口以IStateInsterface.cs为准，此处重复的定义不参与编译
    /// <summary>
    /// The contract every state class implements. Both managers create implementations by
    /// reflection through Activator.CreateInstance, so each needs a public parameterless
    /// constructor, and the managers talk to it only through these members.
    /// </summary>
    public interface IStateInsterface
    {
        /// <summary>
        /// 状态的属性初始化，比如一个ID控制多个物体的 复位、复位事件保存等信息，用来在第一次添加这个状态信息的时候获取数据
        /// </summary>
        /// <param name="single_state_index"></param>
        void ParaInit(List<string> single_state_index);

        /// <summary>
        /// 初始化该状态ID的状态
        /// </summary>
        /// <param name="excel_name"></param>
        /// <param name="table_row"></param>
        /// <param name="state_value"></param>
        void InitState(string excel_name, int table_row, string state_value);
        /// <summary>
        /// 添加状态
        /// </summary>
        /// <param name="excel_name"></param>
        /// <param name="table_row"></param>
        /// <param name="state_value"></param>
        /// <param name="state_para"></param>
        void AddState(string excel_name, int table_row, string state_value, Hashtable state_para);
        /// <summary>
        /// 设置状态
        /// </summary>
        /// <param name="excel_name"></param>
        /// <param name="table_row"></param>
        /// <param name="state_value"></param>
        void SetState(string excel_name, int table_row, string state_value);

        /// <summary>
        /// 添加状态时，被添加的结构，比如StateD1Data类型
        /// </summary>
        StateDataUnit StateStorage { get; set; }

        /// <summary>
        /// CaseStateManager.CaseInit calls this once per recorded value. It passes the class's
        /// StateCaseDataUnit in directly instead of setting StateStorage.
        /// </summary>
        void CaseInit(StateCaseDataUnit sdu, string state_value, bool is_set_case);

        void CaseReginInit(StateCaseDataUnit sdu, string state_value, string state_para);
    }
#endif

    /// <summary>
    /// 状态管理类
    ///  1、单体状态类用来控制实际的对象；
    ///  2、容器状态类用来存储状态值，以及根据EXCEL操作对象运动；
    ///  3、单体状态类与容器状态类都需要实现IStateInsterface接口
    ///  4、生成主案例数据时候，把状态数据保存在StateControl.json文件中，
    ///    如果需要保存第2个案例的状态数据，就把状态数据保存在CaseStateControl.json文件中。
    /// </summary>
    public class StateManager
    {
        // 状态索引：状态ID对应状态值，案例1
        StateIndexClass _stateIndex = new StateIndexClass();
        // 状态数据：根据ID和值判定状态
        StateContentClass _stateContent = new StateContentClass();
        /// <summary>
        /// Set by ParaInitialize. WriteState writes the content here, so it must not run before
        /// ParaInitialize.
        /// </summary>
        string _formerDataPath = "";
        /// <summary>
        /// Set by ParaInitialize. AddStateIndex rewrites this file whenever a new value appears.
        /// </summary>
        string _formerIndexPath = "";
        /// <summary>
        /// Class ids from column A of the STATE sheet, in sheet order and without duplicates. They
        /// are handed to StateIndexClass.Init to define which new ids the index accepts.
        /// </summary>
        List<string> _systemClassIndex = new List<string>();
        /// <summary>
        /// 存储状态类名和状态ID，状态ID可以和类名一样，也可以不同
        /// </summary>
        Dictionary<string, string> _className = new Dictionary<string, string>();
        /// <summary>
        /// 存储类和状态ID，用类去操作对象
        /// </summary>
        Dictionary<string, IStateInsterface> _classIndex = new Dictionary<string, IStateInsterface>();
        /// <summary>
        /// Three characters per class id. Index 0 is for Idle, 1 for Exercising and 2 for every
        /// other mode, and only a '0' blocks SetState for that class in that mode.
        /// </summary>
        Dictionary<string, string> _isAllowingSetState = new Dictionary<string, string>();// 教练考里面控制状态的哪个类要启用状态控制功能
        /// <summary>
        /// 用户参数初始化
        /// </summary>
        /// <param name="case_root_path"></param>
        /// <param name="sub_path"></param>
        /// <param name="file_path"></param>
        public void ParaInitialize(string case_root_path, string sub_path, string file_path)
        {
            // 案例1
            _stateIndex.Clear();
            // The index sits directly under case_root_path, while the content file sits under
            // case_root_path plus sub_path.
            _formerIndexPath = case_root_path + "StateIndex.json";
            // A successful read replaces _stateIndex with a newly deserialized object.
            if (File.Exists(_formerIndexPath))
                ReadStateIndex(_formerIndexPath);
            // The duplicate-check table is private and not in the JSON, so it is rebuilt from the
            // loaded lists. Without this step, Add on an id that is already loaded would find no
            // check entry for it.
            _stateIndex.InitCheckData();

            _stateContent.Clear();
            _classIndex.Clear();
            _formerDataPath = case_root_path + sub_path + "StateControl.json";
            // Besides loading the data, this also recreates one class instance per stored id in
            // _classIndex.
            if (File.Exists(_formerDataPath))
                ReadStateContent(_formerDataPath);

            // 系统状态ID索引初始化，用于对上下文做一个判断
            _systemClassIndex.Clear();
            _className.Clear();
            _isAllowingSetState.Clear();
            if (File.Exists(file_path))
            {
                NewExcelOperator eo = new NewExcelOperator();
                // Reads columns A to B of the STATE sheet: the class id and its three mode flags.
                BlueTable bt = eo.ExcelReader(file_path, "STATE", "A", "B");
                for (int i = 0; i < bt.RowCount; i++)
                {
                    string class_id = bt[i][0].ToString().Trim();
                    if (class_id != "")
                    {
                        // The first row for an id wins. Later rows with the same id are ignored,
                        // including their flags.
                        if (!_className.ContainsKey(class_id))
                        {
                            try
                            {
                                // If the sheet has no second column, this read throws. The catch
                                // then logs an error, and the id is still registered below without
                                // flags, so IsSetStateAllow allows it in every mode.
                                string allow_type = bt[i][1].ToString().Trim();
                                // Only the length is checked. Any character other than '0' counts
                                // as allowed, so "10x" allows Idle, blocks Exercising and allows
                                // other modes.
                                if (allow_type.Length != 3)
                                {
                                    Debug.LogWarning("表格第2列中，教练考状态是否允许项应该为三个字符，且每个字符为0或者\t\t1，此处格式有问题请检查，路径：" + file_path);
                                    allow_type = "111";
                                }
                                _isAllowingSetState.Add(class_id, allow_type);
                            }
                            catch
                            {
                                Debug.LogError("系统状态索引表格已升级，请更新该表格，路径：" + file_path);
                            }

                            _className.Add(class_id, class_id);
                            _systemClassIndex.Add(class_id);
                        }
                    }
                }
                // This has to come after ReadStateIndex. Reading replaces the index object, and
                // the set of system ids is private and never persisted.
                _stateIndex.Init(_systemClassIndex);
            }
            else
            {
                Debug.LogWarning("系统状态索引表格缺失，状态记录功能将无法使用，请检查该表格，路径：" + file_path);
            }

            // 案例1参数初始化
            foreach (var key in _classIndex.Keys)
            {
                // Only classes recreated from the content file exist at this point. Each receives
                // the full list of values recorded for its id.
                if (_stateIndex.IndexDic.ContainsKey(key))
                    _classIndex[key].ParaInit(_stateIndex.IndexDic[key]);
            }
        }
        /// <summary>
        /// 写入状态索引，只能存储状态index信息，不能存储实际数据信息，因为实际数据信息与类型相关
        /// </summary>
        /// <param name="file_path"></param>
        void WirteStateIndex(string file_path)
        {
            // Json.NET writes only public members by default, so just IndexDic reaches the file.
            string state_json = JsonConvert.SerializeObject(_stateIndex, Formatting.Indented);
            File.WriteAllText(file_path, state_json, Encoding.UTF8);
        }
        /// <summary>
        /// 读取状态索引
        /// </summary>
        /// <param name="file_path"></param>
        void ReadStateIndex(string file_path)
        {
            try
            {
                string json_content = "";
                json_content += File.ReadAllText(file_path);
                // On failure the catch clears whatever index object is current, leaving an empty
                // index.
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
        void WirteStateContent(string file_path)
        {
            string state_json = JsonConvert.SerializeObject(_stateContent, Formatting.Indented);
            File.WriteAllText(file_path, state_json, Encoding.UTF8);
        }
        /// <summary>
        /// 读取状态信息
        /// </summary>
        /// <param name="file_path"></param>
        void ReadStateContent(string file_path)
        {
            try
            {
                string json_content = "";
                json_content += File.ReadAllText(file_path);
                _stateContent = JsonConvert.DeserializeObject<StateContentClass>(json_content) ?? new StateContentClass();
            }
            catch
            {
                Debug.LogError("路径：" + file_path + "，状态数据读取错误，请检查该文件！");
                _stateContent.Clear();
                return;
            }

            // The stored id doubles as the class name inside Motion.StateControl.
            _classIndex.Clear();
            foreach (var key in _stateContent.DataCenter.Keys)
            {
                // Type.GetType with a name that has no assembly part searches only the calling
                // assembly and mscorlib. The lookup therefore falls back to Unity's main script
                // assembly and then to every loaded assembly.
                Type t = Type.GetType("Motion.StateControl." + key);
                if (t == null)
                {
                    // 主程序的程序集Assembly-CSharp
                    t = System.Reflection.Assembly.Load("Assembly-CSharp").GetType("Motion.StateControl." + key);
                    if (t == null)
                    {
                        // 其他应用程序的程序集
                        foreach (var a in AppDomain.CurrentDomain.GetAssemblies())
                        {
                            t = a.GetType("Motion.StateControl." + key);
                            if (t != null)
                            {
                                Debug.Log(a.ToString() + " --- Motion.StateControl." + key + "，在其他程序集中加载到该类型！");
                                break;
                            }
                        }
                    }
                }
                if (t == null)
                {
                    Debug.LogError("Type: Motion.StateControl." + key + "，该类型在所有程序集中都不存在！");
                    continue;
                }
                IStateInsterface istate_class = (IStateInsterface)Activator.CreateInstance(t);
                // The instance and _stateContent share one StateDataUnit. Whatever the class adds
                // later is exactly what WirteStateContent serializes.
                istate_class.StateStorage = _stateContent.DataCenter[key];
                _classIndex.Add(key, istate_class);
            }
        }
        void AddStateIndex(string state_id, string state_value)
        {
            // Add returns true only for a new value, so the file is rewritten once per new value
            // and not on every call.
            if (_stateIndex.Add(state_id, state_value))
                WirteStateIndex(_formerIndexPath);
            // Mirrors the same entry into the static second-case index, so both indexes learn new
            // values together.
            if(MotionPlatformData.IsStateContinuous)
            {
                CaseStateManager.AddStateIndex(state_id, state_value);
            }
        }
        /// <summary>
        /// 设置一些默认的状态
        /// </summary>
        /// <param name="excel_name"></param>
        /// <param name="table_row"></param>
        public void InitState(string excel_name, int table_row)
        {
            // State_Variables is always processed before any other id. The loop below skips it, so
            // each of its values is initialised exactly once.
            if(_classIndex.ContainsKey("State_Variables"))
            {
                if(_stateIndex.IndexDic.ContainsKey("State_Variables"))
                {
                    for (int i = 0; i < _stateIndex.IndexDic["State_Variables"].Count; i++)
                    {
                        _classIndex["State_Variables"].InitState(excel_name, table_row, _stateIndex.IndexDic["State_Variables"][i]);
                    }
                }
            }

            // 案例1
            foreach (var key in _stateIndex.IndexDic.Keys)
            {
                if(key != "State_Variables")
                {
                    if (_classIndex.ContainsKey(key))
                    {
                        for (int i = 0; i < _stateIndex.IndexDic[key].Count; i++)
                        {
                            _classIndex[key].InitState(excel_name, table_row, _stateIndex.IndexDic[key][i]);
                        }
                    }
                    else
                    {
                        // Only a warning here: the id has recorded values but no class was
                        // recreated from the content file.
                        Debug.LogWarning("不要着急，重新生成该案例状态信息试试，O(∩_∩)O~~~~状态ID：" + key + "，该状态ID在StateIndex.json中有，但是在StateControl.json中没有，请重新生成状态信息！。");
                    }
                }
            }
        }
        /// <summary>
        /// 添加状态
        /// </summary>
        /// <param name="excel_name"></param>
        /// <param name="table_row"></param>
        /// <param name="state_id"></param>
        /// <param name="state_value"></param>
        /// <param name="state_para"></param>
        public void AddState(string excel_name, int table_row, string state_id, string state_value, Hashtable state_para)
        {
            // The index is updated before the class lookup, so the value is recorded even when no
            // class exists for the id.
            AddStateIndex(state_id, state_value);
            if (_classIndex.ContainsKey(state_id))
            {
                _classIndex[state_id].AddState(excel_name, table_row, state_value, state_para);
            }
            else
            {
                // A class is created the first time its id is added, as long as the STATE sheet
                // lists it.
                if (_className.ContainsKey(state_id))
                {
                    Type t = Type.GetType("Motion.StateControl." + _className[state_id]);
                    if (t == null)
                    {
                        // 主程序的程序集Assembly-CSharp
                        t = System.Reflection.Assembly.Load("Assembly-CSharp").GetType("Motion.StateControl." + _className[state_id]);
                        if (t == null)
                        {
                            // 其他应用程序的程序集
                            foreach (var a in AppDomain.CurrentDomain.GetAssemblies())
                            {
                                t = a.GetType("Motion.StateControl." + _className[state_id]);
                                if (t != null)
                                {
                                    Debug.Log(a.ToString() + " --- Motion.StateControl." + _className[state_id] + "，在其他程序集中加载到该类型！");
                                    break;
                                }
                            }
                        }
                    }
                    if (t == null)
                    {
                        Debug.LogError("Type: Motion.StateControl." + _className[state_id] + "，该类型在所有程序集中都不存在！");
                        return;
                    }
                    IStateInsterface istate_class = (IStateInsterface)Activator.CreateInstance(t);
                    // Storage loaded from the content file is reused, so new data is added to
                    // earlier recordings instead of replacing them.
                    if (!_stateContent.DataCenter.ContainsKey(state_id))
                    {
                        _stateContent.DataCenter.Add(state_id, new StateDataUnit());
                    }
                    // The shared storage means that later WriteState calls pick up whatever this
                    // class records.
                    istate_class.StateStorage = _stateContent.DataCenter[state_id];
                    _classIndex.Add(state_id, istate_class);

                    _classIndex[state_id].AddState(excel_name, table_row, state_value, state_para);
                }
                else
                {
                    Debug.LogError("状态ID：" + state_id + "，该状态ID没有与之对应的状态类，请检查状态索引表StateControl.xls。");
                }
            }
        }
        /// <summary>
        /// 设置状态
        /// </summary>
        /// <param name="excel_name"></param>
        /// <param name="table_row"></param>
        public void SetState(string excel_name, int table_row)
        {
            // Same order as InitState, with State_Variables first, but each class is also gated by
            // its mode flag.
            if (_classIndex.ContainsKey("State_Variables"))
            {
                if (_stateIndex.IndexDic.ContainsKey("State_Variables"))
                {
                    if (IsSetStateAllow("State_Variables"))
                    {
                        for (int i = 0; i < _stateIndex.IndexDic["State_Variables"].Count; i++)
                        {
                            _classIndex["State_Variables"].SetState(excel_name, table_row, _stateIndex.IndexDic["State_Variables"][i]);
                        }
                    }
                }
            }

            // 案例1
            foreach (var key in _stateIndex.IndexDic.Keys)
            {
                if (key != "State_Variables")
                {
                    if (_classIndex.ContainsKey(key))
                    {
                        if(IsSetStateAllow(key))
                        {
                            for (int i = 0; i < _stateIndex.IndexDic[key].Count; i++)
                            {
                                _classIndex[key].SetState(excel_name, table_row, _stateIndex.IndexDic[key][i]);
                            }
                        }
                    }
                    else
                    {
                        // Unlike InitState, a missing class is logged as an error here.
                        Debug.LogError("不要着急，重新生成该案例状态信息试试，O(∩_∩)O~~~~状态ID：" + key + "，该状态ID没有与之对应的状态类，请检查状态索引表StateControl.xls。");
                    }
                }
            }
        }

        /// <summary>
        /// Writes only the content. The index is already written as entries arrive, so call this
        /// after the AddState calls whose data should persist.
        /// </summary>
        public void WriteState()
        {
            // 案例1
            WirteStateContent(_formerDataPath);
        }

        private bool IsSetStateAllow(string state_id)
        {
            if (_isAllowingSetState.ContainsKey(state_id))
            {
                int col = 0;
                // Example with flags "011": Idle reads column 0 and gets '0', so the result is
                // false; Exercising reads column 1 and gets true; any other mode reads column 2
                // and gets true.
                if (MotionPlatformData.currentMotion == MotionPlatformState.Idle)
                {
                    col = 0;
                }
                else if (MotionPlatformData.currentMotion == MotionPlatformState.Exercising)
                {
                    col = 1;
                }
                else
                {
                    col = 2;
                }

                if (_isAllowingSetState[state_id][col] == '0')
                {
                    return false;
                }
                return true;
            }
            else
            {
                // Ids without flags are always allowed. These are ids absent from the sheet or
                // rows whose second column could not be read.
                return true;
            }
        }
    }
}
