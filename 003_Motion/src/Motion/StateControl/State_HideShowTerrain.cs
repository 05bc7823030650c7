/*
 * Shows or hides a named terrain by enabling or disabling its Terrain component and its Collider,
 * and records or restores that choice as an "IsHide" flag. As with object visibility, a flag is
 * kept per case through CaseInit or per table row in StateStorage through InitState, AddState and
 * SetState. All methods share one name-to-object cache, so each name is searched in the scene until
 * it is found.
 * StateStorage must be assigned before InitState or AddState will store anything; otherwise they
 * log an error and return.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Motion.MotionPlatform;
using Blueprint.Data;

namespace Motion.StateControl
{
    public class State_HideShowTerrain : IStateInsterface
    {
        public StateDataUnit StateStorage { get; set; }

        /// <summary>
        /// Maps each scene name to its GameObject. It is filled lazily by every method and never
        /// emptied here.
        /// </summary>
        private Dictionary<String, GameObject> CameraDic = new Dictionary<string, GameObject>();


        /// <summary>
        /// Does nothing; the value list is ignored.
        /// </summary>
        public void ParaInit(List<string> state_value_list)
        {
           
        }

        /// <summary>
        /// With is_set_state true, this applies the case's stored IsHide to the terrain. With
        /// false, it reads the terrain's current state into case_data. When the case has no entry
        /// for the name, the applying branch only logs a hint and returns.
        /// </summary>
        public void CaseInit(StateCaseDataUnit case_data, string state_value, bool is_set_state)
        {
            if (is_set_state)
            {
                bool is_success = true;
                Hashtable state_para = case_data.GetHashData(state_value, ref is_success);

                if (is_success)
                {
                    GameObject obj = null;

                    if (CameraDic.TryGetValue(state_value, out obj) && obj != null)
                    {
                        if (obj.GetComponent<Terrain>() != null)
                        {
                            // Terrain.enabled = !IsHide. For example, a stored value of true
                            // converts to true, so the terrain is disabled; a stored false enables
                            // it. An object without a Terrain component is left alone.
                            obj.GetComponent<Terrain>().enabled = !Motion_Compute.BoolConversion(state_para["IsHide"].ToString(), ref is_success);
                        }

                        if (obj.GetComponent<Collider>() != null)
                        {
                            obj.GetComponent<Collider>().enabled = !Motion_Compute.BoolConversion(state_para["IsHide"].ToString(), ref is_success);
                        }
                    }
                    else
                    {
                        try
                        {
                            // A name not yet cached is looked up and cached before use. Any
                            // exception while looking it up or using it is caught and only logged,
                            // so the case goes on without it.
                            obj = GameObject.Find(state_value);
                            CameraDic[state_value] = obj;

                            if (obj.GetComponent<Terrain>() != null)
                            {
                                obj.GetComponent<Terrain>().enabled = !Motion_Compute.BoolConversion(state_para["IsHide"].ToString(), ref is_success);
                            }

                            if (obj.GetComponent<Collider>() != null)
                            {
                                obj.GetComponent<Collider>().enabled = !Motion_Compute.BoolConversion(state_para["IsHide"].ToString(), ref is_success);
                            }
                        }
                        catch
                        {
                            Debug.Log("出现此类情况可能由于CaseStateControl.json数据与当前模型不匹配，建议手动删除该文件及CaseStateIndex.json，并且重新生成时间位置信息");
                            Debug.LogError("State_HideShow类结构中，物体在场景中找不到，名称为：" + state_value);
                        }
                    }
                }
                else
                {
                    Debug.Log("出现此类情况一般由于生成时间信息产生，是由于CaseStateIndex中自动增加了新的状态记录，而新数据在CaseStateControl.json中并未记录，请再生成时间位置信息，State_HideShow类（控制物体隐藏显示）状态设置错误，状态索引:" + state_value + "！");
                    return;
                }
            }
            else
            {
                // Recording branch: it takes the terrain's present state and appends it to the
                // case, with nothing stored needed beforehand.
                GameObject obj = null;

                // 如果CameraDic里面没有该key，则说明是运行时增加的状态，判断这个状态元素是不是在场景中，在的话，就加进去
                if (!CameraDic.TryGetValue(state_value, out obj))
                {
                    try
                    {
                        obj = GameObject.Find(state_value);
                        CameraDic.Add(state_value, obj);
                    }
                    catch
                    {
                        Debug.Log("出现此类情况可能由于CaseStateControl.json数据与当前模型不匹配，建议手动删除该文件及CaseStateIndex.json，并且重新生成时间位置信息");
                        Debug.LogError("State_HideShow类结构中，物体在场景中找不到，名称为：" + state_value);
                        return;
                    }
                }

                Hashtable state_para = new Hashtable();

                // 添加新的状态前，判断object是不是为空
                if (obj == null)
                {
                    Debug.Log("出现此类情况可能由于该物体是标记物体，是在运行过程中动态生成的物体，建议对该物体不要进行隐藏显示功能");
                    Debug.LogError(state_value + "物体在场景中不存在" + obj);
                    return;
                }

                // The flag comes from the Terrain component only. A disabled Terrain records true,
                // an enabled one records false, and an object with no Terrain is recorded as false
                // (visible).
                if (obj.GetComponent<Terrain>() != null)
                {
                    state_para.Add("IsHide", !obj.GetComponent<Terrain>().enabled);
                }
                else
                {
                    state_para.Add("IsHide", false);
                }

                case_data.AddData(state_value, state_para);
            }
        }
           
        /// <summary>
        /// Records the terrain's current IsHide for row table_row of excel_name into StateStorage,
        /// using the same Terrain rule as the recording branch of CaseInit.
        /// </summary>
        public void InitState(string excel_name, int table_row, string state_value)
        {
            if (StateStorage == null)
            {
                Debug.LogError("State_HideShow类结构中， StateStorage状态数据结构参数未初始化！");
                return;
            }

            GameObject obj = null;

            if (!CameraDic.TryGetValue(state_value, out obj))
            {
                try
                {
                    obj = GameObject.Find(state_value);
                    CameraDic.Add(state_value, obj);
                }
                catch
                {
                    Debug.Log("出现此类情况可能由于StateControl.json数据与当前模型不匹配，建议手动删除该文件及StateIndex.json，并且重新生成时间位置信息");
                    Debug.LogError("State_HideShow类结构中，物体在场景中找不到，名称为：" + state_value);
                    return;
                }
            }

            if (obj == null)
            {
                Debug.LogError("State_HideShow类结构中，物体在场景中找不到，名称为：" + state_value);
                return;
            }

            Hashtable state_para = new Hashtable();

            if (obj.GetComponent<Terrain>() != null)
            {
                state_para.Add("IsHide", !obj.GetComponent<Terrain>().enabled);
 
            }
            else
            {
                state_para.Add("IsHide", false);
            }

            StateStorage.AddData(excel_name, table_row, state_value, state_para);
        }

        /// <summary>
        /// Stores a caller-supplied IsHide for a row without reading the scene. The name is looked
        /// up only to cache it. Only the IsHide key is copied, and a missing key is stored as null.
        /// </summary>
        public void AddState(string excel_name, int table_row, string state_value, Hashtable state_para)
        {
            if (StateStorage == null)
            {
                Debug.LogError("State_HideShow类结构中， StateStorage状态数据结构参数未初始化！");
                return;
            }

            GameObject obj = null;

            // 如果CameraDic里面没有该key，则说明是运行时增加的状态，判断这个状态元素是不是在场景中，在的话，就加进去
            if (!CameraDic.ContainsKey(state_value))
            {
                try
                {
                    obj = GameObject.Find(state_value);
                    CameraDic.Add(state_value, obj);
                }
                catch
                {
                    Debug.LogError("State_HideShow类结构中，物体在场景中找不到，名称为：" + state_value);
                    return;
                }
            }

            Hashtable add_state_para = new Hashtable();

            add_state_para.Add("IsHide", state_para["IsHide"]);

            StateStorage.AddData(excel_name, table_row, state_value, add_state_para);
        }

        /// <summary>
        /// Restores the IsHide stored for (excel_name, table_row, state_value) by setting
        /// Terrain.enabled and Collider.enabled to its negation. When the row has no entry for the
        /// name, it logs a hint and changes nothing.
        /// </summary>
        public void SetState(string excel_name, int table_row, string state_value)
        {
            bool is_success = true;

            Hashtable state_para = StateStorage.GetHashData(excel_name, table_row, state_value, ref is_success);

            if (is_success)
            {
                GameObject obj = null;

                // Cached names are applied and the method returns at once. The lookup below runs
                // only while a name has not been found.
                if (CameraDic.TryGetValue(state_value, out obj) && obj != null)
                {
                    if (obj.GetComponent<Terrain>() != null)
                    {
                        obj.GetComponent<Terrain>().enabled = !Motion_Compute.BoolConversion(state_para["IsHide"].ToString(), ref is_success);
                    }

                    if (obj.GetComponent<Collider>() != null)
                    {
                        obj.GetComponent<Collider>().enabled = !Motion_Compute.BoolConversion(state_para["IsHide"].ToString(), ref is_success);
                    }

                    return;
                }
                else
                {
                    try
                    {
                        obj = GameObject.Find(state_value);
                        CameraDic[state_value] = obj;

                        if (obj.GetComponent<Terrain>() != null)
                        {
                            obj.GetComponent<Terrain>().enabled = !Motion_Compute.BoolConversion(state_para["IsHide"].ToString(), ref is_success);
                        }

                        if (obj.GetComponent<Collider>() != null)
                        {
                            obj.GetComponent<Collider>().enabled = !Motion_Compute.BoolConversion(state_para["IsHide"].ToString(), ref is_success);
                        }
                    }
                    catch
                    {
                        Debug.Log("出现此类情况可能由于StateControl.json数据与当前模型不匹配，建议手动删除该文件及StateIndex.json，并且重新生成时间位置信息");
                        Debug.LogError("State_HideShow类结构中，摄像机在场景中找不到，名称为：" + state_value);
                        return;
                    }
                }
            }
            else
            {
                // 如果找不到则代表该案例相关的案例数据没有在生成时间位置信息时，生成相关状态数据
                Debug.Log("不要着急O(∩_∩)O~，出现此类信息是因为该案例生成时间位置信息中自动增加了状态信息，而因为该信息是中间加入的，开始的地方未记录，所以重新运行一下Unity，勾选生成位置信息，点击【开始】，这样就完成了，State_HideShow类（控制摄像机的View大小）状态设置错误，状态索引:" + state_value + "！");
                
            }
        }

    }
}
