/*
 * Records and replays how transparent a named scene object is, in a per-case store (CaseInit) and
 * a per-sheet-row store (InitState, AddState, SetState). Recording reads the alpha of the object's
 * first material and stores Transparent_Percent with isTransparent. Replay puts the object alone
 * in a new ArrayList and drives the Transparent component on FuncPara.Main_GameObject through
 * setGroup, setTran and tran, in that order. TransparentDic caches the GameObject found by name so
 * GameObject.Find runs once per name found, and st_transparent is fetched on the first replay and
 * reused. Unlike the picture flag, a false isTransparent actively sets full opacity (1).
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
    public class State_Transparent : IStateInsterface
    {
        public StateDataUnit StateStorage { get; set; }

        /// <summary>
        /// Name-to-GameObject cache, filled by whichever method meets a name first.
        /// </summary>
        private Dictionary<string, GameObject> TransparentDic  = new Dictionary<string, GameObject>();


        /// <summary>
        /// Looked up on FuncPara.Main_GameObject on the first replay and then kept; every replay
        /// goes through it.
        /// </summary>
        Transparent st_transparent;//透明度

        public State_Transparent()
        {


        }

        public void ParaInit(List<string> state_value_list)
        {

        }

        /// <summary>
        /// is_set_state true replays the stored case record; false reads the object's current alpha
        /// and records it.
        /// </summary>
        public void CaseInit(StateCaseDataUnit case_data, string state_value, bool is_set_state)
        {
            if (is_set_state)
            {
                Boolean is_right = true;
                Hashtable state_para = case_data.GetHashData(state_value, ref is_right);
                // The component is fetched before the record check, so it is resolved even when
                // the record turns out to be missing.
                if (st_transparent == null)
                {
                    st_transparent = FuncPara.Main_GameObject.GetComponent<Transparent>();
                }
                // A fresh one-element list on each call, so tran receives only this one object.
                ArrayList Tran_Gr = new ArrayList();
                if (is_right == true)
                {
                    GameObject tempGameObject = null;
                    if (TransparentDic.TryGetValue(state_value, out tempGameObject) && tempGameObject != null)
                    {
                        // isTransparent true applies the stored percent; for example,
                        // Transparent_Percent 0.4 gives setTran(0.4f). False sets 1, restoring
                        // full opacity instead of leaving the object as it is.
                        if (Convert.ToBoolean(state_para["isTransparent"]) == true)
                        {
                            Tran_Gr.Add(tempGameObject);
                            // The three calls keep this order in every branch: group, then level,
                            // then tran on the same list.
                            st_transparent.setGroup(Tran_Gr);
                            st_transparent.setTran((float)Convert.ToDouble(state_para["Transparent_Percent"]));
                            st_transparent.tran(Tran_Gr);
                        }
                        else
                        {
                            Tran_Gr.Add(tempGameObject);
                            st_transparent.setGroup(Tran_Gr);
                            st_transparent.setTran(1);
                            st_transparent.tran(Tran_Gr);
                        }
                    }
                    else
                    {
                        // First sight of this name, or one cached as missing: look it up in the
                        // scene, cache it, then apply exactly as the cached branch does; any
                        // exception is logged with its message and the step is skipped.
                        try
                        {
                            tempGameObject = GameObject.Find(state_value);
                            TransparentDic[state_value] = tempGameObject;
                            if (Convert.ToBoolean(state_para["isTransparent"]) == true)
                            {
                                Tran_Gr.Add(tempGameObject);
                                st_transparent.setGroup(Tran_Gr);
                                st_transparent.setTran((float)Convert.ToDouble(state_para["Transparent_Percent"]));
                                st_transparent.tran(Tran_Gr);
                            }
                            else
                            {
                                Tran_Gr.Add(tempGameObject);
                                st_transparent.setGroup(Tran_Gr);
                                st_transparent.setTran(1);
                                st_transparent.tran(Tran_Gr);
                            }

                        }
                        catch (Exception err)
                        {
                            Debug.Log("出现此类情况可能由于CaseStateControl.json数据与当前模型不匹配，建议手动删除该文件及CaseStateIndex.json，并且重新生成时间位置信息");
                            Debug.LogError("State_Transparent类结构中"+err.Message);
                        }
                    }
                }
                else
                {
                    // is_right false: the case store has no record for this state_value, so only a log
                    // is written.
                    Debug.Log("出现此类情况一般由于生成时间信息产生，是由于CaseStateIndex中自动增加了新的状态记录，而新数据在CaseStateControl.json中并未记录，请再生成时间位置信息，State_Transparent类（透明）状态设置错误，状态索引:" + state_value + "！");
                }
            }
            else
            {
                // Recording branch: resolve the object through the cache, falling back to
                // GameObject.Find, before its alpha is read.
                GameObject tempGameObject = null;
                if (!TransparentDic.TryGetValue(state_value, out tempGameObject) || tempGameObject == null)
                {
                    try
                    {
                        tempGameObject = GameObject.Find(state_value);
                        if (tempGameObject == null) throw new NullReferenceException(state_value);
                        TransparentDic[state_value] = tempGameObject;
                    }
                    catch
                    {
                        Debug.Log("出现此类情况可能由于CaseStateControl.json数据与当前模型不匹配，建议手动删除该文件及CaseStateIndex.json，并且重新生成时间位置信息");
                        Debug.LogError("State_Transparent类结构中，摄像机在场景中找不到，名称为：" + state_value);
                        return;
                    }
                }
                Hashtable state_para = new Hashtable();
                // SkinnedMeshRenderer is tested first, then any Renderer, and only materials[0] is
                // read; alpha below 1 marks the object transparent. For example, a first-material
                // alpha of 0.25 stores Transparent_Percent 0.25 and isTransparent true, while
                // alpha 1 or no renderer stores 1 and false.
                if (tempGameObject.GetComponent<SkinnedMeshRenderer>() != null && tempGameObject.GetComponent<SkinnedMeshRenderer>().materials[0].color.a < 1.0f)
                {
                    state_para.Add("Transparent_Percent", tempGameObject.GetComponent<SkinnedMeshRenderer>().materials[0].color.a);
                    state_para.Add("isTransparent", true);
                }
                else if (tempGameObject.GetComponent<Renderer>() != null && tempGameObject.GetComponent<Renderer>().materials[0].color.a < 1.0f)
                {
                    state_para.Add("Transparent_Percent", tempGameObject.GetComponent<Renderer>().materials[0].color.a);
                    state_para.Add("isTransparent", true);
                }
                else
                {
                    state_para.Add("Transparent_Percent", 1);
                    state_para.Add("isTransparent", false);
                }
                case_data.AddData(state_value, state_para);
            }
        }

        /// <summary>
        /// Same alpha capture as CaseInit's recording branch, written to the sheet-row store under
        /// excel_name and table_row.
        /// </summary>
        public void InitState(string excel_name, int table_row, string state_value)
        {
            if (StateStorage == null)
            {
                Debug.LogError("State_Transparent类结构中， StateStorage状态数据结构参数未初始化！");
                return;
            }

            GameObject tempGameObject = null;
            if (!TransparentDic.TryGetValue(state_value, out tempGameObject) || tempGameObject == null)
            {
                try
                {
                    tempGameObject = GameObject.Find(state_value);
                    if (tempGameObject == null) throw new NullReferenceException(state_value);
                    TransparentDic[state_value] = tempGameObject;
                }
                catch
                {
                    Debug.Log("出现此类情况可能由于StateControl.json数据与当前模型不匹配，建议手动删除该文件及StateIndex.json，并且重新生成时间位置信息");
                    Debug.LogError("State_Transparent类结构中，摄像机在场景中找不到，名称为：" + state_value);
                    return;
                }
            }
            Hashtable state_para = new Hashtable();
            if (tempGameObject.GetComponent<SkinnedMeshRenderer>() != null && tempGameObject.GetComponent<SkinnedMeshRenderer>().materials[0].color.a < 1.0f)
            {
                state_para.Add("Transparent_Percent", tempGameObject.GetComponent<SkinnedMeshRenderer>().materials[0].color.a);
                state_para.Add("isTransparent", true);
            }
            else if (tempGameObject.GetComponent<Renderer>() != null && tempGameObject.GetComponent<Renderer>().materials[0].color.a < 1.0f)
            {
                state_para.Add("Transparent_Percent", tempGameObject.GetComponent<Renderer>().materials[0].color.a);
                state_para.Add("isTransparent", true);
            }
            else
            {
                state_para.Add("Transparent_Percent", 1f);
                state_para.Add("isTransparent", false);
            }
            StateStorage.AddData(excel_name, table_row, state_value, state_para);
        }

        /// <summary>
        /// Stores a caller-supplied record after caching the object, so a later SetState finds it
        /// in TransparentDic.
        /// </summary>
        public void AddState(string excel_name, int table_row, string state_value, Hashtable state_para)
        {
            if (StateStorage == null)
            {
                Debug.LogError("State_Transparent类结构中， StateStorage状态数据结构参数未初始化！");
                return;
            }

            if (TransparentDic.ContainsKey(state_value) == false)
            {
                // Cache the object now so SetState can skip GameObject.Find for this name.
                TransparentDic.Add(state_value, GameObject.Find(state_value));
            }
            Hashtable state_para_set = new Hashtable();
            // Normalise to float and bool so the stored record has fixed types whatever the caller
            // passed; the string "0.5", for example, becomes 0.5f.
            state_para_set.Add("Transparent_Percent", (float)Convert.ToDouble(state_para["Transparent_Percent"]));
            state_para_set.Add("isTransparent", Convert.ToBoolean(state_para["isTransparent"]));
            StateStorage.AddData(excel_name, table_row, state_value, state_para_set);
        }

        /// <summary>
        /// Same replay as CaseInit's set branch, but the record is read by sheet name and row.
        /// </summary>
        public void SetState(string excel_name, int table_row, string state_value)
        {
            Boolean is_right = true;
            Hashtable state_para = StateStorage.GetHashData(excel_name, table_row, state_value, ref is_right);
            if (st_transparent == null)
            {
                st_transparent = FuncPara.Main_GameObject.GetComponent<Transparent>();
            }
            ArrayList Tran_Gr = new ArrayList();
            // is_right false means this row has no record for state_value; only a log is written and
            // the object is left unchanged.
            if (is_right == true)
            {
                GameObject tempGameObject = null;
                if (TransparentDic.TryGetValue(state_value, out tempGameObject) && tempGameObject != null)
                {
                    if (Convert.ToBoolean(state_para["isTransparent"]) == true)
                    {
                        Tran_Gr.Add(tempGameObject);
                        st_transparent.setGroup(Tran_Gr);
                        st_transparent.setTran((float)Convert.ToDouble(state_para["Transparent_Percent"]));
                        st_transparent.tran(Tran_Gr);
                    }
                    else
                    {
                        Tran_Gr.Add(tempGameObject);
                        st_transparent.setGroup(Tran_Gr);
                        st_transparent.setTran(1);
                        st_transparent.tran(Tran_Gr);
                    }
                }
                else
                {
                    // Not cached yet, or cached as missing: find, cache and apply; any exception
                    // is logged with its message and the step is skipped.
                    try
                    {
                        tempGameObject = GameObject.Find(state_value);
                        TransparentDic[state_value] = tempGameObject;
                        if (Convert.ToBoolean(state_para["isTransparent"]) == true)
                        {
                            Tran_Gr.Add(tempGameObject);
                            st_transparent.setGroup(Tran_Gr);
                            st_transparent.setTran((float)Convert.ToDouble(state_para["Transparent_Percent"]));
                            st_transparent.tran(Tran_Gr);
                        }
                        else
                        {
                            Tran_Gr.Add(tempGameObject);
                            st_transparent.setGroup(Tran_Gr);
                            st_transparent.setTran(1);
                            st_transparent.tran(Tran_Gr);
                        }

                    }
                    catch (Exception err)
                    {
                        Debug.Log("出现此类情况可能由于StateControl.json数据与当前模型不匹配，建议手动删除该文件及StateIndex.json，并且重新生成时间位置信息");
                        Debug.LogError("State_Transparent类结构中"+err.Message);
                    }
                }
            }
            else
            {
                Debug.Log("不要着急O(∩_∩)O~，出现此类信息是因为该案例生成时间位置信息中自动增加了状态信息，而因为该信息是中间加入的，开始的地方未记录，所以重新运行一下Unity，勾选生成位置信息，点击【开始】，这样就完成了，State_Transparent类（透明）状态设置错误，状态索引:" + state_value + "！");
            }
        }
    }
}
