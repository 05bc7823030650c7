/*
 * Records and replays object highlight states for the state system, both per table row and per
 * case. State values are scene object names; each object is found with GameObject.Find and cached
 * in HighLightingDic. Recording without data stores a default entry with highlighting off and
 * red-to-yellow colours. Replaying reads the stored flag and, when it is true, turns the start and
 * end colour strings into Colors. It passes them with the object to HighlightingControl on the
 * main game object, which is fetched on first use.
 */
using System.Collections.Generic;
using System;
using System.Collections;
using UnityEngine;
using Motion.MotionPlatform;

namespace Motion.StateControl
{
    /// <summary>
    /// 描述：高亮状态解析类，负责解析高亮状态类型
    /// </summary>
    public class State_HighLighting : IStateInsterface
    {
        /// <summary>
        /// Fetched lazily from FuncPara.Main_GameObject by CaseInit or SetState before any
        /// highlight is added.
        /// </summary>
        private HighlightingControl st_hightLighting;
        /// <summary>
        /// Maps an object name to its scene object; it is filled on first reference, so later
        /// states skip GameObject.Find.
        /// </summary>
        private Dictionary<string, GameObject> HighLightingDic = new Dictionary<string, GameObject>();
        public StateDataUnit StateStorage
        {
            get;
            set;
        }

        public void ParaInit(List<string> state_value_list)
        {

        }

        /// <summary>
        /// With is_set_state true, applies the highlight stored for this case; otherwise it caches
        /// the object and records a default entry in case_data. This class only ever calls add, so
        /// a stored false flag leaves any existing highlight as it is.
        /// </summary>
        public void CaseInit(StateCaseDataUnit case_data, string state_value, bool is_set_state)
        {
            if (is_set_state)
            {
                bool is_success = true;
                Hashtable HighLighting_hashtable = case_data.GetHashData(state_value, ref is_success);
                if (st_hightLighting == null)
                {
                    st_hightLighting = FuncPara.Main_GameObject.GetComponent<HighlightingControl>();
                }

                if (is_success)
                {
                    GameObject cam_obj = null;
                    if (HighLightingDic.TryGetValue(state_value, out cam_obj) && cam_obj != null)
                    {
                        if (Convert.ToBoolean(HighLighting_hashtable["isHighLighting"]))
                        {
                            // Each colour string becomes a Vector3 whose x, y and z are used as
                            // red, green and blue; alpha stays at the Color constructor's default
                            // of 1.
                            Vector3 color_vec = Motion_Compute.Vector3Conversion(HighLighting_hashtable["startColor"].ToString(), ref is_success);
                            Color start_color = new Color(color_vec.x, color_vec.y, color_vec.z);
                            color_vec = Motion_Compute.Vector3Conversion(HighLighting_hashtable["endColor"].ToString(), ref is_success);
                            Color end_color = new Color(color_vec.x, color_vec.y, color_vec.z);
                            st_hightLighting.add(cam_obj, start_color, end_color);
                        }
                    }
                    else
                    {
                        // First use of this name, or one cached as missing: the object is looked
                        // up and cached before highlighting, and any exception here is logged
                        // rather than passed up.
                        try
                        {
                            cam_obj = GameObject.Find(state_value);
                            HighLightingDic[state_value] = cam_obj;
                            if (Convert.ToBoolean(HighLighting_hashtable["isHighLighting"]))
                            {
                                Vector3 color_vec = Motion_Compute.Vector3Conversion(HighLighting_hashtable["startColor"].ToString(), ref is_success);
                                Color start_color = new Color(color_vec.x, color_vec.y, color_vec.z);
                                color_vec = Motion_Compute.Vector3Conversion(HighLighting_hashtable["endColor"].ToString(), ref is_success);
                                Color end_color = new Color(color_vec.x, color_vec.y, color_vec.z);
                                st_hightLighting.add(cam_obj, start_color, end_color);
                            }
                        }
                        catch (Exception ex)
                        {
                            Debug.Log("出现此类情况可能由于CaseStateControl.json数据与当前模型不匹配，建议手动删除该文件及CaseStateIndex.json，" + 
                                "并且重新生成时间位置信息");
                            Debug.LogError("State_HighLighting类结构中" + ex.Message);
                        }
                    }
                }
                else
                {
                    // Reached when case_data has no entry for this state value; only a message is
                    // logged.
                    Debug.Log("出现此类情况一般由于生成时间信息产生，是由于CaseStateIndex中自动增加了新的状态记录，而新数据在CaseStateControl.json中" +
                        "并未记录，请再生成时间位置信息，" +
                        "State_HighLighting类（高亮）状态设置错误，状态索引:" + state_value + "！");
                }
            }
            else
            {
                GameObject cam_obj = null;
                if (!HighLightingDic.TryGetValue(state_value, out cam_obj))
                {
                    try
                    {
                        cam_obj = GameObject.Find(state_value);
                        if (cam_obj == null) throw new NullReferenceException(state_value);
                        HighLightingDic.Add(state_value, cam_obj);
                    }
                    catch
                    {
                        Debug.Log("出现此类情况可能由于CaseStateControl.json数据与当前模型不匹配，建议手动删除该文件及CaseStateIndex.json，" +
                            "并且重新生成时间位置信息");
                        Debug.LogError("State_HighLighting类结构中，摄像机在场景中找不到，名称为：" + state_value);
                        return;
                    }
                }
                // Default entry: highlighting off, with Color.red and Color.yellow written as
                // comma-separated r,g,b strings, such as "1,0,0" for red, in the form the replay
                // path parses back.
                Hashtable state_para = new Hashtable();
                state_para.Add("isHighLighting", false);
                state_para.Add("startColor", Color.red.r + "," + Color.red.g + "," + Color.red.b);
                state_para.Add("endColor", Color.yellow.r + "," + Color.yellow.g + "," + Color.yellow.b);
                case_data.AddData(state_value, state_para);
            }
        }

