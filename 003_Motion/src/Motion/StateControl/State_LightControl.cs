/*
 * Turns named lights on or off through their Light component, and records or restores that state
 * as an "IsLightOn" flag. The flag keeps the Light's enabled value as it is, without inverting it.
 * It is kept per case through CaseInit or per table row in StateStorage through InitState,
 * AddState and SetState. A shared name-to-object cache means each light is searched in the scene
 * only once. Flags are converted back to bools with Motion_Compute.BoolConversion.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Blueprint.Data;
using Motion.MotionPlatform;


namespace Motion.StateControl
{
    public class State_LightControl : IStateInsterface
    {
        public StateDataUnit StateStorage { get; set; }

        /// <summary>
        /// Maps each light's scene name to its GameObject. It is filled lazily on first use and
        /// never emptied here.
        /// </summary>
        private Dictionary<String, GameObject> LightDic = new Dictionary<string, GameObject>();

        /// <summary>
        /// Does nothing; the value list is ignored.
        /// </summary>
        public void ParaInit(List<string> state_value_list)
        {

        }

        /// <summary>
        /// With is_set_state true, this applies the case's stored IsLightOn to the light. With
        /// false, it records the light's current enabled state into case_data. When the case has no
        /// entry for the name, it only logs a hint.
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

                    if (LightDic.TryGetValue(state_value, out obj))
                    {
                        // Light.enabled is set directly to the stored flag. A stored true switches
                        // the light on and a stored false switches it off.
                        obj.GetComponent<Light>().enabled = Motion_Compute.BoolConversion(state_para["IsLightOn"].ToString(), ref is_success);
                    }
                    else
                    {
                        // A name seen for the first time is looked up in the scene and cached
                        // before the flag is applied.
                        obj = GameObject.Find(state_value);
                        if (obj == null)
                        {
                            Debug.LogError("State_LightControl类结构中，物体在场景中找不到，名称为：" + state_value);
                            return;
                        }
                        LightDic.Add(state_value, obj);
                        obj.GetComponent<Light>().enabled = Motion_Compute.BoolConversion(state_para["IsLightOn"].ToString(), ref is_success);
                    }
                }
                else
                {
                    Debug.Log("不要着急O(∩_∩)O~，出现此类信息是因为该案例生成时间位置信息中自动增加了状态信息，而因为该信息是中间加入的，开始的地方未记录，所以重新运行一下Unity，勾选生成位置信息，点击【开始】，这样就完成了，State_LightControl类（灯光控制）状态设置错误，状态索引:" + state_value + "！");
                }
            }
            else
            {
                GameObject obj = null;

                // For recording, a light not yet cached is looked up. If the lookup throws, the
                // catch logs and returns before anything is written to the case.
                if (!LightDic.TryGetValue(state_value, out obj))
                {
                    try
                    {
                        obj = GameObject.Find(state_value);
                        if (obj == null) throw new NullReferenceException(state_value);
                        LightDic.Add(state_value, obj);
                    }
                    catch
                    {
                        Debug.Log("出现此类情况可能由于StateControl.json数据与当前模型不匹配，建议手动删除该文件及StateIndex.json，并且重新生成时间位置信息");
                        Debug.LogError("State_LightControl类结构中，物体在场景中找不到，名称为：" + state_value);
                        return;
                    }
                }

                Hashtable state_para = new Hashtable();

                // Records Light.enabled as it is, so true means the light is on.
                state_para.Add("IsLightOn", obj.GetComponent<Light>().enabled);

                case_data.AddData(state_value, state_para);
            }

        }

        /// <summary>
        /// Records the light's current on/off state for row table_row of excel_name into
        /// StateStorage, caching the object on first use.
        /// </summary>
        public void InitState(string excel_name, int table_row, string state_value)
        {
            if (StateStorage == null)
            {
                Debug.LogError("State_LightControl类结构中， StateStorage状态数据结构参数未初始化！");
                return;
            }

            GameObject obj = null;

            if (!LightDic.TryGetValue(state_value, out obj))
            {
                try
                {
                    obj = GameObject.Find(state_value);
                    if (obj == null) throw new NullReferenceException(state_value);
                    LightDic.Add(state_value, obj);
                }
                catch
                {
                    Debug.Log("出现此类情况可能由于StateControl.json数据与当前模型不匹配，建议手动删除该文件及StateIndex.json，并且重新生成时间位置信息");
                    Debug.LogError("State_LightControl类结构中，物体在场景中找不到，名称为：" + state_value);
                    return;
                }
            }

            Hashtable state_para = new Hashtable();

            state_para.Add("IsLightOn", obj.GetComponent<Light>().enabled);

            StateStorage.AddData(excel_name, table_row, state_value, state_para);
        }

        /// <summary>
        /// Stores a caller-supplied IsLightOn for a row. An uncached name must resolve in the
        /// scene, or the call logs and stores nothing. The found object is not added to LightDic.
        /// Only the IsLightOn key is copied, and a missing key is stored as null.
        /// </summary>
        public void AddState(string excel_name, int table_row, string state_value, Hashtable state_para)
        {
            if (StateStorage == null)
            {
                Debug.LogError("State_LightControl类结构中， StateStorage状态数据结构参数未初始化！");
                return;
            }

            if (!LightDic.ContainsKey(state_value))
            {
                GameObject newObj = GameObject.Find(state_value);
                if (newObj == null)
                {
                    Debug.LogError("State_LightControl类结构中， 物体在场景中不存在，名称为:" + state_value);
                    return;
                }
            }

            Hashtable add_state_para = new Hashtable();

            add_state_para.Add("IsLightOn", state_para["IsLightOn"]);

            StateStorage.AddData(excel_name, table_row, state_value, add_state_para);
        }

        /// <summary>
        /// Restores the IsLightOn stored for (excel_name, table_row, state_value) onto the light's
        /// enabled flag, finding and caching the object on first use. When the row has no entry for
        /// the name, it only logs a hint.
        /// </summary>
        public void SetState(string excel_name, int table_row, string state_value)
        {
            bool is_success = true;
            Hashtable state_para = StateStorage.GetHashData(excel_name, table_row, state_value, ref is_success);

            if (is_success)
            {
                GameObject obj = null;

                if (LightDic.TryGetValue(state_value, out obj))
                {
                    obj.GetComponent<Light>().enabled = Motion_Compute.BoolConversion(state_para["IsLightOn"].ToString(), ref is_success);
                }
                else
                {
                    obj = GameObject.Find(state_value);
                    if (obj == null)
                    {
                        Debug.LogError("State_LightControl类结构中，物体在场景中找不到，名称为：" + state_value);
                        return;
                    }
                    LightDic.Add(state_value, obj);

                    obj.GetComponent<Light>().enabled = Motion_Compute.BoolConversion(state_para["IsLightOn"].ToString(), ref is_success);
                }

            }
            else
            {
                Debug.Log("不要着急O(∩_∩)O~，出现此类信息是因为该案例生成时间位置信息中自动增加了状态信息，而因为该信息是中间加入的，开始的地方未记录，所以重新运行一下Unity，勾选生成位置信息，点击【开始】，这样就完成了，State_LightControl类（灯光控制）状态设置错误，状态索引:" + state_value + "！");
            }
        }
    }
}
