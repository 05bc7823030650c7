/*
 * Records and replays whether a named picture is shown, keyed by the state_value string, in two
 * stores: a per-case store used by CaseInit and a per-sheet-row store (StateStorage) used by
 * InitState, AddState and SetState. Recording always writes Show = false (InitState, and CaseInit
 * with is_set_state false) or the caller's value coerced to bool (AddState). Replay reads Show
 * back and calls Picture.SetValid only when Show is true and Picture.PicSwitch holds the name.
 * PictureDic only notes which names have been seen, so the cached and first-use branches of each
 * replay do the same work.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Motion.MotionPlatform;
using Blueprint.Data;
using static PanelManager;
using static PictureControler;
using Motion.StateControl;

namespace Motion.StateControl
{
    public class State_Picture : IStateInsterface
    {
        /// <summary>
        /// Per-sheet-row store assigned from outside; it must be set before InitState, AddState or
        /// SetState runs, and the first two log and return when it is null.
        /// </summary>
        public StateDataUnit StateStorage { get; set; }

        /// <summary>
        /// Names already seen, each mapped to itself; it holds no picture state, so a cached name
        /// and one added on first use are treated alike.
        /// </summary>
        private Dictionary<string, string> PictureDic = new Dictionary<string, string>();

        public State_Picture()
        {


        }

        /// <summary>
        /// Empty: this state type needs no parameter setup.
        /// </summary>
        public void ParaInit(List<string> state_value_list)
        {

        }

        /// <summary>
        /// is_set_state true replays the case record for state_value; false records a fresh one
        /// with Show = false.
        /// </summary>
        public void CaseInit(StateCaseDataUnit case_data, string state_value, bool is_set_state)
        {
            if (is_set_state)
            {
                Boolean is_right = true;
                Hashtable state_para = case_data.GetHashData(state_value, ref is_right);
                // is_right false means the case store has no entry for state_value, typically because
                // the index gained a record the data file lacks; only a log is written.
                if (is_right == true)
                {
                    string picture_name = string.Empty;
                    if (PictureDic.TryGetValue(state_value, out picture_name))
                    {
                        // Only Show = true acts; a false Show hides nothing and leaves the picture
                        // as it is. Convert.ToBoolean accepts a bool or a string such as "True".
                        if (Convert.ToBoolean(state_para["Show"]) == true)
                        {
                            // SetValid is skipped for names Picture.PicSwitch does not hold, so an
                            // unknown picture name is passed over without a log.
                            if (Picture.PicSwitch.ContainsKey(state_value) == true)
                            {
                                Picture.SetValid(state_value);
                            }
                        }
                    }
                    else
                    {
                        try
                        {

                            picture_name = state_value;
                            PictureDic.Add(state_value, picture_name);
                            if (Convert.ToBoolean(state_para["Show"]) == true)
                            {
                                if (Picture.PicSwitch.ContainsKey(state_value) == true)
                                {
                                    Picture.SetValid(state_value);
                                }
                            }

                        }
                        catch
                        {
                            Debug.Log("出现此类情况可能由于CaseStateControl.json数据与当前模型不匹配，建议手动删除该文件及CaseStateIndex.json，并且重新生成时间位置信息");
                            Debug.LogError("State_Picture类结构中，摄像机在场景中找不到，名称为：" + state_value);
                        }
                    }
                }
                else
                {
                    Debug.Log("出现此类情况一般由于生成时间信息产生，是由于CaseStateIndex中自动增加了新的状态记录，而新数据在CaseStateControl.json中并未记录，请再生成时间位置信息，State_Picture类（图片记录）状态设置错误，状态索引:" + state_value + "！");
                }
            }
            else
            {
                string picture_name = null;
                if (!PictureDic.TryGetValue(state_value, out picture_name))
                {
                    try
                    {
                        picture_name = state_value;
                        PictureDic.Add(state_value, picture_name);
                    }
                    catch
                    {
                        Debug.Log("出现此类情况可能由于CaseStateControl.json数据与当前模型不匹配，建议手动删除该文件及CaseStateIndex.json，并且重新生成时间位置信息");
                        Debug.LogError("State_Picture类结构中，摄像机在场景中找不到，名称为：" + state_value);
                        return;
                    }
                }
                // The record never reads the scene: it always stores Show = false, so replaying it
                // changes nothing until Show is set to true.
                Hashtable state_para = new Hashtable();
                state_para.Add("Show", false);
                case_data.AddData(state_value, state_para);
            }
        }

        /// <summary>
        /// Unlike AddState, which takes Show from the caller, this always starts the row with Show
        /// = false.
        /// </summary>
        public void InitState(string excel_name, int table_row, string state_value)
        {
            if (StateStorage == null)
            {
                Debug.LogError("State_Picture类结构中， StateStorage状态数据结构参数未初始化！");
                return;
            }

            string picture_name = null;
            if (!PictureDic.TryGetValue(state_value, out picture_name))
            {
                try
                {
                    picture_name = state_value;
                    PictureDic.Add(state_value, picture_name);
                }
                catch
                {
                    Debug.Log("出现此类情况可能由于StateControl.json数据与当前模型不匹配，建议手动删除该文件及StateIndex.json，并且重新生成时间位置信息");
                    Debug.LogError("State_Picture类结构中，摄像机在场景中找不到，名称为：" + state_value);
                    return;
                }
            }
            Hashtable state_para = new Hashtable();
            state_para.Add("Show", false);
            StateStorage.AddData(excel_name, table_row, state_value, state_para);
        }

        /// <summary>
        /// Marks the name as seen and stores a new table holding only Show, so other keys in the
        /// caller's table are dropped.
        /// </summary>
        public void AddState(string excel_name, int table_row, string state_value, Hashtable state_para)
        {
            if (StateStorage == null)
            {
                Debug.LogError("State_Picture类结构中， StateStorage状态数据结构参数未初始化！");
                return;
            }

            if (PictureDic.ContainsKey(state_value) == false)
            {
                PictureDic.Add(state_value, state_value);
            }
            Hashtable state_para_set = new Hashtable();
            // Coerce Show to bool so the stored value has one type whatever the caller passed; the
            // string "true", for example, becomes true.
            state_para_set.Add("Show", Convert.ToBoolean(state_para["Show"]));
            StateStorage.AddData(excel_name, table_row, state_value, state_para_set);
        }

        /// <summary>
        /// Same replay as CaseInit's set branch, but the record is read by sheet name and row
        /// instead of from the case store.
        /// </summary>
        public void SetState(string excel_name, int table_row, string state_value)
        {
            Boolean is_right = true;
            Hashtable state_para = StateStorage.GetHashData(excel_name, table_row, state_value, ref is_right);
            if (is_right == true)
            {
                string picture_name = string.Empty;
                if (PictureDic.TryGetValue(state_value, out picture_name))
                {
                    if (Convert.ToBoolean(state_para["Show"]) == true)
                    {
                        if (Picture.PicSwitch.ContainsKey(state_value) == true)
                        {
                            Picture.SetValid(state_value);
                        }
                    }
                }
                else
                {
                    try
                    {
                        picture_name = state_value;
                        PictureDic.Add(state_value, picture_name);
                        if (Convert.ToBoolean(state_para["Show"]) == true)
                        {
                            if (Picture.PicSwitch.ContainsKey(state_value) == true)
                            {
                                Picture.SetValid(state_value);
                            }
                        }
                    }
                    catch
                    {
                        Debug.Log("出现此类情况可能由于StateControl.json数据与当前模型不匹配，建议手动删除该文件及StateIndex.json，并且重新生成时间位置信息");
                        Debug.LogError("State_Picture类结构中，摄像机在场景中找不到，名称为：" + state_value);
                    }
                }
            }
            else
            {
                Debug.Log("不要着急O(∩_∩)O~，出现此类信息是因为该案例生成时间位置信息中自动增加了状态信息，而因为该信息是中间加入的，开始的地方未记录，所以重新运行一下Unity，勾选生成位置信息，点击【开始】，这样就完成了，State_Picture类（图片）状态设置错误，状态索引:" + state_value + "！");
            }
        }
    }
}
