/*
 * Stores and replays chart panel states for the state system. InitState records an empty Index, so
 * nothing is restored for that row, and AddState stores the table it is given. SetState hands a
 * stored table with a non-empty Index to PanelManager, unless its Disappear entry reads true.
 */
using System.Collections.Generic;
using System;
using System.Collections;
using UnityEngine;

namespace Motion.StateControl
{
    /// <summary>
    /// 描述：图表状态解析类，负责解析图表状态类型
    /// </summary>
    public class State_Diagram : IStateInsterface
    {
        /// <summary>
        /// Must be set before InitState or AddState, which log an error and return when it is null.
        /// </summary>
        public StateDataUnit StateStorage
        {
            get;
            set;
        }

        /// <summary>
        /// Charts need no per-value or per-case setup, so this and CaseInit do nothing.
        /// </summary>
        public void ParaInit(List<string> state_value_list)
        {
        }

        public void CaseInit(StateCaseDataUnit case_data, string state_value, bool is_set_state)
        {

        }

        public void InitState(string excel_name, int table_row, string state_value)
        {
            if (StateStorage == null)
            {
                Debug.LogError("State_Panel类结构中， StateStorage状态数据结构参数未初始化！");
                return;
            }
            Hashtable state_para = new Hashtable();
            state_para.Add("Index", string.Empty);
            StateStorage.AddData(excel_name, table_row, state_value, state_para);
        }

        public void AddState(string excel_name, int table_row, string state_value, Hashtable state_para)
        {
            if (StateStorage == null)
            {
                Debug.LogError("State_Panel类结构中， StateStorage状态数据结构参数未初始化！");
                return;
            }
            StateStorage.AddData(excel_name, table_row, state_value, state_para);
        }
        /// <summary>
        /// 逻辑：判断哈希表中是否存在Index键值
        ///       对索引值进行判断，看是发生改变
        ///       若改变，则判断是否存在Disappear关键值。
        /// </summary>
        /// <param name="excel_name"></param>
        /// <param name="table_row"></param>
        /// <param name="state_value"></param>
        public void SetState(string excel_name, int table_row, string state_value)
        {
            bool isSuccess = true;
            Hashtable panleHashDatas = StateStorage.GetHashData(excel_name, table_row, state_value, ref isSuccess);
            if (isSuccess)
            {
                if (panleHashDatas.ContainsKey("Index"))
                {
                    if(panleHashDatas["Index"].ToString()!=string.Empty)
                    {
                        // Disappear is compared in upper case, so both "true" and "TRUE" skip
                        // loading the panel.
                        if(panleHashDatas.ContainsKey("Disappear")&&panleHashDatas["Disappear"].ToString().ToUpper()=="TRUE")
                        {
                            return;
                        }
                        // Passes the state value and the whole table through, so PanelData can
                        // rebuild the panel from them.
                        PanelManager.PanelData.LoadFromState(state_value, panleHashDatas);
                    }
                }
                else
                {
                    return;
                }
            }
        }

    }
}
