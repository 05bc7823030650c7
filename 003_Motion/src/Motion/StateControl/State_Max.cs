/*
 * Records and restores the pose of objects driven by an exported animation clip, holding each
 * object at the clip's first or last frame. Recording stores the object's default clip name with
 * state "Start", while AddState stores a clip name and state supplied by the caller. Restoring
 * plays the named clip and sets normalizedTime to 0 for "Start" or 1 for "End", with speed set to
 * -1 or 1 to match; any other state value leaves the object unchanged. CameraDic caches each found
 * object by key, and CaseInit serves the per-case store while InitState, AddState and SetState
 * serve StateStorage by table name and row.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Motion.StateControl
{
    /// <summary>
    ///3DMAX动画
    /// </summary> 
    public class State_Max : IStateInsterface
    {
        /// <summary>
        /// Row-keyed store; InitState and AddState log and return if it is unset, while SetState
        /// reads it directly.
        /// </summary>
        public StateDataUnit StateStorage { set; get; }
        /// <summary>
        /// Objects by state key, where the key is the object's scene name; an entry can be null
        /// when AddState found no such object.
        /// </summary>
        Dictionary<string, GameObject> CameraDic = new Dictionary<string, GameObject>();
        /// <summary>
        /// Takes no setup data; the list is ignored.
        /// </summary>
        public void ParaInit(List<string> state_value_list) { }
        /// <summary>
        /// With is_set_state true, restores the recorded pose from case_data; with false, records a
        /// "Start" entry into it.
        /// </summary>
        public void CaseInit(StateCaseDataUnit case_data, string state_value, bool is_set_state)
        {
            if (is_set_state)
            {
                bool is_inin = true;
                Hashtable json = case_data.GetHashData(state_value, ref is_inin);
                if (is_inin == true)
                {
                    GameObject StateCamera;
                    if (CameraDic.TryGetValue(state_value,out StateCamera))
                    {
                        // For "Start" the clip plays with speed -1 and is moved to normalizedTime
                        // 0, its first frame; for "End" it uses speed 1 and normalizedTime 1, its
                        // last frame.
                        if (StateCamera == null)
                        {
                            Debug.LogError("State_Max类结构中，摄像机在场景中找不到，名称为：" + state_value);
                        }
                        else if (json["State"].ToString() == "Start")
                        {
                            // The indexer returns the AnimationState for the recorded clip name; a
                            // name that is not on this Animation gives null, and the property set
                            // throws.
                            StateCamera.GetComponent<Animation>()[json["AnimationName"].ToString()].speed = -1;
                            StateCamera.GetComponent<Animation>().Play(json["AnimationName"].ToString());
                            StateCamera.GetComponent<Animation>()[json["AnimationName"].ToString()].normalizedTime = 0;
                        }
                        else if (json["State"].ToString() == "End")
                        {
                            StateCamera.GetComponent<Animation>()[json["AnimationName"].ToString()].speed = 1;
                            StateCamera.GetComponent<Animation>().Play(json["AnimationName"].ToString());
                            StateCamera.GetComponent<Animation>()[json["AnimationName"].ToString()].normalizedTime = 1;
                        }
                    }
                    else
                    {
                        // First use of this key: the object is found by name and cached before the
                        // pose is applied. A missing object is therefore cached as null, and the
                        // next GetComponent call throws into the catch.
                        try
                        {
                            StateCamera = GameObject.Find(state_value);
                            CameraDic.Add(state_value, StateCamera);
                            if (json["State"].ToString() == "Start")
                            {
                                StateCamera.GetComponent<Animation>()[json["AnimationName"].ToString()].speed = -1;
                                StateCamera.GetComponent<Animation>().Play(json["AnimationName"].ToString());
                                StateCamera.GetComponent<Animation>()[json["AnimationName"].ToString()].normalizedTime = 0;
                            }
                            else if (json["State"].ToString() == "End")
                            {
                                StateCamera.GetComponent<Animation>()[json["AnimationName"].ToString()].speed = 1;
                                StateCamera.GetComponent<Animation>().Play(json["AnimationName"].ToString());
                                StateCamera.GetComponent<Animation>()[json["AnimationName"].ToString()].normalizedTime = 1;
                            }
                        }
                        catch
                        {
                            Debug.Log("出现此类情况可能由于CaseStateControl.json数据与当前模型不匹配，建议手动删除该文件及CaseStateIndex.json，并且重新生成时间位置信息");
                            Debug.LogError("StateCameraView类结构中，摄像机在场景中找不到，名称为：" + state_value);
                        }
                    }
                }
                else
                {
                    Debug.Log("出现此类情况一般由于生成时间信息产生，是由于CaseStateIndex中自动增加了新的状态记录，而新数据在CaseStateControl.json中并未记录，请再生成时间位置信息，State_Max类（3DMAX动画）状态设置错误，状态索引:" + state_value + "！");
                }
            }
            else
            {
                // Record path: always stores the object's default clip with state "Start",
                // whatever frame the object currently shows.
                GameObject StateCamera;
                if (!CameraDic.TryGetValue(state_value, out StateCamera))
                {
                    try
                    {
                        StateCamera = GameObject.Find(state_value);
                        CameraDic.Add(state_value, StateCamera);
                    }
                    catch
                    {
                        Debug.Log("出现此类情况可能由于CaseStateControl.json数据与当前模型不匹配，建议手动删除该文件及CaseStateIndex.json，并且重新生成时间位置信息");
                        Debug.LogError("State_Max类结构中，摄像机在场景中找不到，名称为：" + state_value);
                        return;
                    }
                }
                if (StateCamera == null)
                {
                    Debug.LogError("State_Max类结构中，摄像机在场景中找不到，名称为：" + state_value);
                    return;
                }
                Hashtable json = new Hashtable();
                // clip is the Animation's default clip; an object without an Animation or without
                // a default clip throws here, outside any catch.
                json.Add("AnimationName", StateCamera.GetComponent<Animation>().clip.name);
                json.Add("State", "Start");
                case_data.AddData(state_value, json);
            }
        }
        /// <summary>
        /// Records like the record path of CaseInit, with the entry stored under the table name and
        /// row.
        /// </summary>
        public void InitState(string excel_name, int table_row,string state_value)
        {
            if (StateStorage == null)
            {
                Debug.LogError("State_Max类结构中， StateStorage状态数据结构参数未初始化！");
                return;
            }
            GameObject StateCamera;
            if (!CameraDic.TryGetValue(state_value, out StateCamera))
            {
                try
                {
                    StateCamera = GameObject.Find(state_value);
                    CameraDic.Add(state_value, StateCamera);
                }
                catch
                {
                    Debug.Log("出现此类情况可能由于StateControl.json数据与当前模型不匹配，建议手动删除该文件及StateIndex.json，并且重新生成时间位置信息");
                    Debug.LogError("State_Max类结构中，摄像机在场景中找不到，名称为：" + state_value);
                    return;
                }
            }
            if (StateCamera == null)
            {
                Debug.LogError("State_Max类结构中，摄像机在场景中找不到，名称为：" + state_value);
                return;
            }
            Hashtable json = new Hashtable();
            json.Add("AnimationName", StateCamera.GetComponent<Animation>().clip.name);
            json.Add("State", "Start");
            StateStorage.AddData(excel_name, table_row, state_value, json);
        }
        /// <summary>
        /// Stores the clip name and state given by the caller for this row; both values pass
        /// through ToString, so a key missing from state_para throws.
        /// </summary>
        public void AddState(string excel_name, int table_row, string state_value, Hashtable state_para)
        {
            if (StateStorage == null)
            {
                Debug.LogError("State_Max类结构中， StateStorage状态数据结构参数未初始化！");
                return;
            }
            GameObject StateCamera;
            if (! CameraDic.ContainsKey(state_value))
            {
                // Caches the scene object, or null if no object has that name, without a try
                // block.
                StateCamera = GameObject.Find(state_value);
                CameraDic.Add(state_value, StateCamera);
            }
            Hashtable json = new Hashtable();
            json.Add("AnimationName", state_para["AnimationName"].ToString());
            json.Add("State", state_para["State"].ToString());
            StateStorage.AddData(excel_name, table_row, state_value, json);
        }
        /// <summary>
        /// Restores this row's pose from StateStorage, which must already be assigned because it is
        /// read without a check.
        /// </summary>
        public void SetState(string excel_name, int table_row,string state_value)
        {
            bool is_inin = true;
            Hashtable json = StateStorage.GetHashData(excel_name, table_row, state_value, ref is_inin);
            if (is_inin == true)
            {
                GameObject StateCamera;
                // The cached and uncached paths apply the same Start or End pose; only the
                // uncached path finds and caches the object first.
                if(CameraDic.TryGetValue(state_value,out StateCamera))
                {
                    if (StateCamera == null)
                    {
                        Debug.LogError("State_Max类结构中，摄像机在场景中找不到，名称为：" + state_value);
                    }
                    else if (json["State"].ToString() == "Start")
                    {
                        StateCamera.GetComponent<Animation>()[json["AnimationName"].ToString()].speed = -1;
                        StateCamera.GetComponent<Animation>().Play(json["AnimationName"].ToString());
                        StateCamera.GetComponent<Animation>()[json["AnimationName"].ToString()].normalizedTime = 0;
                    }
                    else if (json["State"].ToString() == "End")
                    {
                        StateCamera.GetComponent<Animation>()[json["AnimationName"].ToString()].speed = 1;
                        StateCamera.GetComponent<Animation>().Play(json["AnimationName"].ToString());
                        StateCamera.GetComponent<Animation>()[json["AnimationName"].ToString()].normalizedTime = 1;
                    }
                }
                else
                {
                    try
                    {
                        StateCamera = GameObject.Find(state_value);
                        CameraDic.Add(state_value, StateCamera);
                        if (json["State"].ToString() == "Start")
                        {
                            StateCamera.GetComponent<Animation>()[json["AnimationName"].ToString()].speed = -1;
                            StateCamera.GetComponent<Animation>().Play(json["AnimationName"].ToString());
                            StateCamera.GetComponent<Animation>()[json["AnimationName"].ToString()].normalizedTime = 0;
                        }
                        else if (json["State"].ToString() == "End")
                        {
                            StateCamera.GetComponent<Animation>()[json["AnimationName"].ToString()].speed = 1;
                            StateCamera.GetComponent<Animation>().Play(json["AnimationName"].ToString());
                            StateCamera.GetComponent<Animation>()[json["AnimationName"].ToString()].normalizedTime = 1;
                        }
                    }
                    catch
                    {
                        Debug.Log("出现此类情况可能由于StateControl.json数据与当前模型不匹配，建议手动删除该文件及StateIndex.json，并且重新生成时间位置信息");
                        Debug.LogError("StateCameraView类结构中，摄像机在场景中找不到，名称为：" + state_value);
                    }
                }
            }
            else
            {
                Debug.Log("不要着急O(∩_∩)O~，出现此类信息是因为该案例生成时间位置信息中自动增加了状态信息，而因为该信息是中间加入的，开始的地方未记录，所以重新运行一下Unity，勾选生成位置信息，点击【开始】，这样就完成了，State_Max类（3DMAX动画）状态设置错误，状态索引:" + state_value + "！");
            }
        }
    }
}
