/*
 * Records and restores the visibility of interface objects for step replay, keyed by object name.
 * CaseInit either registers a hidden default in the case data or applies a stored one; InitState
 * stores a hidden default per case, AddState stores the UGUIShow value given for a table row, and
 * SetState reads that value back and turns the object on or off. Every method looks the name up in
 * CameraDic first and searches the scene only on a miss.
 */
using System.Collections;
using System.Collections.Generic;
using Blueprint.framework.impl;
using Motion.MotionPlatform;
using UnityEngine;

namespace Motion.StateControl
{
    public class State_UGUI : IStateInsterface
    {
        /// <summary>
        /// Must be assigned before InitState, AddState or SetState; the first two log an error and
        /// store nothing when it is null.
        /// </summary>
        public StateDataUnit StateStorage { get; set; }

        /// <summary>
        /// Cache from state name to scene object, filled on first lookup and shared by all methods;
        /// the shown code never removes entries.
        /// </summary>
        private Dictionary<string, GameObject> CameraDic = new Dictionary<string, GameObject>();

        public State_UGUI() { }
        public void ParaInit(List<string> state_value_list)
        {
        }

        /// <summary>
        /// 用于流程仿真的初始状态控制
        /// </summary>
        /// <param name="case_data">流程状态控制的容器</param>
        /// <param name="state_value">告诉状态该去控制场景中的哪些元素</param>
        public void CaseInit(StateCaseDataUnit case_data, string state_value, bool is_set_state)
        {
            // With is_set_state the stored visibility is applied; without it the object is only
            // looked up and a hidden default is registered in case_data.
            if (is_set_state)
            {
                bool bResult = true;
                Hashtable HashDictionary = case_data.GetHashData(state_value, ref bResult);
                if (bResult)
                {
                    GameObject go = null;
                    if (CameraDic.TryGetValue(state_value, out go) && go != null)
                    {
                        // A cache hit skips the scene search; the stored UGUIShow value is turned
                        // to text and parsed by Motion_Compute.BoolConversion before SetActive.
                        go.SetActive(Motion_Compute.BoolConversion(HashDictionary["UGUIShow"].ToString(), ref bResult));
                    }
                    else
                    {
                        // Any exception while finding, caching or toggling the object is caught
                        // and logged, so it does not leave this method.
                        try
                        {
                            go = UGUITools.Find(state_value);
                            CameraDic[state_value] = go;
                            go.SetActive(Motion_Compute.BoolConversion(HashDictionary["UGUIShow"].ToString(), ref bResult));
                        }
                        catch
                        {
                            Debug.Log("出现此类情况可能由于StateControl.json数据与当前模型不匹配，建议手动删除该文件及StateIndex.json，并且重新生成时间位置信息");
                            Debug.LogError("State_Animator类结构中，摄像机在场景中找不到，名称为：" + state_value);
                        }
                    }
                }
                else
                {
                    Debug.Log("出现此类情况一般由于生成时间信息产生，是由于CaseStateIndex中自动增加了新的状态记录，而新数据在CaseStateControl.json中并未记录，请再生成时间位置信息，" + "State_HideShow类（控制物体隐藏显示）状态设置错误，状态索引:" + state_value + "！");
                }
            }
            else
            {
                GameObject go = null;
                if (!CameraDic.TryGetValue(state_value, out go))
                {
                    try
                    {
                        go = UGUITools.Find(state_value);
                        CameraDic.Add(state_value, go);
                    }
                    catch
                    {
                        Debug.Log("出现此类情况可能由于StateControl.json数据与当前模型不匹配，建议手动删除该文件及StateIndex.json，并且重新生成时间位置信息");
                        Debug.LogError("State_Animator类结构中，物体在场景中找不到，名称为：" + state_value);
                        return;
                    }
                }

                Hashtable dic = new Hashtable();
                dic.Add("UGUIShow", false);

                // The default entry marks the object as hidden.
                case_data.AddData(state_value, dic);
            }
        }

