/*
 * Records the original materials of named scene objects and replays per-step or per-case highlight
 * states by swapping an object's material array. ParaInit fills the shared objMats table from each
 * object's current renderer. InitState and the false branch of CaseInit snapshot the current
 * material names into a state entry, and AddState stores an edited entry. SetState and the true
 * branch of CaseInit read an entry back and resolve each comma-separated material name, first
 * against objMats and then from the project's Resources folder. The result goes to
 * HighlightByChangeMatsControl to add or remove the highlight, and found objects are cached per
 * instance in matsDic under the same name used for GameObject.Find.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.IO;
using Motion.MotionPlatform;

namespace Motion.StateControl
{
    /// <summary>
    /// Implements IStateInsterface; the StateStorage property must be assigned before InitState or
    /// AddState, which log an error and return otherwise.
    /// </summary>
    public class State_HighlightByChangeMats : IStateInsterface
    {
        /// <summary>
        /// Static, so every instance shares one table: object name to (material name without the
        /// instance suffix to Material). ParaInit replaces it wholesale, so the latest call decides
        /// which original materials are known.
        /// </summary>
        public static Dictionary<string, Dictionary<string, Material>> objMats = new Dictionary<string, Dictionary<string, Material>>();
        /// <summary>
        /// Per-instance cache from state value (the object name) to the GameObject found for it, so
        /// GameObject.Find runs once per name per instance.
        /// </summary>
        private Dictionary<string, GameObject> matsDic = new Dictionary<string, GameObject>();
        #region IStateInsterface实现
        public StateDataUnit StateStorage
        {
            get; set;
        }
        /// <summary>
        /// Builds a fresh objMats from the renderers' current materials, so it must run while the
        /// objects still wear the materials that later names should resolve to. A name whose lookup
        /// throws is logged and left out of objMats, and the rest of the list is still processed.
        /// </summary>
        public void ParaInit(List<string> state_value_list)
        {
            objMats = new Dictionary<string, Dictionary<string, Material>>();
            for (int i = 0; i < state_value_list.Count; i++)
            {
                string state_value = state_value_list[i];
                try
                {
                    Dictionary<string, Material> OneOBJmats = new Dictionary<string, Material>();
                    // Renderer.materials yields per-renderer material instances whose names carry
                    // the " (Instance)" suffix, which is stripped below.
                    Material[] MATS = GameObject.Find(state_value).GetComponent<Renderer>().materials;
                    for (int j = 0; j < MATS.Length; j++)
                    {
                        string matname = MATS[j].name;
                        if (matname.Contains(" (Instance)"))
                        {
                            // " (Instance)" is 11 characters, so "Steel (Instance)" becomes
                            // "Steel".
                            matname = matname.Substring(0, matname.Length - 11);
                        }
                        // When two slots share a material name, only the first is kept, so the
                        // inner map can have fewer entries than the renderer has slots.
                        if (!OneOBJmats.ContainsKey(matname))
                        {
                            OneOBJmats.Add(matname, MATS[j]);
                        }
                    }
                    // A repeated state value makes Add throw, so the catch logs it and the entry
                    // from the first occurrence stays.
                    objMats.Add(state_value, OneOBJmats);
                }
                catch
                {
                    Debug.Log("出现此类情况可能由于StateControl.json数据与当前模型不匹配，建议手动删除该文件及StateIndex.json，并且重新生成时间位置信息");
                    Debug.LogError("场景中不存在物体:" + state_value);
                }
            }
        }
        /// <summary>
        /// With is_set_state true, reads this value's entry from case_data and applies or removes
        /// the highlight. With false, snapshots the object's current material names into case_data
        /// as a non-highlighted entry. Both branches share matsDic with the timeline methods below.
        /// </summary>
        public void CaseInit(StateCaseDataUnit case_data, string state_value, bool is_set_state)
        {
            #region (bool，true为状态数据结构中不存在该状态值、或caseindex从0开始不是最开始状态）与案例设置，case_data状态案例数据结构，state_value状态值）
            if (is_set_state)
            {
                bool isSuccess = true;
                // isSuccess comes back false when case_data holds no entry for this value, which
                // leads to the hint logged at the end of this branch.
                Hashtable state_para = case_data.GetHashData(state_value, ref isSuccess);
                if (isSuccess)
                {
                    GameObject obj = null;
                    // The cached and uncached branches differ only in how obj is obtained; the
                    // material resolution inside them is the same.
                    if (matsDic.TryGetValue(state_value, out obj))
                    {
                        // Convert.ToBoolean accepts either a stored bool or its string form such
                        // as "True".
                        if (Convert.ToBoolean(state_para["IsHighlight"]))
                        {
                            // NewMats holds one name per material slot, comma-separated and in
                            // slot order: "Red,Steel (Instance)" gives two entries and a two-slot
                            // array.
                            string[] newmatsstr = state_para["NewMats"].ToString().Split(',');
                            Material[] MATReal = new Material[newmatsstr.Length];
                            for (int j = 0; j < newmatsstr.Length; j++)
                            {
                                string MATname = newmatsstr[j];
                                if (MATname.Contains(" (Instance)"))
                                {
                                    MATname = MATname.Substring(0, MATname.Length - 11);
                                }
                                // Without an objMats entry for this object, no name can be
                                // resolved, so the slot stays null and an error is logged.
                                if (objMats.ContainsKey(state_value))
                                {
                                    // Names recorded from the object's own materials match here
                                    // once the suffix is stripped, which reuses the Material
                                    // instances captured in ParaInit.
                                    if (objMats[state_value].ContainsKey(MATname))
                                    {
                                        MATReal[j] = objMats[state_value][MATname];
                                    }
                                    else
                                    {
                                        try
                                        {
                                            // A missing folder is only logged; the load below is
                                            // still attempted.
                                            if (!Directory.Exists(Application.dataPath + "/Resources/_Sketch/" + MotionPlatformData.projectName + "/_材质及预制件"))
                                            {
                                                Debug.LogError(Application.dataPath + "/Resources/_Sketch/" + MotionPlatformData.projectName + "目录下不存在_材质及预制件文件夹");
                                            }
                                            // The path is relative to a Resources folder and has
                                            // no file extension, e.g.
                                            // "_Sketch/<projectName>/_材质及预制件/Red". If the load
                                            // throws, the slot stays null.
                                            MATReal[j] = (Material)Resources.Load("_Sketch/" + MotionPlatformData.projectName + "/_材质及预制件/" + MATname);
                                        }
                                        catch
                                        {
                                            Debug.LogError(MATname + "材质球不在Resources/_Sketch/" + MotionPlatformData.projectName + "/_材质及预制件目录下");
                                        }
                                    }
                                }
                                else
                                {
                                    Debug.Log("出现此类情况可能由于CaseStateControl.json数据与当前模型不匹配，建议手动删除该文件及CaseStateIndex.json，并且重新生成时间位置信息");
                                    Debug.LogError("项目中不存在该材质球，名称为" + MATname);
                                }
                            }
                            // The array keeps slot order, so renderer slot j gets the j-th name in
                            // NewMats, and unresolved names leave null at their position.
                            HighlightByChangeMatsControl.AddHighlightOBJ(obj, MATReal);
                        }
                        else
                        {
                            // A false IsHighlight removes the object's highlight instead of
                            // applying the OldMats list.
                            HighlightByChangeMatsControl.DeleteHigglightOBJ(obj);
                        }
                    }
                    else
                    {
                        // This is the first use of this name in this instance, so the object is
                        // found and cached and later calls skip GameObject.Find.
                        obj = GameObject.Find(state_value);
                        matsDic.Add(state_value, obj);
                        if (Convert.ToBoolean(state_para["IsHighlight"]))
                        {
                            string[] newmatsstr = state_para["NewMats"].ToString().Split(',');
                            Material[] MATReal = new Material[newmatsstr.Length];
                            for (int j = 0; j < newmatsstr.Length; j++)
                            {
                                string MATname = newmatsstr[j];
                                if (MATname.Contains(" (Instance)"))
                                {
                                    MATname = MATname.Substring(0, MATname.Length - 11);
                                }
                                if (objMats.ContainsKey(state_value))
                                {
                                    if (objMats[state_value].ContainsKey(MATname))
                                    {
                                        MATReal[j] = objMats[state_value][MATname];
                                    }
                                    else
                                    {
                                        try
                                        {
                                            if (!Directory.Exists(Application.dataPath + "/Resources/_Sketch/" + MotionPlatformData.projectName + "/_材质及预制件"))
                                            {
                                                Debug.LogError(Application.dataPath + "/Resources/_Sketch/" + MotionPlatformData.projectName + "目录下不存在_材质及预制件文件夹");
                                            }
                                            MATReal[j] = (Material)Resources.Load("_Sketch/" + MotionPlatformData.projectName + "/_材质及预制件/" + MATname);
                                        }
                                        catch
                                        {
                                            Debug.LogError(MATname + "材质球不在Resources/_Sketch/" + MotionPlatformData.projectName + "/_材质及预制件目录下");
                                        }
                                    }
                                }
                                else
                                {
                                    Debug.Log("出现此类情况可能由于CaseStateControl.json数据与当前模型不匹配，建议手动删除该文件及CaseStateIndex.json，并且重新生成时间位置信息");
                                    Debug.LogError("项目中不存在该材质球，名称为" + MATname);
                                }
                            }
                            HighlightByChangeMatsControl.AddHighlightOBJ(obj, MATReal);
                        }
                        else
                        {
                            HighlightByChangeMatsControl.DeleteHigglightOBJ(obj);
                        }
                    }
                }
                else
                {

                    // Reached when case_data has no entry for this value; only a hint is logged
                    // and the object's materials are left as they are.
                    Debug.Log("不要着急O(∩_∩)O~，出现此类信息是因为该案例生成时间位置信息中自动增加了状态信息，而因为该信息是中间加入的，开始的地方未记录，所以重新运行一下Unity，勾选生成位置信息，点击【开始】，这样就完成了，State_HighlightByChangeMats类（切换材质高亮）状态设置错误，状态索引:" + state_value + "！");
                }
            }
            #endregion                                                                             

            #region False 表示将物体当前材质存入案例数据
            else
            {
                GameObject obj = null;
                // The capture path reuses the cached object or finds and caches it. An exception
                // here logs and returns without adding any case data.
                if (!matsDic.TryGetValue(state_value, out obj))
                {
                    try
                    {
                        obj = GameObject.Find(state_value);
                        if (obj == null) throw new NullReferenceException(state_value);
                        matsDic.Add(state_value, obj);
                    }
                    catch
                    {
                        Debug.Log("出现此类情况可能由于StateControl.json数据与当前模型不匹配，建议手动删除该文件及StateIndex.json，并且重新生成时间位置信息");
                        Debug.LogError("State_ChangeMats类结构中，物体在场景中找不到，名称为：" + state_value);
                        return;
                    }
                }

                Hashtable PARAMS = new Hashtable();

                // Joins every slot's material name with commas and keeps the " (Instance)" suffix:
                // a renderer with "Red (Instance)" and "Steel (Instance)" gives "Red
                // (Instance),Steel (Instance)".
                string strstart = obj.GetComponent<Renderer>().materials[0].name;
                for (int i = 1; i < obj.GetComponent<Renderer>().materials.Length; i++)
                {
                    strstart += "," + obj.GetComponent<Renderer>().materials[i].name;
                }

                // OldMats and NewMats start out identical with IsHighlight false, so replaying a
                // freshly captured entry removes the highlight until the entry is edited.
                PARAMS.Add("OldMats", strstart);
                PARAMS.Add("NewMats", strstart);
                PARAMS.Add("IsHighlight", false);
                case_data.AddData(state_value, PARAMS);
            }
            #endregion        
        }
        #endregion

        #region 状态生成方法
        /// <summary>
        /// Records the object's current materials as the state for one table row of one sheet, in
        /// the same shape that CaseInit uses for cases.
        /// </summary>
        public void InitState(string excel_name, int table_row, string state_value)
        {
            #region 状态初始化
            if (StateStorage == null)
            {
                Debug.LogError("State_HighlightByChangeMats类结构中， StateStorage状态数据结构参数未初始化！");
                return;
            }

            GameObject go = null;
            // Uses the same find-and-cache step as CaseInit, so an object cached here is reused by
            // SetState.
            if (!matsDic.TryGetValue(state_value, out go))
            {
                try
                {
                    go = GameObject.Find(state_value);
                    if (go == null) throw new NullReferenceException(state_value);
                    matsDic.Add(state_value, go);
                }
                catch
                {
                    Debug.Log("出现此类情况可能由于StateControl.json数据与当前模型不匹配，建议手动删除该文件及StateIndex.json，并且重新生成时间位置信息");
                    Debug.LogError("State_ChangeMats类结构中，物体在场景中找不到，名称为：" + state_value);
                    return;
                }
            }

            Hashtable PARAMS = new Hashtable();

            string strstart = go.GetComponent<Renderer>().materials[0].name;
            for (int i = 1; i < go.GetComponent<Renderer>().materials.Length; i++)
            {
                strstart = strstart + "," + go.GetComponent<Renderer>().materials[i].name;
            }

            PARAMS.Add("OldMats", strstart);
            PARAMS.Add("NewMats", strstart);
            PARAMS.Add("IsHighlight", false);
            // The entry is keyed by excel_name, table_row and state_value, and SetState reads it
            // back with the same three keys.
            StateStorage.AddData(excel_name, table_row, state_value, PARAMS);
            #endregion
        }
        /// <summary>
        /// Stores an edited state for one row. Only OldMats, NewMats and IsHighlight are copied out
        /// of state_para, so any other keys it holds are dropped.
        /// </summary>
        public void AddState(string excel_name, int table_row, string state_value, Hashtable state_para)
        {
            #region 状态添加、修改
            if (StateStorage == null)
            {
                Debug.LogError("State_HighlightByChangeMats类结构中， StateStorage状态数据结构参数未初始化！");
                return;
            }
            GameObject go = null;
            if (!matsDic.TryGetValue(state_value, out go))
            {
                try
                {
                    go = GameObject.Find(state_value);
                    if (go == null) throw new NullReferenceException(state_value);
                    matsDic.Add(state_value, go);
                }
                catch
                {
                    Debug.Log("出现此类情况可能由于StateControl.json数据与当前模型不匹配，建议手动删除该文件及StateIndex.json，并且重新生成时间位置信息");
                    Debug.LogError("State_ChangeMats类结构中，物体在场景中找不到，名称为：" + state_value);
                    return;
                }
            }

            Hashtable PARAMS = new Hashtable();

            // Values are copied as given, so NewMats must already be the comma-separated name list
            // that SetState splits.
            PARAMS.Add("OldMats", state_para["OldMats"]);
            PARAMS.Add("NewMats", state_para["NewMats"]);
            PARAMS.Add("IsHighlight", state_para["IsHighlight"]);
            StateStorage.AddData(excel_name, table_row, state_value, PARAMS);
            #endregion
        }
        /// <summary>
        /// Timeline counterpart of the apply branch in CaseInit: reads the row's entry from
        /// StateStorage and applies or removes the highlight. It resolves names in the same order,
        /// objMats first and Resources second.
        /// </summary>
        public void SetState(string excel_name, int table_row, string state_value)
        {
            #region 状态设置
            bool isSuccess = true;
            // StateStorage must already be assigned here; isSuccess comes back false when the row
            // holds no entry for this value.
            Hashtable state_para = StateStorage.GetHashData(excel_name, table_row, state_value, ref isSuccess);
            if (isSuccess)
            {
                GameObject obj = null;
                // Objects seen by InitState, AddState or earlier SetState calls in this instance
                // come from the cache.
                if (matsDic.TryGetValue(state_value, out obj))
                {
                    if (Convert.ToBoolean(state_para["IsHighlight"]))
                    {
                        string[] newmatsstr = state_para["NewMats"].ToString().Split(',');
                        Material[] MATReal = new Material[newmatsstr.Length];
                        for (int j = 0; j < newmatsstr.Length; j++)
                        {
                            string MATname = newmatsstr[j];
                            if (MATname.Contains(" (Instance)"))
                            {
                                MATname = MATname.Substring(0, MATname.Length - 11);
                            }
                            if (objMats.ContainsKey(state_value))
                            {
                                if (objMats[state_value].ContainsKey(MATname))
                                {
                                    MATReal[j] = objMats[state_value][MATname];
                                }
                                else
                                {
                                    try
                                    {
                                        if (!Directory.Exists(Application.dataPath + "/Resources/_Sketch/" + MotionPlatformData.projectName + "/_材质及预制件"))
                                        {
                                            Debug.LogError(Application.dataPath + "/Resources/_Sketch/" + MotionPlatformData.projectName + "目录下不存在_材质及预制件文件夹");
                                        }
                                        MATReal[j] = (Material)Resources.Load("_Sketch/" + MotionPlatformData.projectName + "/_材质及预制件/" + MATname);
                                    }
                                    catch
                                    {
                                        Debug.LogError(MATname + "材质球不在Resources/_Sketch/" + MotionPlatformData.projectName + "/_材质及预制件目录下");
                                    }
                                }
                            }
                            else
                            {
                                Debug.Log("出现此类情况可能由于CaseStateControl.json数据与当前模型不匹配，建议手动删除该文件及CaseStateIndex.json，并且重新生成时间位置信息");
                                Debug.LogError("项目中不存在该材质球，名称为" + MATname);
                            }
                        }

                        HighlightByChangeMatsControl.AddHighlightOBJ(obj, MATReal);
                    }
                    else
                    {
                        HighlightByChangeMatsControl.DeleteHigglightOBJ(obj);
                    }
                }
                else
                {
                    // When the object is not cached, it is found and cached first, then the same
                    // material resolution as the cached branch runs.
                    obj = GameObject.Find(state_value);
                    matsDic.Add(state_value, obj);
                    if (Convert.ToBoolean(state_para["IsHighlight"]))
                    {
                        string[] newmatsstr = state_para["NewMats"].ToString().Split(',');
                        Material[] MATReal = new Material[newmatsstr.Length];
                        for (int j = 0; j < newmatsstr.Length; j++)
                        {
                            string MATname = newmatsstr[j];
                            if (MATname.Contains(" (Instance)"))
                            {
                                MATname = MATname.Substring(0, MATname.Length - 11);
                            }
                            if (objMats.ContainsKey(state_value))
                            {
                                if (objMats[state_value].ContainsKey(MATname))
                                {
                                    MATReal[j] = objMats[state_value][MATname];
                                }
                                else
                                {
                                    try
                                    {
                                        if (!Directory.Exists(Application.dataPath + "/Resources/_Sketch/" + MotionPlatformData.projectName + "/_材质及预制件"))
                                        {
                                            Debug.LogError(Application.dataPath + "/Resources/_Sketch/" + MotionPlatformData.projectName + "目录下不存在_材质及预制件文件夹");
                                        }
                                        MATReal[j] = (Material)Resources.Load("_Sketch/" + MotionPlatformData.projectName + "/_材质及预制件/" + MATname);
                                    }
                                    catch
                                    {
                                        Debug.LogError(MATname + "材质球不在Resources/_Sketch/" + MotionPlatformData.projectName + "/_材质及预制件目录下");
                                    }
                                }
                            }
                            else
                            {
                                Debug.Log("出现此类情况可能由于CaseStateControl.json数据与当前模型不匹配，建议手动删除该文件及CaseStateIndex.json，并且重新生成时间位置信息");
                                Debug.LogError("项目中不存在该材质球，名称为" + MATname);
                            }
                        }
                        HighlightByChangeMatsControl.AddHighlightOBJ(obj, MATReal);
                    }
                    else
                    {
                        HighlightByChangeMatsControl.DeleteHigglightOBJ(obj);
                    }
                }
            }
            else
            {
                // Reached when the row has no entry for this value; only a hint is logged and the
                // object's materials stay unchanged.
                Debug.Log("不要着急O(∩_∩)O~，出现此类信息是因为该案例生成时间位置信息中自动增加了状态信息，而因为该信息是中间加入的，开始的地方未记录，所以重新运行一下Unity，勾选生成位置信息，点击【开始】，这样就完成了，State_HighlightByChangeMats类（切换材质高亮）状态设置错误，状态索引:" + state_value + "！");
            }
            #endregion
        }
        #endregion

    }
}
