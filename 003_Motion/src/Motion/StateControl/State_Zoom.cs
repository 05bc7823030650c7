/*
 * Records and restores the local scale of one or more objects named in a single state value, with
 * the names joined by "~". The scales are packed into one "Value" string, with objects separated
 * by "~" and axes by ",", so the n-th scale belongs to the n-th name. CaseInit is empty, so zoom
 * is kept only in StateStorage rows.
 */
using Motion.MotionPlatform;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
namespace Motion.StateControl
{
    public class State_Zoom:IStateInsterface
    {
        #region 信息存储器
        public StateDataUnit StateStorage { get; set; }
        public void ParaInit(List<string> state_value_list) { }
        public void CaseInit(StateCaseDataUnit case_data, string state_value, bool is_set_state)
        {

        }
        /// <summary>
        /// 根据状态数据初始化状态对象
        /// </summary>
        /// <param name="table_row">当前状态信息，取为行数，若方法在列方向设置状态，在此使用“状态值”取值</param>
        /// <param name="state_value">状态对象唯一名称，多个物体名称以“~”分隔</param>
        public void InitState(string excel_name, int table_row, string state_value)
        {
            if(StateStorage == null)
            {
                Debug.LogError("State_Zoom类结构中， StateStorage状态数据结构参数未初始化！");
                return;
            }
            Hashtable _state_para = new Hashtable();
            // Example: state_value "A~B" with scales (1,1,1) and (2,0.5,1) builds
            // "1,1,1~2,0.5,1~", and the trailing "~" is cut below to give "1,1,1~2,0.5,1". An
            // object that is not found adds an empty part, so later scales keep their positions.
            string[] _obj_array = state_value.Split('~');
            string _zoom_value = "";
            for (int i = 0; i < _obj_array.Length; i++)
            {
                GameObject _i_obj = GameObject.Find(_obj_array[i]);
                if (_i_obj != null)
                {
                    _zoom_value += _i_obj.transform.localScale.x + "," +
                                   _i_obj.transform.localScale.y + "," +
                                   _i_obj.transform.localScale.z + "~";
                }
                else
                {
                    Debug.LogError("State_Zoom类结构中， " + _obj_array[i] + "，该物体在场景中不存在！");
                    _zoom_value += "~";
                }
            }
            // Every name, found or not, ends its part with "~", so the string is not empty here;
            // this check keeps Substring from ever being called on an empty one.
            if (_zoom_value.Length > 0)
            {
                _zoom_value = _zoom_value.Substring(0, _zoom_value.Length - 1);
            }
            _state_para.Add("Value", _zoom_value);
            //为该状态值添加数据
            StateStorage.AddData(excel_name, table_row,state_value,_state_para);
        }
        /// <summary>
        /// 添加状态组件
        /// </summary>
        /// <param name="table_row">当前状态信息，取为行数，若方法在列方向设置状态，在此使用“状态值”取值</param>
        /// <param name="state_value">状态对象唯一名称，多个物体名称以“~”分隔</param>
        /// <param name="state_para">状态参数值</param>
        public void AddState(string excel_name, int table_row, string state_value, Hashtable state_para)
        {
            if (StateStorage == null)
            {
                Debug.LogError("State_Zoom类结构中， StateStorage状态数据结构参数未初始化！");
                return;
            }
            //为该状态值添加数据
            StateStorage.AddData(excel_name,table_row, state_value, state_para);
        }
        /// <summary>
        /// 设置当前状态，按记录的缩放值设置物体的缩放
        /// </summary>
        /// <param name="state_value">状态对象唯一名称，多个物体名称以“~”分隔</param>
        public void SetState(string excel_name, int table_row, string state_value)
        {
            // StateStorage is not checked here. When no entry exists for the row, there is no else
            // branch, so the scales stay unchanged and nothing is logged.
            bool _data_is_right = true;
            Hashtable _state_para = StateStorage.GetHashData(excel_name, table_row, state_value, ref _data_is_right);
            if (_data_is_right)
            {
                // Names and scales are paired by position, and each scale part splits into x, y
                // and z, for example "2,0.5,1" gives (2, 0.5, 1).
                string[] _obj_array = state_value.Split('~');
                string[] _zoom_array = _state_para["Value"].ToString().Split('~');
                for(int i = 0; i < _obj_array.Length; i++)
                {
                    GameObject _i_obj = GameObject.Find(_obj_array[i]);
                    string[] _i_zoom_array = _zoom_array[i].Split(',');
                    if(_i_obj != null)
                    {
                        Vector3 _i_value = Vector3.zero;
                        // If a part does not parse, such as the empty part of an object not found
                        // when recorded, the error is logged and the scale is left unchanged.
                        try
                        {
                            _i_value = new Vector3(float.Parse(_i_zoom_array[0]), float.Parse(_i_zoom_array[1]), float.Parse(_i_zoom_array[2]));
                            _i_obj.transform.localScale = _i_value;
                        }
                        catch
                        {
                            Debug.LogError("State_Zoom类结构中， " + _obj_array[i] + "，该物体在场景中不存在！");
                        }
                    }
                    else
                    {
                        Debug.LogError("State_Zoom类结构中， " + _obj_array[i] + "，该物体在场景中不存在！");
                    }
                }
            }
        }
        #endregion
    }
}