        /// <summary>
        /// 初始化案例仿真过程中状态设置需要的参数（每个案例只初始化一遍）
        /// </summary>
        /// <param name="excel_name">案例名</param>
        /// <param name="table_row">表格行号</param>
        /// <param name="state_value">当前状态值</param>
        public void InitState(string excel_name, int table_row, string state_value)
        {
            if (this.StateStorage == null)
            {
                Debug.LogError("State_UGUI类结构中， StateStorage状态数据结构参数未初始化！");
            }
            else
            {
                GameObject go = null;
                if (!CameraDic.TryGetValue(state_value, out go))
                {
                    try
                    {
                        go = UGUITools.Find(state_value);
                        CameraDic.Add(state_value, go);
                    }
                    catch
                    {
                        Debug.Log("出现此类情况可能由于StateControl.json数据与当前模型不匹配，建议手动删除该文件及StateIndex.json，并且重新生成时间位置信息");
                        Debug.LogError("State_Animator类结构中，物体在场景中找不到，名称为：" + state_value);
                        return;
                    }
                }

                //把此表相应的状态添加到状态设置容器(每个案例只添加一遍)
                Hashtable dic = new Hashtable();
                dic.Add("UGUIShow", false);
                this.StateStorage.AddData(excel_name, table_row, state_value, dic);
            }
        }

        /// <summary>
        /// 添加案例仿真过程中状态设置需要的参数
        /// </summary>
        /// <param name="excel_name">案例名</param>
        /// <param name="table_row">表格行号</param>
        /// <param name="state_value">当前状态值</param>
        /// <param name="state_para">当前状态的参数</param>
        public void AddState(string excel_name, int table_row, string state_value, Hashtable state_para)
        {
            if (this.StateStorage == null)
            {
                Debug.LogError("State_UGUI类结构中， StateStorage状态数据结构参数未初始化！");
            }
            else
            {
                GameObject go = null;
                // Only the presence of the name is checked; the object itself is not needed to
                // store the state.
                if (!CameraDic.ContainsKey(state_value))
                {
                    try
                    {
                        go = UGUITools.Find(state_value);
                        CameraDic.Add(state_value, go);
                    }
                    catch
                    {
                        Debug.LogError("State_Animator类结构中，物体在场景中找不到，名称为：" + state_value);
                        return;
                    }
                }

                // Only the UGUIShow key is copied from state_para into a new table, so other keys
                // the caller passes are not stored; an absent key stores false, the hidden default
                // that InitState also uses.
                Hashtable dic = new Hashtable();
                dic.Add("UGUIShow", state_para["UGUIShow"] ?? false);

                //把此表相应的状态添加到状态设置容器
                this.StateStorage.AddData(excel_name, table_row, state_value, dic);
            }
        }

        /// <summary>
        /// 动画仿真中的状态设置
        /// </summary>
        public void SetState(string excel_name, int table_row, string state_value)
        {
            bool bResult = true;
            // When GetHashData clears bResult, the object is left as it is and a hint is logged.
            Hashtable HashDictionary = StateStorage.GetHashData(excel_name, table_row, state_value, ref bResult);
            if (bResult)
            {
                GameObject go = null;
                if (CameraDic.TryGetValue(state_value, out go) && go != null)
                {
                    go.SetActive(Motion_Compute.BoolConversion(HashDictionary["UGUIShow"].ToString(), ref bResult));
                }
                else
                {
                    try
                    {
                        go = UGUITools.Find(state_value);
                        CameraDic[state_value] = go;
                        go.SetActive(Motion_Compute.BoolConversion(HashDictionary["UGUIShow"].ToString(), ref bResult));
                    }
                    catch
                    {
                        Debug.Log("出现此类情况可能由于StateControl.json数据与当前模型不匹配，建议手动删除该文件及StateIndex.json，并且重新生成时间位置信息");
                        Debug.LogError("State_Animator类结构中，摄像机在场景中找不到，名称为：" + state_value);
                    }
                }
            }
            else
            {
                Debug.Log("不要着急O(∩_∩)O~，出现此类信息是因为该案例生成时间位置信息中自动增加了状态信息，而因为该信息是中间加入的，开始的地方未记录，所以重新运行一下Unity，勾选生成位置信息，点击【开始】，这样就完成了，" + "State_HideShow类（控制摄像机的View大小）状态设置错误，状态索引:" + state_value + "！");
            }
        }
    }
}
