/*
 * Snapshots every variable named in VariableManager._varList into a hashtable keyed by variable
 * name, and writes those values back on replay. CaseInit works on case data and the table methods
 * work on StateStorage rows. Both restore by looping over the current _varList, so a variable
 * added to the list after a snapshot was taken reads back as null from that snapshot.
 */
using System.Collections;
using System.Collections.Generic;
namespace Motion.StateControl
{
    public class State_Variables : IStateInsterface
    {
        #region 信息存储器
        public StateDataUnit StateStorage { get; set; }
        /// <summary>
        /// Does nothing, because the variable names come from VariableManager._varList.
        /// </summary>
        public void ParaInit(List<string> state_value_list) { }
        public void CaseInit(StateCaseDataUnit case_data, string state_value, bool is_set_state)
        {
            if (is_set_state)
            {
                bool _data_is_right = true;
                Hashtable _case_hashtable = case_data.GetHashData(state_value, ref _data_is_right);
                if (_data_is_right)
                {
                    //读取变量信息
                    foreach (string _var_name in VariableManager._varList)
                    {
                        // A Hashtable returns null for a missing key, so a variable absent from
                        // the snapshot is set to null rather than skipped. The third argument is
                        // false on every restore.
                        VariableManager.SetValue(_var_name, _case_hashtable[_var_name], false);
                    }
                }
                else
                {
                    UnityEngine.Debug.Log("不要着急O(∩_∩)O~，出现此类信息是因为该案例生成时间位置信息中自动增加了状态信息，" + "而因为该信息是中间加入的，开始的地方未记录，所以重新运行一下Unity，勾选生成位置信息，点击【开始】，这样就完成了，" + "State_Variables类（变量记录）状态设置错误，状态索引:" + state_value + "！");
                    return;
                }
            }
            else
            {
                //记录变量信息
                Hashtable _Var_hashtable = new Hashtable();
                // The recording path writes one entry per listed variable. For example, the list
                // [Speed, Open] gives {Speed: current value of Speed, Open: current value of
                // Open}.
                foreach (string _var_name in VariableManager._varList)
                {
                    _Var_hashtable.Add(_var_name, VariableManager.GetValue(_var_name));
                }
                case_data.AddData(state_value, _Var_hashtable);
            }
        }
        /// <summary>
        /// 根据状态数据初始化状态对象
        /// </summary>
        /// <param name="table_row">当前状态信息，取为行数，若方法在列方向设置状态，在此使用“状态值”取值</param>
        /// <param name="state_value">状态对象唯一名称</param>
        public void InitState(string excel_name, int table_row, string state_value)
        {
            if(StateStorage == null)
            {
                UnityEngine.Debug.LogError("State_Variables类结构中， StateStorage状态数据结构参数未初始化！");
                return;
            }
            Hashtable _state_para = new Hashtable();
            // The row's starting state is each listed variable's current value.
            foreach (string _var_name in VariableManager._varList)
            {
                _state_para.Add(_var_name, VariableManager.GetValue(_var_name));
            }
            //为该状态值添加数据
            StateStorage.AddData(excel_name, table_row, state_value, _state_para);
        }
        /// <summary>
        /// 添加状态组件
        /// </summary>
        /// <param name="table_row">当前状态信息，取为行数，若方法在列方向设置状态，在此使用“状态值”取值</param>
        /// <param name="state_value">状态对象唯一名称</param>
        /// <param name="state_para">状态参数值</param>
        public void AddState(string excel_name, int table_row, string state_value, Hashtable state_para)
        {
            if (StateStorage == null)
            {
                UnityEngine.Debug.LogError("State_Variables类结构中， StateStorage状态数据结构参数未初始化！");
                return;
            }
            Hashtable _state_para = new Hashtable();
            // Takes only the names in _varList from state_para, so extra keys are dropped and
            // missing ones are stored as null.
            foreach (string _var_name in VariableManager._varList)
            {
                _state_para.Add(_var_name, state_para[_var_name]);
            }
            //为该状态值添加数据
            StateStorage.AddData(excel_name, table_row, state_value, _state_para);
        }
        /// <summary>
        /// 设置当前状态，将记录的变量值写回变量管理器
        /// </summary>
        /// <param name="state_value">状态对象唯一名称</param>
        public void SetState(string excel_name, int table_row, string state_value)
        {
            bool _data_is_right = true;
            // StateStorage is not checked here and must already be set before SetState is called.
            Hashtable _Var_hashtable = StateStorage.GetHashData(excel_name, table_row, state_value, ref _data_is_right);
            if (_data_is_right)
            {
                //读取变量信息
                foreach (string _var_name in VariableManager._varList)
                {
                    VariableManager.SetValue(_var_name, _Var_hashtable[_var_name], false);
                }
            }
            else
            {
                // With no stored entry, no variable is changed and only a hint is logged.
                UnityEngine.Debug.Log("不要着急O(∩_∩)O~，出现此类信息是因为该案例生成时间位置信息中自动增加了状态信息，" + "而因为该信息是中间加入的，开始的地方未记录，所以重新运行一下Unity，勾选生成位置信息，点击【开始】，这样就完成了，" + "State_Variables类（变量记录）状态设置错误，状态索引:" + state_value + "！");
            }
        }
        #endregion
    }
}
