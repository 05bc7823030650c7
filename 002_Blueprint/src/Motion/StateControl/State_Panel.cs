/*
 * Records and replays which on-screen panel a step shows. Each row stores an Index entry, and
 * replay passes the whole table to PanelData.LoadFromState unless Index is empty or Disappear
 * reads true.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Motion;
using static PanelManager;

namespace Motion.StateControl
{
    /// <summary>
    /// 从Excel文件时域中读取面板数据，时域状态表中引用面板。
    /// Time:2014-2-17
    /// </summary>
    public class State_Panel : IStateInsterface
    {
        public State_Panel() {   }
        #region IStateInsterface 接口实现

        /// <summary>
        /// 状态存储变量
        /// </summary>
        public StateDataUnit StateStorage { get; set; }

        public void ParaInit(List<string> state_value_list)
        {
            
        }

        public void CaseInit(StateCaseDataUnit case_data, string state_value, bool is_set_state)
        {
            
        }
        /// <summary>
        /// 执行状态数据存储功能
        /// </summary>
        public void InitState(string excel_name, int table_row, string state_value)
        {
            if (StateStorage == null)
                Debug.LogError("State_Panel类结构中， StateStorage状态数据结构参数未初始化！");
            else
            {
                Hashtable hashtable_Init = new Hashtable();
                // An empty Index marks a row with no panel, so a freshly initialised row shows
                // nothing on replay.
                hashtable_Init.Add("Index", string.Empty);
                StateStorage.AddData(excel_name, table_row, state_value, hashtable_Init);
            }
        }

        public void AddState(string excel_name, int table_row, string state_value, Hashtable state_para)
        {
            if (StateStorage == null)
                Debug.LogError("State_Panel类结构中， StateStorage状态数据结构参数未初始化！");
            else
            {
                // The caller's table is stored as given. SetState later acts on it only if it has
                // a non-empty Index entry.
                StateStorage.AddData(excel_name, table_row, state_value, state_para);
            }
        }

        /// <summary>
        /// 执行状态数据读取功能
        /// </summary>
        public void SetState(string excel_name, int table_row, string state_value)
        {
            bool is_right = true;
            Hashtable hash_in_data = StateStorage.GetHashData(excel_name, table_row, state_value, ref is_right);
            // A missing row, signalled by is_right false, is skipped without any log.
            if (is_right)
            {
                if (hash_in_data.ContainsKey("Index"))
                {
                    if (hash_in_data["Index"].ToString() != string.Empty)
                    {
                        // Disappear is compared with TRUE after ToUpper, so "true" or "True" also
                        // skip loading. Any other value, or no key at all, lets the panel load.
                        if (hash_in_data.ContainsKey("Disappear") && hash_in_data["Disappear"].ToString().ToUpper() == "TRUE")
                        {
                            return;
                        }
                        PanelData.LoadFromState(state_value, hash_in_data);
                    }
                }
                else
                {
                    return;
                }
            }
        }
        #endregion
    }
}
