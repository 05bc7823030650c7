/*
 * Records and restores which object each named GameObject is parented to. An entry holds "SetOBJ",
 * the object's name, and "ParentOBJ", the parent's name or an empty string for a root object.
 * CaseInit handles case data, while InitState, AddState and SetState handle rows in StateStorage.
 * Objects are found with GameObject.Find once per name and kept in OBJDic, which also caches
 * parents looked up during a restore, so later steps reuse the same instances. GameObject.Find
 * only returns active objects, so a name whose object is inactive or absent is not cached and is
 * looked up again next time.
 */
using Motion.MotionPlatform;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
namespace Motion.StateControl
{
    public class State_SetOBJParent : IStateInsterface
    {
        #region 信息存储器
        public StateDataUnit StateStorage { get; set; }
        /// <summary>
        /// Name-to-object cache shared by every method. A name enters it the first time any path
        /// finds it, whether as a child or as a parent, and is never removed.
        /// </summary>
        private Dictionary<string, GameObject> OBJDic = new Dictionary<string, GameObject>();
        /// <summary>
        /// Does nothing, because objects are looked up on demand.
        /// </summary>
        public void ParaInit(List<string> state_value_list) { }
        /// <summary>
        /// When is_set_state is true, the object named state_value is re-parented from case_data;
        /// when false, its current parent is recorded into case_data.
        /// </summary>
        public void CaseInit(StateCaseDataUnit case_data, string state_value, bool is_set_state)
        {
            if (is_set_state)//设置状态
            {
                bool _data_is_right = true;
                Hashtable _case_hashtable = case_data.GetHashData(state_value, ref _data_is_right);
                if (_data_is_right)
                {
                    GameObject _this_obj = null;
                    //检查物体列表中是否有名称为state_value的物体
                    if (OBJDic.TryGetValue(state_value, out _this_obj))
                    {
                        // An empty ParentOBJ means the object had no parent when it was recorded.
                        string _parent_name = _case_hashtable["ParentOBJ"].ToString();
                        //父馈该物体
                        if (_parent_name == "")
                        {
                            // Assigning transform.parent keeps the world position, rotation and
                            // scale, so only the hierarchy changes and the object stays where it
                            // appears.
                            _this_obj.transform.parent = null;
                        }
                        else//添加父物体
                        {
                            GameObject _parent_obj;
                            // The parent is resolved by name through the same cache. For example,
                            // ParentOBJ "Base" is found once and then reused by every later step
                            // that parents to "Base".
                            if (!OBJDic.TryGetValue(_parent_name, out _parent_obj))
                            {
                                _parent_obj = GameObject.Find(_parent_name);
                                if (_parent_obj != null) OBJDic.Add(_parent_name, _parent_obj);
                            }
                            if (_parent_obj == null)
                            {
                                Debug.LogError("State_SetOBJParent类结构中，物体在场景中找不到，名称为：" + _parent_name);
                                return;
                            }
                            _this_obj.transform.parent = _parent_obj.transform;
                        }
                    }
                    else//如果不存在则新建一个Dictionary
                    {
                        // This is the first time the name is seen, so the object is looked up,
                        // cached, and given the same re-parenting. Any exception from the lookup
                        // or the assignment is caught and logged.
                        try
                        {
                            _this_obj = GameObject.Find(state_value);
                            if (_this_obj != null) OBJDic.Add(state_value, _this_obj);
                            string _parent_name = _case_hashtable["ParentOBJ"].ToString();
                            //父馈该物体
                            if (_parent_name == "")
                            {
                                _this_obj.transform.parent = null;
                            }
                            else//添加父物体
                            {
                                GameObject _parent_obj;
                                if (!OBJDic.TryGetValue(_parent_name, out _parent_obj))
                                {
                                    _parent_obj = GameObject.Find(_parent_name);
                                    if (_parent_obj != null) OBJDic.Add(_parent_name, _parent_obj);
                                }
                                _this_obj.transform.parent = _parent_obj.transform;
                            }
                        }
                        catch
                        {
                            Debug.Log("出现此类情况可能由于StateControl.json数据与当前模型不匹配，建议手动删除该文件及StateIndex.json，并且重新生成时间位置信息");
                            Debug.LogError("State_SetOBJParent类结构中，物体在场景中找不到，名称为：" + state_value);
                        }
                    }
                }
                else
                {
                    Debug.Log("不要着急O(∩_∩)O~，出现此类信息是因为该案例生成时间位置信息中自动增加了状态信息，" + "而因为该信息是中间加入的，开始的地方未记录，所以重新运行一下Unity，勾选生成位置信息，点击【开始】，这样就完成了，" + "State_SetOBJParent类（设置父子关系）状态设置错误，状态索引:" + state_value + "！");
                    return;
                }
            }
            else//记录状态
            {
                // On the recording path the object is looked up if it is new, then its name and
                // current parent name are stored.
                GameObject _this_obj = null;
                if (!OBJDic.TryGetValue(state_value, out _this_obj))//检查物体列表中是否有名称为state_value的物体
                {
                    try
                    {
                        _this_obj = GameObject.Find(state_value);
                        if (_this_obj == null) throw new System.NullReferenceException(state_value);
                        OBJDic.Add(state_value, _this_obj);
                    }
                    catch
                    {
                        Debug.Log("出现此类情况可能由于StateControl.json数据与当前模型不匹配，建议手动删除该文件及StateIndex.json，并且重新生成时间位置信息");
                        Debug.LogError("State_SetOBJParent类结构中，物体在场景中找不到，名称为：" + state_value);
                        return;
                    }
                }
                //记录该物体的父物体信息
                Hashtable _record_para = new Hashtable();
                // A root object has no parent transform, so the parent name is stored as "", which
                // the restore paths read as "detach to the scene root".
                Transform _parent_trans = _this_obj.transform.parent;
                GameObject _parent_GO = _parent_trans != null ? _parent_trans.gameObject : null;
                _record_para.Add("SetOBJ", _this_obj.name);
                if (_parent_GO != null)
                {
                    _record_para.Add("ParentOBJ", _parent_GO.name);
                }
                else
                {
                    _record_para.Add("ParentOBJ", "");
                }
                case_data.AddData(state_value, _record_para);
            }
        }
        /// <summary>
        /// 根据状态数据初始化状态对象
        /// </summary>
        /// <param name="table_row">当前状态信息，取为行数，若方法在列方向设置状态，在此使用“状态值”取值</param>
        /// <param name="state_value">状态对象唯一名称，这里默认物体名称无重复，一个物体只有一行状态信息，</param>
        public void InitState(string excel_name, int table_row, string state_value)
        {
            // Without StateStorage there is nowhere to write, so the call only logs and returns.
            if (StateStorage == null)
            {
                Debug.LogError("State_SetOBJParent类结构中， StateStorage状态数据结构参数未初始化！");
                return;
            }

            GameObject _this_obj = null;
            //检查物体列表中是否有名称为state_value的物体
            if (!OBJDic.TryGetValue(state_value, out _this_obj))
            {
                try
                {
                    _this_obj = GameObject.Find(state_value);
                    if (_this_obj == null) throw new System.NullReferenceException(state_value);
                    OBJDic.Add(state_value, _this_obj);
                }
                catch
                {
                    Debug.Log("出现此类情况可能由于StateControl.json数据与当前模型不匹配，建议手动删除该文件及StateIndex.json，并且重新生成时间位置信息");
                    Debug.LogError("State_SetOBJParent类结构中，物体在场景中找不到，名称为：" + state_value);
                    return;
                }
            }

            // Captures the object's current parent as the row's starting state, in the same shape
            // as the case record.
            Hashtable _state_para = new Hashtable();
            Transform _parent_trans = _this_obj.transform.parent;
            GameObject _parent_GO = _parent_trans != null ? _parent_trans.gameObject : null;
            _state_para.Add("SetOBJ", _this_obj.name);
            if (_parent_GO != null)
            {
                _state_para.Add("ParentOBJ", _parent_GO.name);
            }
            else
            {
                _state_para.Add("ParentOBJ", "");
            }
            //为该状态值添加数据
            StateStorage.AddData(excel_name, table_row, state_value, _state_para);
        }
        /// <summary>
        /// 添加状态组件
        /// </summary>
        /// <param name="table_row">当前状态信息，取为行数，若方法在列方向设置状态，在此使用“状态值”取值</param>
        /// <param name="state_value">状态对象唯一名称，这里默认物体名称无重复，一个物体只有一行状态信息，</param>
        /// <param name="state_para">状态参数值</param>
        public void AddState(string excel_name, int table_row, string state_value, Hashtable state_para)
        {
            if (StateStorage == null)
            {
                Debug.LogError("State_SetOBJParent类结构中， StateStorage状态数据结构参数未初始化！");
                return;
            }

            GameObject _this_obj = null;
            // Looks the object up and caches it, so a later SetState for this name takes the
            // cached branch.
            if (!OBJDic.ContainsKey(state_value))//检查物体列表中是否有名称为state_value的物体
            {
                try
                {
                    _this_obj = GameObject.Find(state_value);
                    if (_this_obj != null) OBJDic.Add(state_value, _this_obj);
                }
                catch
                {
                    Debug.LogError("State_SetOBJParent类结构中，物体在场景中找不到，名称为：" + state_value);
                    return;
                }
            }

            Hashtable _state_para = new Hashtable();
            // Both keys are copied from state_para unchanged and unconverted, so SetState later
            // calls ToString on whatever was stored under ParentOBJ.
            _state_para.Add("SetOBJ", state_para["SetOBJ"]);
            _state_para.Add("ParentOBJ", state_para["ParentOBJ"]);
            //为该状态值添加数据
            StateStorage.AddData(excel_name, table_row, state_value, _state_para);
        }
        /// <summary>
        /// 设置当前状态，按记录的父物体名称设置物体的父子关系
        /// </summary>
        /// <param name="state_value">状态对象唯一名称，这里默认物体名称无重复，一个物体只有一行状态信息</param>
        public void SetState(string excel_name, int table_row, string state_value)
        {
            bool _data_is_right = true;
            // StateStorage is not checked here and must already be set. If _data_is_right comes
            // back false, no entry exists for this row and state value.
            Hashtable _case_hashtable = StateStorage.GetHashData(excel_name, table_row, state_value, ref _data_is_right);
            if (_data_is_right)
            {
                GameObject _this_obj = null;
                //检查物体列表中是否有名称为state_value的物体
                if (OBJDic.TryGetValue(state_value, out _this_obj))
                {
                    // Uses the same rule as CaseInit: "" detaches the object, and any other name
                    // is resolved through OBJDic and becomes the parent.
                    string _parent_name = _case_hashtable["ParentOBJ"].ToString();
                    //父馈该物体
                    if (_parent_name == "")
                    {
                        _this_obj.transform.parent = null;
                    }
                    else//添加父物体
                    {
                        GameObject _parent_obj;
                        if (!OBJDic.TryGetValue(_parent_name, out _parent_obj))
                        {
                            _parent_obj = GameObject.Find(_parent_name);
                            if (_parent_obj != null) OBJDic.Add(_parent_name, _parent_obj);
                        }
                        if (_parent_obj == null)
                        {
                            Debug.LogError("State_SetOBJParent类结构中，物体在场景中找不到，名称为：" + _parent_name);
                            return;
                        }
                        _this_obj.transform.parent = _parent_obj.transform;
                    }
                }
                else//如果不存在则新建一个Dictionary
                {
                    // This is the first time the name is seen. The catch message includes the
                    // exception text, so a failed lookup and a failed assignment can be told
                    // apart.
                    try
                    {
                        _this_obj = GameObject.Find(state_value);
                        if (_this_obj != null) OBJDic.Add(state_value, _this_obj);
                        string _parent_name = _case_hashtable["ParentOBJ"].ToString();
                        //父馈该物体
                        if (_parent_name == "")
                        {
                            _this_obj.transform.parent = null;
                        }
                        else//添加父物体
                        {
                            GameObject _parent_obj;
                            if (!OBJDic.TryGetValue(_parent_name, out _parent_obj))
                            {
                                _parent_obj = GameObject.Find(_parent_name);
                                if (_parent_obj != null) OBJDic.Add(_parent_name, _parent_obj);
                            }
                            _this_obj.transform.parent = _parent_obj.transform;
                        }
                    }
                    catch (System.Exception ex)
                    {
                        Debug.Log("出现此类情况可能由于StateControl.json数据与当前模型不匹配，建议手动删除该文件及StateIndex.json，并且重新生成时间位置信息");
                        Debug.LogError("State_SetOBJParent类结构中，物体在场景中找不到，名称为：" + state_value + "--" + ex.Message);
                    }
                }
            }
            else
            {
                // With no stored entry, the hierarchy is left as it is and only a hint is logged.
                Debug.Log("不要着急O(∩_∩)O~，出现此类信息是因为该案例生成时间位置信息中自动增加了状态信息，" + "而因为该信息是中间加入的，开始的地方未记录，所以重新运行一下Unity，勾选生成位置信息，点击【开始】，这样就完成了，" + "State_SetOBJParent类（设置父子关系）状态设置错误，状态索引:" + state_value + "！");
            }
        }
        #endregion
    }
}
