/*
 * Stores and replays a scroll list's Show flag for each sheet row through StateStorage; when Show
 * reads as true, replay hands the whole stored table to ScrollData.LoadFromState. The case-level
 * methods are empty, so this type keeps no per-case record.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Motion.MotionPlatform;
using Blueprint.Data;
using static PanelManager;
using Motion.StateControl;

namespace Motion.StateControl
{
    public class State_ScrollView : IStateInsterface
    {
        public StateDataUnit StateStorage { get; set; }

        public State_ScrollView()
        {
        }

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
                Debug.LogError("State_ScrollView类结构中， StateStorage状态数据结构参数未初始化！");
                return;
            }

            Hashtable state_para = new Hashtable();
            // Show is stored as the string "false", not a bool; SetState compares text, so either
            // form works.
            state_para.Add("Show", "false");
            StateStorage.AddData(excel_name, table_row, state_value, state_para);
        }

        public void AddState(string excel_name, int table_row, string state_value, Hashtable state_para)
        {
            if (StateStorage == null)
            {
                Debug.LogError("State_ScrollView类结构中， StateStorage状态数据结构参数未初始化！");
                return;
            }

            // The caller's table goes to AddData unchanged, without normalising Show, so any extra
            // keys reach LoadFromState later.
            StateStorage.AddData(excel_name, table_row, state_value, state_para);
        }

        public void SetState(string excel_name, int table_row, string state_value)
        {
            Boolean is_right = true;
            Hashtable state_para = StateStorage.GetHashData(excel_name, table_row, state_value, ref is_right);
            // A missing record (is_right false) is passed over without any log.
            if (is_right == true)
            {
                if (state_para.ContainsKey("Show") == true)
                {
                    // Case-insensitive text test: bool true gives "True" and the string "true"
                    // both become "TRUE"; anything else, including false, loads nothing.
                    if (state_para["Show"].ToString().ToUpper() == "TRUE")
                    {
                        ScrollData.LoadFromState(state_value, state_para);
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