        /// <summary>
        /// Stores the same default entry as the case path, but in StateStorage under the table name
        /// and row.
        /// </summary>
        public void InitState(string excel_name, int table_row, string state_value)
        {
            if (StateStorage == null)
            {
                Debug.LogError("State_HighLighting类结构中， StateStorage状态数据结构参数未初始化！");
                return;
            }
            GameObject cam_obj = null;
            if (!HighLightingDic.TryGetValue(state_value, out cam_obj))
            {
                try
                {
                    cam_obj = GameObject.Find(state_value);
                    if (cam_obj == null) throw new NullReferenceException(state_value);
                    HighLightingDic.Add(state_value, cam_obj);
                }
                catch
                {
                    Debug.Log("出现此类情况可能由于StateControl.json数据与当前模型不匹配，建议手动删除该文件及StateIndex.json，" +
                        "并且重新生成时间位置信息");
                    Debug.LogError("State_HighLighting类结构中，摄像机在场景中找不到，名称为：" + state_value);
                    return;
                }
            }
            Hashtable state_para = new Hashtable();
            state_para.Add("isHighLighting", false);
            state_para.Add("startColor", Color.red.r + "," + Color.red.g + "," + Color.red.b);
            state_para.Add("endColor", Color.yellow.r + "," + Color.yellow.g + "," + Color.yellow.b);
            StateStorage.AddData(excel_name, table_row, state_value, state_para);
        }

