/*
 * Shows or hides a named scene object by switching its Renderer and Collider together, and records
 * or restores that choice as an "IsHide" flag. A flag is kept in one of two places: per case in a
 * StateCaseDataUnit through CaseInit, or per table row in StateStorage, keyed by table name, row
 * and object name, through InitState, AddState and SetState. All methods share one name-to-object
 * cache, so GameObject.Find runs again only while a name has not been found. StateStorage must be
 * assigned before InitState or AddState will store anything.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Motion.MotionPlatform;
using Blueprint.Data;

namespace Motion.StateControl
{
    public class State_HideShow : IStateInsterface
    {
        public StateDataUnit StateStorage { get; set; }

        /// <summary>
        /// Maps each scene name to its GameObject. Every method fills it on first use and nothing
        /// here removes entries, so a name is searched in the scene until it is found.
        /// </summary>
        private Dictionary<String, GameObject> CameraDic = new Dictionary<string, GameObject>();


        /// <summary>
        /// Does nothing; the value list is ignored.
        /// </summary>
        public void ParaInit(List<string> state_value_list)
        {
           
        }

        /// <summary>
        /// With is_set_state true, this applies the case's stored IsHide to the object. With false,
        /// it reads the object's current visibility and writes it into case_data under state_value.
        /// The applying branch logs a hint and returns when the case has no entry for the name,
        /// leaving the object as it is.
        /// </summary>
        public void CaseInit(StateCaseDataUnit case_data, string state_value, bool is_set_state)
        {
            if (is_set_state)
            {
                bool is_success = true;
                // is_success is passed by reference and checked below to tell whether the case
                // returned an entry for this name.
                Hashtable state_para = case_data.GetHashData(state_value, ref is_success);

                if (is_success)
                {
                    GameObject obj = null;

                    if (CameraDic.TryGetValue(state_value, out obj) && obj != null)
                    {
                        if (obj.GetComponent<Renderer>() != null)
                        {
                            // Renderer and Collider get the same value, enabled = !IsHide. A
                            // stored IsHide of true turns both off, so the object is neither drawn
                            // nor collided with; a stored false turns both on. A component the
                            // object lacks is skipped.
                            obj.GetComponent<Renderer>().enabled = !Motion_Compute.BoolConversion(state_para["IsHide"].ToString(), ref is_success);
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
                            // A name not yet cached is looked up in the scene and cached before
                            // the flag is applied. Any exception from the lookup or from using its
                            // result ends in the catch, which only logs, so the rest of the case
                            // goes on with this object unchanged.
                            obj = GameObject.Find(state_value);
                            CameraDic[state_value] = obj;

                            if (obj.GetComponent<Renderer>() != null)
                            {
                                obj.GetComponent<Renderer>().enabled = !Motion_Compute.BoolConversion(state_para["IsHide"].ToString(), ref is_success);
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
                // Recording branch: it reads the object's current visibility and appends it to the
                // case, with no data needed beforehand.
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

                // Visibility is read from the Renderer alone. A disabled Renderer records IsHide
                // true and an enabled one records false. An object without a Renderer is recorded
                // as false, so a later restore enables its Collider if it has one.
                if (obj.GetComponent<Renderer>() != null)
                {
                    state_para.Add("IsHide", !obj.GetComponent<Renderer>().enabled);
                }
                else
                {
                    state_para.Add("IsHide", false);
                }

                case_data.AddData(state_value, state_para);
            }
        }
           
        /// <summary>
        /// Records the object's current IsHide for row table_row of excel_name into StateStorage,
        /// using the same Renderer rule as the recording branch of CaseInit. The object is found
        /// and cached on first use.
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

            if (obj.GetComponent<Renderer>() != null)
            {
                state_para.Add("IsHide", !obj.GetComponent<Renderer>().enabled);
 
            }
            else
            {
                state_para.Add("IsHide", false);
            }

            StateStorage.AddData(excel_name, table_row, state_value, state_para);
        }

        /// <summary>
        /// Stores a caller-supplied IsHide for a row instead of reading it from the scene. The name
        /// is only looked up so that it gets into the cache. Only the IsHide key is copied, so
        /// other keys in state_para are dropped, and if IsHide is missing the Hashtable indexer
        /// gives null and null is stored.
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
        /// Restores the IsHide stored for (excel_name, table_row, state_value) by setting Renderer
        /// and Collider to !IsHide, as CaseInit does. When the row holds no entry for the name, it
        /// only logs a hint and leaves the object untouched.
        /// </summary>
        public void SetState(string excel_name, int table_row, string state_value)
        {
            bool is_success = true;

            // is_success is passed by reference and decides between applying the flag and logging
            // the hint below.
            Hashtable state_para = StateStorage.GetHashData(excel_name, table_row, state_value, ref is_success);

            if (is_success)
            {
                GameObject obj = null;

                // A cached name is applied straight away and the method returns. Only names not yet
                // found reach the scene lookup in the else branch.
                if (CameraDic.TryGetValue(state_value, out obj) && obj != null)
                {
                    if (obj.GetComponent<Renderer>() != null)
                    {
                        obj.GetComponent<Renderer>().enabled = !Motion_Compute.BoolConversion(state_para["IsHide"].ToString(), ref is_success);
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

                        if (obj.GetComponent<Renderer>() != null)
                        {
                            obj.GetComponent<Renderer>().enabled = !Motion_Compute.BoolConversion(state_para["IsHide"].ToString(), ref is_success);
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
