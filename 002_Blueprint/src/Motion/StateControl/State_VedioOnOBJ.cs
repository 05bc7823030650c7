/*
 * Records and restores the video state of scene objects for the step-state system, so jumping to
 * any step leaves each object's video as it was at that step. Each entry is keyed by the target
 * object's name and holds a video name plus play and loop flags. InitState stores a blank default
 * and AddState a captured value in StateStorage by workbook and row, and SetState reads one back
 * and restarts the object's VedioOnOBJ with it. CaseInit does the same against a per-case data
 * unit. Objects found by name are cached so that repeated steps avoid searching the scene again.
 */
using Motion.MotionPlatform;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Motion.StateControl
{
    public class State_VedioOnOBJ : IStateInsterface
    {
        /// <summary> 状态数据表 </summary>
        public StateDataUnit StateStorage
        {
            // Must be assigned before InitState or AddState, which log an error and do nothing
            // while it is null; SetState reads it without that check.
            get;
            set;
        }

        /// <summary> 物体字典，存储物体名称和物体实例 </summary>
        private Dictionary<string, GameObject> GameObjectDic = new Dictionary<string, GameObject>();

        public void ParaInit(List<string> state_value_list)
        {

        }

        public void CaseInit(StateCaseDataUnit case_data, string state_value, bool is_set_state)
        {
            // With is_set_state set, the stored entry is applied to the object; otherwise an entry
            // for the object is written into case_data.
            if (is_set_state)
            {
                bool is_right = true;
                Hashtable state_para = case_data.GetHashData(state_value, ref is_right);
                // Restoring goes ahead only when GetHashData leaves is_right true; otherwise a hint
                // to regenerate the timing data is logged.
                if (is_right)
                {
                    GameObject tempObj = null;
                    VedioOnOBJ vedioOnObj; //视频播放脚本
                    // A cached non-null object is used directly. Any other is found by name, cached,
                    // and then handled the same way.
                    if (GameObjectDic.TryGetValue(state_value, out tempObj) && tempObj != null)
                    {
                        //获取或者添加视频播放脚本
                        if (tempObj.GetComponent<VedioOnOBJ>() == null)
                        {
                            // The player component is added only when it is missing, so the object
                            // keeps a single VedioOnOBJ across restores.
                            tempObj.AddComponent<VedioOnOBJ>();
                        }
                        vedioOnObj = tempObj.GetComponent<VedioOnOBJ>();
                        // Play and loop are stored as objects and turned back into bools with
                        // Convert.ToBoolean. Fade time 0 and volume 1 are fixed because the entry
                        // holds no fade values.
                        vedioOnObj.StartVedioOnOBJ(tempObj, state_para["VedioName"].ToString(),
                            Convert.ToBoolean(state_para["IsPlay"]),
                            Convert.ToBoolean(state_para["IsLoop"]), 0, 1);
                    }
                    else
                    {
                        try
                        {
                            tempObj = GameObject.Find(state_value);
                            // The entry is set by key, so a name cached while missing is replaced
                            // here instead of being added twice.
                            GameObjectDic[state_value] = tempObj;
                            //获取或者添加视频播放脚本
                            if (tempObj.GetComponent<VedioOnOBJ>() == null)
                            {
                                tempObj.AddComponent<VedioOnOBJ>();
                            }
                            vedioOnObj = tempObj.GetComponent<VedioOnOBJ>();
                            vedioOnObj.StartVedioOnOBJ(tempObj, state_para["VedioName"].ToString(),
                            Convert.ToBoolean(state_para["IsPlay"]),
                            Convert.ToBoolean(state_para["IsLoop"]), 0, 1);
                        }
                        catch (Exception ex)
                        {
                            Debug.Log("出现此类情况可能由于CaseStateControl.json数据与当前模型不匹配，建议手动删除该文件及CaseStateIndex.json，并且重新生成时间位置信息");
                            Debug.LogError("State_Transparent类结构中" + ex.Message);
                        }
                    }

                }
                else
                {
                    Debug.Log("出现此类情况一般由于生成时间信息产生，是由于CaseStateIndex中自动增加了新的状态记录，而新数据在CaseStateControl.json中并未记录，请再生成时间位置信息，State_Transparent类（透明）状态设置错误，状态索引:" + state_value + "！");
                }
            }
            else
            {
                // On the record path the object is looked up and cached first, and the method
                // returns early if that step throws.
                GameObject go = null;
                if (!GameObjectDic.TryGetValue(state_value, out go))
                {
                    try
                    {
                        go = GameObject.Find(state_value);
                        GameObjectDic.Add(state_value, go);
                    }
                    catch
                    {
                        Debug.Log("出现此类情况可能由于CaseStateControl.json数据与当前模型不匹配，建议手动删除该文件及CaseStateIndex.json，并且重新生成时间位置信息");
                        Debug.LogError("State_VedioOnOBJ类结构中，摄像机在场景中找不到，名称为：" + state_value);
                        return;
                    }
                }
                Hashtable state_para = new Hashtable() ;
                state_para.Add("VedioName", string.Empty);
                state_para.Add("IsPlay", false);
                state_para.Add("IsLoop", false);
                // The three-key table is stored in the case data under the object's name.
                case_data.AddData(state_value, state_para);

            }
        }

        /// <summary>
        /// Stores the default entry for an object at a given workbook row: no video name, not
        /// playing and not looping.
        /// </summary>
        public void InitState(string excel_name, int table_row, string state_value)
        {
            if (StateStorage == null)
            {
                Debug.LogError("State_VedioOnOBJ类结构中， StateStorage状态数据结构参数未初始化！");
                return;
            }

            // Caches the object under its name before storing, and returns early with an error if
            // the lookup throws.
            GameObject go = null;
            if (!GameObjectDic.TryGetValue(state_value, out go))
            {
                try
                {
                    go = GameObject.Find(state_value);
                    GameObjectDic.Add(state_value, go);
                }
                catch
                {
                    Debug.Log("出现此类情况可能由于StateControl.json数据与当前模型不匹配，建议手动删除该文件及StateIndex.json，并且重新生成时间位置信息");
                    Debug.LogError("State_VedioOnOBJ类结构中，摄像机在场景中找不到，名称为：" + state_value);
                    return;
                }
            }
            Hashtable state_para = new Hashtable();
            state_para.Add("VedioName", string.Empty);
            state_para.Add("IsPlay", false);
            state_para.Add("IsLoop", false);
            StateStorage.AddData(excel_name, table_row, state_value, state_para);
        }

        /// <summary>
        /// Stores a captured entry for the object at a given workbook row, copying only the three
        /// known keys.
        /// </summary>
        public void AddState(string excel_name, int table_row, string state_value, Hashtable state_para)
        {
            if (StateStorage == null)
            {
                Debug.LogError("State_VedioOnOBJ类结构中， StateStorage状态数据结构参数未初始化！");
                return;
            }

            if (!GameObjectDic.ContainsKey(state_value))
            {
                // Checking ContainsKey first stops Dictionary.Add from throwing when the object
                // has already been seen.
                GameObjectDic.Add(state_value, GameObject.Find(state_value));
            }
            Hashtable temp_hash = new Hashtable();
            temp_hash.Add("VedioName", state_para["VedioName"]);
            // Play and loop are converted to bool before they are stored.
            temp_hash.Add("IsPlay", Convert.ToBoolean(state_para["IsPlay"]));
            temp_hash.Add("IsLoop", Convert.ToBoolean(state_para["IsLoop"]));
            StateStorage.AddData(excel_name, table_row, state_value, temp_hash);
        }

        /// <summary>
        /// Restores the entry saved for this workbook and row. It uses the same lookup, or find and
        /// cache, path as CaseInit and then restarts the object's player.
        /// </summary>
        public void SetState(string excel_name, int table_row, string state_value)
        {
            bool is_right = true;
            Hashtable state_para = StateStorage.GetHashData(excel_name, table_row, state_value, ref is_right);
            // As in CaseInit, when is_right comes back false only a hint is logged and nothing
            // changes.
            if (is_right)
            {
                GameObject tempObj = null;
                VedioOnOBJ vedioOnObj; //视频播放脚本
                if (GameObjectDic.TryGetValue(state_value, out tempObj) && tempObj != null)
                {
                    //获取或者添加视频播放脚本
                    if (tempObj.GetComponent<VedioOnOBJ>() == null)
                    {
                        tempObj.AddComponent<VedioOnOBJ>();
                    }
                    vedioOnObj = tempObj.GetComponent<VedioOnOBJ>();
                    vedioOnObj.StartVedioOnOBJ(tempObj, state_para["VedioName"].ToString(),
                        Convert.ToBoolean(state_para["IsPlay"]),
                        Convert.ToBoolean(state_para["IsLoop"]), 0, 1);
                }
                else
                {
                    try
                    {
                        tempObj = GameObject.Find(state_value);
                        GameObjectDic[state_value] = tempObj;
                        //获取或者添加视频播放脚本
                        if (tempObj.GetComponent<VedioOnOBJ>() == null)
                        {
                            tempObj.AddComponent<VedioOnOBJ>();
                        }
                        vedioOnObj = tempObj.GetComponent<VedioOnOBJ>();
                        vedioOnObj.StartVedioOnOBJ(tempObj, state_para["VedioName"].ToString(),
                        Convert.ToBoolean(state_para["IsPlay"]),
                        Convert.ToBoolean(state_para["IsLoop"]), 0, 1);
                    }
                    catch (Exception ex)
                    {
                        Debug.Log("出现此类情况可能由于StateControl.json数据与当前模型不匹配，建议手动删除该文件及StateIndex.json，并且重新生成时间位置信息");
                        Debug.LogError("State_VedioOnOBJ类结构中" + ex.Message);
                    }
                }

            }
            else
            {
                Debug.Log("不要着急O(∩_∩)O~，出现此类信息是因为该案例生成时间位置信息中自动增加了状态信息，而因为该信息是中间加入的，开始的地方未记录，"
                    + "所以重新运行一下Unity，勾选生成位置信息，点击【开始】，这样就完成了，State_VedioOnOBJ类（物体上播放视频）状态设置错误，状态索引:" + state_value + "！");
            }
        }


    }
}
