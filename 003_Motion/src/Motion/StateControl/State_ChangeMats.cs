/*
 * Saves and restores the full list of materials on an object's Renderer, stored as comma-joined
 * material names under NewMats, with OldMats kept alongside. ParaInit must run first. For every
 * listed object it snapshots the material instances the renderer starts with, keyed by name
 * without the " (Instance)" suffix. A restore (SetState, or CaseInit with is_set_state true)
 * splits NewMats and resolves each name from that snapshot, falling back to Resources.Load from
 * the project's material folder. It then assigns the resulting array to the renderer. A capture
 * (InitState, or CaseInit otherwise) writes the current names; AddState stores names supplied by
 * the caller.
 */
using Blueprint.Data;
using Motion.MotionPlatform;
using Motion.StateControl;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
namespace Motion.StateControl
{
    public class State_ChangeMats : IStateInsterface
    {
        /// <summary>
        /// Caches GameObjects by name (the state_value) so each is looked up with GameObject.Find
        /// only once.
        /// </summary>
        private Dictionary<string, GameObject> matsDic = new Dictionary<string, GameObject>();
        //第一个string代表对象名称，第二个string代表材质球名称
        private Dictionary<string, Dictionary<string, Material>> objMats = new Dictionary<string, Dictionary<string, Material>>();
        public StateDataUnit StateStorage { get; set; }
        /// <summary>
        /// Rebuilds objMats from scratch, discarding any earlier snapshot. An object that is
        /// missing or has no Renderer makes the lookup throw and is skipped with a log. A name
        /// repeated in the list makes objMats.Add throw, so the first snapshot for it is kept.
        /// </summary>
        public void ParaInit(List<string> state_value_list)
        {
            objMats = new Dictionary<string, Dictionary<string, Material>>();
            for (int i = 0; i < state_value_list.Count;i++ )
            {
                string objName = state_value_list[i];
                try
                {
                    Dictionary<string, Material> matDic = new Dictionary<string, Material>();
                    // Renderer.materials gives this renderer's own material instances, so later
                    // restores reassign these same instances rather than the shared assets.
                    Material[] materials = GameObject.Find(objName).GetComponent<Renderer>().materials;
                    for (int j = 0; j < materials.Length;j++ )
                    {
                        string matName = materials[j].name;
                        // Unity names instanced materials with a trailing " (Instance)", which is
                        // 11 characters. Dropping them turns "Metal (Instance)" into "Metal", the
                        // form that NewMats names are matched against after the same trimming.
                        if (matName.Contains(" (Instance)"))
                        {
                            matName = matName.Substring(0, matName.Length - 11);
                        }
                        // When two slots share a base name only the first instance is kept, so
                        // both slots get that instance on restore.
                        if (!matDic.ContainsKey(matName))
                        {
                            matDic.Add(matName, materials[j]);
                        }
                    }
                    objMats.Add(objName, matDic);
                }
                catch
                {
                    Debug.Log("出现此类情况可能由于StateControl.json数据与当前模型不匹配，建议手动删除该文件及StateIndex.json，并且重新生成时间位置信息");
                    Debug.LogError("场景中不存在物体:" + objName);
                }
            }
        }
        /// <summary>
        /// With is_set_state true, rebuilds the renderer's material array from case_data's NewMats.
        /// With false, captures the current names into case_data as both OldMats and NewMats.
        /// </summary>
        public void CaseInit(StateCaseDataUnit case_data, string state_value, bool is_set_state)
        {
            if (is_set_state)
            {
                bool is_right = true;
                Hashtable state_hash = case_data.GetHashData( state_value, ref is_right);
                if (is_right)
                {
                    GameObject gameObject = null;
                    // Both branches below resolve materials the same way; the uncached one first
                    // finds and caches the object.
                    if (matsDic.TryGetValue(state_value, out gameObject))
                    {
                        // Each comma-separated name yields one slot, so the renderer ends up with
                        // exactly as many materials as names listed; "Metal (Instance),Glass"
                        // gives two slots.
                        string[] NewMats = state_hash["NewMats"].ToString().Split(',');
                        Material[] materials = new Material[NewMats.Length];
                        for (int i = 0; i < materials.Length; i++)
                        {
                            string matName = NewMats[i];
                            if (matName.Contains(" (Instance)"))
                            {
                                matName = matName.Substring(0, matName.Length - 11);
                            }
                            if (objMats.ContainsKey(state_value))
                            {
                                if (objMats[state_value].ContainsKey(matName))
                                {
                                    // The ParaInit snapshot is preferred, so the object's own
                                    // original instance is put back.
                                    materials[i] = objMats[state_value][matName];
                                }
                                else
                                {
                                    try
                                    {
                                        // The folder check only logs; the load below is attempted
                                        // either way.
                                        if (!Directory.Exists(Application.dataPath + "/Resources/_Sketch/" + MotionPlatformData.projectName + "/_材质及预制件"))
                                        {
                                            Debug.LogError(Application.dataPath + "/Resources/_Sketch/" + MotionPlatformData.projectName + "目录下不存在_材质及预制件文件夹");
                                        }
                                        // Resources paths are relative to a Resources folder and
                                        // omit the file extension. Resources.Load returns null
                                        // when nothing exists there, which leaves the slot null.
                                        // The catch is reached when the asset found is not a
                                        // Material and the cast fails.
                                        materials[i] = (Material)Resources.Load( "_Sketch/" + MotionPlatformData.projectName + "/_材质及预制件/" + matName);
                                    }
                                    catch
                                    {
                                        Debug.LogError(matName + "材质球不在Resources/_Sketch/" + MotionPlatformData.projectName + "/_材质及预制件目录下");
                                    }
                                }
                            }
                            else
                            {
                                // Without a ParaInit snapshot for this object no name is resolved,
                                // and the slot stays null.
                                Debug.Log("出现此类情况可能由于CaseStateControl.json数据与当前模型不匹配，建议手动删除该文件及CaseStateIndex.json，并且重新生成时间位置信息");
                                Debug.LogError("项目中不存在该材质球，名称为" + matName);
                            }
                        }
                        // Assigning the whole array replaces every material slot at once,
                        // including any slot left null above.
                        gameObject.GetComponent<Renderer>().materials = materials;
                    }
                    else
                    {
                        gameObject = GameObject.Find(state_value);
                        if (gameObject == null)
                        {
                            Debug.LogError("State_ChangeMats类结构中，物体在场景中找不到，名称为：" + state_value);
                            return;
                        }
                        matsDic.Add( state_value, gameObject);

                        string[] NewMats = state_hash["NewMats"].ToString().Split(',');
                        Material[] materials = new Material[NewMats.Length];
                        for (int i = 0; i < materials.Length; i++)
                        {
                            string matName = NewMats[i];
                            if (matName.Contains(" (Instance)"))
                            {
                                matName = matName.Substring(0, matName.Length - 11);
                            }
                            if (objMats.ContainsKey(state_value))
                            {
                                if (objMats[state_value].ContainsKey(matName))
                                {
                                    materials[i] = objMats[state_value][matName];
                                }
                                else
                                {
                                    try
                                    {
                                        if (!Directory.Exists(Application.dataPath + "/Resources/_Sketch/" + MotionPlatformData.projectName + "/_材质及预制件"))
                                        {
                                            Debug.LogError(Application.dataPath + "/Resources/_Sketch/" + MotionPlatformData.projectName + "目录下不存在_材质及预制件目录");
                                        }
                                        materials[i] = (Material)Resources.Load( "_Sketch/" + MotionPlatformData.projectName + "/_材质及预制件/" + matName);
                                    }
                                    catch
                                    {
                                        Debug.LogError(matName + "材质球不在Resources/_Sketch/" + MotionPlatformData.projectName + "/_材质及预制件目录下");
                                    }
                                }
                            }
                            else
                            {
                                Debug.Log("出现此类情况可能由于CaseStateControl.json数据与当前模型不匹配，建议手动删除该文件及CaseStateIndex.json，并且重新生成时间位置信息");
                                Debug.LogError("项目中不存在该材质球，名称为" + matName);
                                // In this branch a missing snapshot stops the restore at the first
                                // name, before the renderer is touched.
                                return;
                            }
                        }
                        gameObject.GetComponent<Renderer>().materials = materials;
                    }
                }
                else
                {
                    Debug.Log("出现此类情况一般由于生成时间信息产生，是由于CaseStateIndex中自动增加了新的状态记录，而新数据在CaseStateControl.json中并未记录，请再生成时间位置信息，State_ChangeMats类（切换材质）状态设置错误，状态索引:" + state_value + "！");
                    return;
                }
            }
            else
            {
                GameObject gameObject = null;
                if (!matsDic.TryGetValue(state_value, out gameObject))
                {
                    try
                    {
                        gameObject = GameObject.Find(state_value);
                        if (gameObject == null)
                        {
                            throw new Exception(state_value);
                        }
                        matsDic.Add( state_value, gameObject);
                    }
                    catch
                    {
                        Debug.Log("出现此类情况可能由于CaseStateControl.json数据与当前模型不匹配，建议手动删除该文件及CaseStateIndex.json，并且重新生成时间位置信息");
                        Debug.LogError("State_ChangeMats类结构中，物体在场景中找不到，名称为：" + state_value);
                        return;
                    }
                }
                Hashtable table = new Hashtable();
                // Requires at least one material on the renderer. Names are joined with commas and
                // keep Unity's " (Instance)" suffix, e.g. "Metal (Instance),Glass (Instance)"; a
                // restore trims the suffix again.
                string mats = gameObject.GetComponent<Renderer>().materials[0].name;
                for (int i = 1; i < gameObject.GetComponent<Renderer>().materials.Length; i++)
                {
                    mats = mats + "," + gameObject.GetComponent<Renderer>().materials[i].name;
                }
                // OldMats and NewMats start equal, so applying a freshly captured record puts back
                // the same materials; NewMats is the only key a restore reads.
                table.Add("OldMats", mats);
                table.Add("NewMats", mats);
                case_data.AddData( state_value, table);
            }
        }
        /// <summary>
        /// Captures the current material names into StateStorage for the excel name and row, in the
        /// same format as CaseInit's capture branch.
        /// </summary>
        public void InitState(string excel_name, int table_row, string state_value)
        {
            if (StateStorage == null)
            {
                Debug.LogError("State_ChangeMats类结构中， StateStorage状态数据结构参数未初始化！");
                return;
            }
            GameObject gameObject = null;
            if (!matsDic.TryGetValue(state_value, out gameObject))
            {
                try
                {
                    gameObject = GameObject.Find(state_value);
                    if (gameObject == null)
                    {
                        throw new Exception(state_value);
                    }
                    matsDic.Add( state_value, gameObject);
                }
                catch
                {
                    Debug.Log("出现此类情况可能由于StateControl.json数据与当前模型不匹配，建议手动删除该文件及StateIndex.json，并且重新生成时间位置信息");
                    Debug.LogError("State_ChangeMats类结构中，物体在场景中找不到，名称为：" + state_value);
                    return;
                }
            }
            Hashtable table = new Hashtable();
            string mats = gameObject.GetComponent<Renderer>().materials[0].name;
            for (int i = 1; i < gameObject.GetComponent<Renderer>().materials.Length; i++)
            {
                mats = mats + "," + gameObject.GetComponent<Renderer>().materials[i].name;
            }
            table.Add("OldMats", mats);
            table.Add("NewMats", mats);
            StateStorage.AddData(excel_name, table_row, state_value, table);
        }
        /// <summary>
        /// Stores OldMats and NewMats exactly as the caller passed them. Only NewMats is read on
        /// restore, so it must be a comma-separated list of material names. The object is looked up
        /// and cached here so SetState can reuse it.
        /// </summary>
        public void AddState(string excel_name, int table_row, string state_value, Hashtable state_para)
        {
            if (StateStorage == null)
            {
                Debug.LogError("State_ChangeMats类结构中， StateStorage状态数据结构参数未初始化！");
                return;
            }
            GameObject gameObject = null;
            if (!matsDic.TryGetValue(state_value, out gameObject))
            {
                try
                {
                    gameObject = GameObject.Find(state_value);
                    if (gameObject == null)
                    {
                        throw new Exception(state_value);
                    }
                    matsDic.Add( state_value, gameObject);
                }
                catch
                {
                    Debug.Log("出现此类情况可能由于StateControl.json数据与当前模型不匹配，建议手动删除该文件及StateIndex.json，并且重新生成时间位置信息");
                    Debug.LogError("State_ChangeMats类结构中，物体在场景中找不到，名称为：" + state_value);
                    return;
                }
            }
            Hashtable table = new Hashtable();
            table.Add("OldMats", state_para["OldMats"]);
            table.Add("NewMats", state_para["NewMats"]);
            StateStorage.AddData(excel_name, table_row, state_value, table);
        }
        /// <summary>
        /// Restores the row's NewMats onto the renderer, resolving names the same way as CaseInit's
        /// set branch; StateStorage must be assigned.
        /// </summary>
        public void SetState(string excel_name, int table_row, string state_value)
        {
            bool isRight = true;
            Hashtable table = StateStorage.GetHashData(excel_name, table_row, state_value, ref isRight);
            if (isRight)
            {
                GameObject gameObject = null;
                if (matsDic.TryGetValue(state_value, out gameObject))
                {
                    // Example: with a ParaInit snapshot of {Metal, Glass} and NewMats
                    // "Glass,Rust", slot 0 gets the snapshot's Glass instance and slot 1 is loaded
                    // from Resources as Rust.
                    string[] NewMats = table["NewMats"].ToString().Split(',');
                    Material[] materials = new Material[NewMats.Length];
                    for (int i = 0; i < materials.Length; i++)
                    {
                        string matName = NewMats[i];
                        if (matName.Contains(" (Instance)"))
                        {
                            matName = matName.Substring(0, matName.Length - 11);
                        }
                        if (objMats.ContainsKey(state_value))
                        {
                            if (objMats[state_value].ContainsKey(matName))
                            {
                                materials[i] = objMats[state_value][matName];
                            }
                            else
                            {
                                try
                                {
                                    if (!Directory.Exists(Application.dataPath + "/Resources/_Sketch/" + MotionPlatformData.projectName + "/_材质及预制件"))
                                    {
                                        Debug.LogError(Application.dataPath + "/Resources/_Sketch/" + MotionPlatformData.projectName + "目录下不存在_材质及预制件文件夹");
                                    }
                                    materials[i] = (Material)Resources.Load( "_Sketch/" + MotionPlatformData.projectName + "/_材质及预制件/" + matName);
                                }
                                catch
                                {
                                    Debug.LogError(matName + "材质球不在Resources/_Sketch/" + MotionPlatformData.projectName + "/_材质及预制件目录下");
                                }
                            }
                        }
                        else
                        {
                            Debug.Log("出现此类情况可能由于StateControl.json数据与当前模型不匹配，建议手动删除该文件及StateIndex.json，并且重新生成时间位置信息");
                            Debug.LogError("项目中不存在该材质球，名称为" + matName);
                        }
                    }
                    gameObject.GetComponent<Renderer>().materials = materials;
                }
                else
                {
                    // First restore for this name: the object is found and cached before its
                    // materials are resolved.
                    gameObject = GameObject.Find(state_value);
                    if (gameObject == null)
                    {
                        Debug.LogError("State_ChangeMats类结构中，物体在场景中找不到，名称为：" + state_value);
                        return;
                    }
                    matsDic.Add( state_value, gameObject);


                    string[] NewMats = table["NewMats"].ToString().Split(',');
                    Material[] materials = new Material[NewMats.Length];
                    for (int i = 0; i < materials.Length; i++)
                    {
                        string matName = NewMats[i];
                        if (matName.Contains(" (Instance)"))
                        {
                            matName = matName.Substring(0, matName.Length - 11);
                        }
                        if (objMats.ContainsKey(state_value))
                        {
                            if (objMats[state_value].ContainsKey(matName))
                            {
                                materials[i] = objMats[state_value][matName];
                            }
                            else
                            {
                                try
                                {
                                    if (!Directory.Exists(Application.dataPath + "/Resources/_Sketch/" + MotionPlatformData.projectName + "/_材质及预制件"))
                                    {
                                        Debug.LogError(Application.dataPath + "/Resources/_Sketch/" + MotionPlatformData.projectName + "目录下不存在_材质及预制件文件夹");
                                    }
                                    materials[i] = (Material)Resources.Load( "_Sketch/" + MotionPlatformData.projectName + "/_材质及预制件/" + matName);
                                }
                                catch
                                {
                                    Debug.LogError(matName + "材质球不在Resources/_Sketch/" + MotionPlatformData.projectName + "/_材质及预制件目录下");
                                }
                            }
                        }
                        else
                        {
                            // Here the loop continues after logging, so the array is still
                            // assigned with this slot left null.
                            Debug.Log("出现此类情况可能由于StateControl.json数据与当前模型不匹配，建议手动删除该文件及StateIndex.json，并且重新生成时间位置信息");
                            Debug.LogError("项目中不存在该材质球，名称为" + matName);
                        }
                    }
                    gameObject.GetComponent<Renderer>().materials = materials;
                }
            }
            else
            {
                // Logged when no data is stored for this key; the renderer is left untouched.
                Debug.Log("不要着急O(∩_∩)O~，出现此类信息是因为该案例生成时间位置信息中自动增加了状态信息，而因为该信息是中间加入的，开始的地方未记录，所以重新运行一下Unity，勾选生成位置信息，点击【开始】，这样就完成了，State_ChangeMats类（切换材质）状态设置错误，状态索引:" + state_value + "！");
            }
        }
        
    }
}