        /// <summary>
        /// Copies only the three highlight keys into a new table and converts the flag to bool, so
        /// the replay's Convert.ToBoolean receives a bool whatever type the caller stored.
        /// </summary>
        public void AddState(string excel_name, int table_row, string state_value, Hashtable state_para)
        {
            if (StateStorage == null)
            {
                Debug.LogError("State_HighLighting类结构中， StateStorage状态数据结构参数未初始化！");
                return;
            }
            // Caches the object now, so SetState finds it without another lookup.
            if (!HighLightingDic.ContainsKey(state_value))
            {
                HighLightingDic.Add(state_value, GameObject.Find(state_value));
            }
            Hashtable hashtable = new Hashtable();
            hashtable.Add("isHighLighting", Convert.ToBoolean(state_para["isHighLighting"]));
            hashtable.Add("startColor", state_para["startColor"]);
            hashtable.Add("endColor", state_para["endColor"]);
            StateStorage.AddData(excel_name, table_row, state_value, hashtable);
        }
        /// <summary>
        /// 描述：设置指定更摄像机状态下的高亮属性
        /// </summary>
        /// <param name="excel_name">摄像机状态数据文件名称</param>
        /// <param name="table_row">对应文件SHEET索引</param>
        /// <param name="state_value">状态检索名称</param>
        public void SetState(string excel_name, int table_row, string state_value)
        {
            // Mirrors the case path but reads from StateStorage by table name and row; the
            // HighlightingControl is fetched before branching, so both branches below can use it.
            bool isSuccess = true;
            Hashtable state_para = StateStorage.GetHashData(excel_name, table_row, state_value, ref isSuccess);
            if (st_hightLighting == null)
            {
                st_hightLighting = FuncPara.Main_GameObject.GetComponent<HighlightingControl>();
            }
            if (isSuccess)
            {
                GameObject cam_obj = null;
                if (HighLightingDic.TryGetValue(state_value, out cam_obj) && cam_obj != null)
                {
                    if (Convert.ToBoolean(state_para["isHighLighting"]))
                    {
                        Vector3 color_vec = Motion_Compute.Vector3Conversion(state_para["startColor"].ToString(), ref isSuccess);
                        Color start_color = new Color(color_vec.x, color_vec.y, color_vec.z);
                        color_vec = Motion_Compute.Vector3Conversion(state_para["endColor"].ToString(), ref isSuccess);
                        Color end_color = new Color(color_vec.x, color_vec.y, color_vec.z);
                        st_hightLighting.add(cam_obj, start_color, end_color);
                    }
                }
                else
                {
                    // Name not cached yet, or cached as missing: it is looked up, cached and
                    // then highlighted, and failures are logged.
                    try
                    {
                        cam_obj = GameObject.Find(state_value);
                        HighLightingDic[state_value] = cam_obj;
                        if (Convert.ToBoolean(state_para["isHighLighting"]))
                        {
                            Vector3 color_vec = Motion_Compute.Vector3Conversion(state_para["startColor"].ToString(), ref isSuccess);
                            Color start_color = new Color(color_vec.x, color_vec.y, color_vec.z);
                            color_vec = Motion_Compute.Vector3Conversion(state_para["endColor"].ToString(), ref isSuccess);
                            Color end_color = new Color(color_vec.x, color_vec.y, color_vec.z);
                            st_hightLighting.add(cam_obj, start_color, end_color);
                        }
                    }
                    catch (Exception ex)
                    {
                        Debug.Log("出现此类情况可能由于StateControl.json数据与当前模型不匹配，建议手动删除该文件及StateIndex.json，并且重新生成时间位置信息");
                        Debug.LogError("State_HighLighting类结构中" + ex.Message);
                    }
                }
            }
            else
            {
                // Reached when StateStorage has no entry for this value; only a message is logged.
                Debug.Log("不要着急O(∩_∩)O~，出现此类信息是因为该案例生成时间位置信息中自动增加了状态信息，" +
                    "而因为该信息是中间加入的，开始的地方未记录，所以重新运行一下Unity，勾选生成位置信息，点击【开始】，这样就完成了，" +
                    "State_HighLighting类（高亮）状态设置错误，状态索引:" + state_value + "！");
            }
        }
    }
}
