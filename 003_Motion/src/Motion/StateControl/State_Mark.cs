/*
 * Records and restores line-mark objects for teaching steps. Recording reads a mark's local
 * position, Euler angles, scale and renderer visibility into a Hashtable stored under its state
 * key. Restoring looks the mark up under the recorded parent, instantiates the recorded prefab
 * from Resources when the mark is absent, and then reapplies those values. CaseInit serves the
 * per-case store, with is_set_state choosing restore or record, while InitState, AddState and
 * SetState serve StateStorage keyed by table name and row. The state key is both the mark's scene
 * name and a '~'-separated string whose first two parts name the parent and the prefab, and
 * matsDic caches each mark object by key across all of these calls.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Motion.MotionPlatform;

namespace Motion.StateControl
{
    /// <summary>
    /// 划线标记
    /// </summary>
    public class State_Mark : IStateInsterface
    {
        /// <summary>
        /// Row-keyed store used by InitState, AddState and SetState; InitState and AddState log and
        /// return when it is null.
        /// </summary>
        public StateDataUnit StateStorage { set; get; }

        /// <summary>
        /// Mark objects by state key, filled the first time a key is looked up. An entry can hold
        /// null when AddState found nothing, and a destroyed object in it compares equal to null
        /// under Unity's equality; the restore paths turn either case into a fresh instantiation.
        /// </summary>
        private Dictionary<string, GameObject> matsDic = new Dictionary<string, GameObject>();


        /// <summary>
        /// Takes no setup data; the list is ignored.
        /// </summary>
        public void ParaInit(List<string> state_value_list) { }
        /// <summary>
        /// With is_set_state true, restores the mark from the case record for state_value; with
        /// false, records the mark's current transform and visibility into case_data under that
        /// key.
        /// </summary>
        public void CaseInit(StateCaseDataUnit case_data, string state_value, bool is_set_state)
        {
            if (is_set_state)
            {
                bool is_inin = true;
                // is_inin comes back false when case_data holds no record for this key, which
                // skips the restore and only logs.
                Hashtable json = case_data.GetHashData(state_value, ref is_inin);
                if (is_inin == true)
                {
                    GameObject StateMat;
                    // For a cached key this still prefers a child of the recorded parent with the
                    // same name, so a mark re-created under that parent wins over the cached
                    // object.
                    if (matsDic.TryGetValue(state_value,out StateMat))
                    {
                        // json["Gamobject"] holds the parent name, taken from the first '~' part
                        // of the key when recorded; if no object has that name, FindStateParent is
                        // null and the loop below throws a NullReferenceException out of this
                        // method.
                        GameObject FindStateParent = GameObject.Find(json["Gamobject"].ToString());
                        foreach (Transform item in FindStateParent.transform)
                        {
                            if (item.gameObject.name == state_value)
                            {
                                StateMat = item.gameObject;
                                break;
                            }
                        }
                        // Null only when the cached object was destroyed (or cached as null) and
                        // the parent has no child with the key's name; only then is the prefab
                        // loaded.
                        if (StateMat == null)
                        {
                            // Checks that the prefab can be loaded from Resources before
                            // instantiating, so a project without the material and prefab folder
                            // logs and stops instead of instantiating.
                            if (Resources.Load("_Sketch/" + MotionPlatform.MotionPlatformData.projectName + "/_材质及预制件/" + json["Prefab"].ToString()) == null)
                            {
                                Debug.Log("出现此类情况可能由于CaseStateControl.json数据与当前模型不匹配，建议手动删除该文件及CaseStateIndex.json，并且重新生成时间位置信息");
                                Debug.LogError(Application.dataPath + "/Resources/_Sketch/" + MotionPlatform.MotionPlatformData.projectName + "目录下不存在_材质及预制件文件夹");
                                return;
                            }
                            // Loads from _Sketch/<projectName>/_材质及预制件/<Prefab>; the instance is
                            // renamed to the full key so that later GameObject.Find calls and
                            // child-name matches find it.
                            StateMat = Object.Instantiate(Resources.Load("_Sketch/" + MotionPlatform.MotionPlatformData.projectName + "/_材质及预制件/" + json["Prefab"].ToString())) as GameObject;
                            StateMat.name = state_value;
                        }
                        // The parent is set before the local values so that they apply relative to
                        // the recorded parent; for example, Pos "0,0,0" puts the mark at the
                        // parent's origin.
                        matsDic[state_value] = StateMat;
                        StateMat.transform.parent = FindStateParent.transform;
                        StateMat.transform.localPosition = Motion_Compute.Vector3Conversion(json["Pos"].ToString(), ref is_inin);
                        StateMat.transform.localEulerAngles = Motion_Compute.Vector3Conversion(json["Eul"].ToString(), ref is_inin);
                        StateMat.transform.localScale = Motion_Compute.Vector3Conversion(json["Scale"].ToString(), ref is_inin);
                        // Visibility is restored only through the Renderer, so the object itself
                        // stays active; a mark without a Renderer throws here.
                        StateMat.GetComponent<Renderer>().enabled = Motion_Compute.BoolConversion(json["Show"].ToString(), ref is_inin);
                    }
                    else
                    {
                        // First restore for this key: a missing parent or a missing renderer
                        // throws inside this try and is logged as a scene mismatch.
                        try
                        {
                            // A direct scene search by the key's name is tried first, then
                            // replaced by a same-named child of the recorded parent if one exists.
                            StateMat = GameObject.Find(state_value);
                            GameObject FindStateParents = GameObject.Find(json["Gamobject"].ToString());
                            foreach (Transform item in FindStateParents.transform)
                            {
                                if (item.gameObject.name == state_value)
                                {
                                    StateMat = item.gameObject;
                                    break;
                                }
                            }
                            if (StateMat == null)
                            {
                                if (Resources.Load("_Sketch/" + MotionPlatform.MotionPlatformData.projectName + "/_材质及预制件/" + json["Prefab"].ToString()) == null)
                                {
                                    Debug.Log("出现此类情况可能由于CaseStateControl.json数据与当前模型不匹配，建议手动删除该文件及CaseStateIndex.json，并且重新生成时间位置信息");
                                    Debug.LogError(Application.dataPath + "/Resources/_Sketch/" + MotionPlatform.MotionPlatformData.projectName + "目录下不存在_材质及预制件文件夹");
                                    return;
                                }
                                StateMat = Object.Instantiate(Resources.Load("_Sketch/" + MotionPlatform.MotionPlatformData.projectName + "/_材质及预制件/" + json["Prefab"].ToString())) as GameObject;
                                StateMat.name = state_value;
                            }
                            StateMat.transform.parent = FindStateParents.transform;
                            StateMat.transform.localPosition = Motion_Compute.Vector3Conversion(json["Pos"].ToString(), ref is_inin);
                            StateMat.transform.localEulerAngles = Motion_Compute.Vector3Conversion(json["Eul"].ToString(), ref is_inin);
                            StateMat.transform.localScale = Motion_Compute.Vector3Conversion(json["Scale"].ToString(), ref is_inin);
                            StateMat.GetComponent<Renderer>().enabled = Motion_Compute.BoolConversion(json["Show"].ToString(), ref is_inin);
                            // The object is cached only after a full restore; a throw before this
                            // line leaves the key uncached, so the next call searches again.
                            matsDic.Add(state_value, StateMat);
                        }
                        catch
                        {
                            Debug.Log("出现此类情况可能由于CaseStateControl.json数据与当前模型不匹配，建议手动删除该文件及CaseStateIndex.json，并且重新生成时间位置信息");
                            Debug.LogError("State_Mark类结构中，物体在场景中找不到，名称为：" + state_value);
                        }
                    }
                }
                else
                {
                    Debug.Log("出现此类情况一般由于生成时间信息产生，是由于CaseStateIndex中自动增加了新的状态记录，而新数据在CaseStateControl.json中并未记录，请再生成时间位置信息，State_Mark类（划线标记）状态设置错误，状态索引:" + state_value + "！");
                }
            }
            else
            {
                // Record path: reads the mark's current values into a new Hashtable using the same
                // key names that the restore path reads.
                GameObject StateMat;
                Hashtable json = new Hashtable();
                // The key format is parent~prefab: for example, "LineRoot~RedLine" gives Gamobject
                // "LineRoot" and Prefab "RedLine"; a key without '~' makes data_datas[1] throw
                // IndexOutOfRangeException.
                string[] data_datas = state_value.Split('~');
                if (!matsDic.TryGetValue(state_value, out StateMat))
                {
                    try
                    {StateMat = GameObject.Find(state_value);}
                    catch
                    {
                        Debug.Log("出现此类情况可能由于CaseStateControl.json数据与当前模型不匹配，建议手动删除该文件及CaseStateIndex.json，并且重新生成时间位置信息");
                        Debug.LogError("State_Mark类结构中，物体在场景中找不到，名称为：" + state_value);
                        return;
                    }
                }
                // No mark is in the scene yet, so a default record is stored (origin, no rotation,
                // unit scale, hidden). A later restore then instantiates the prefab under the
                // parent but keeps it invisible until a step records it as shown.
                if (StateMat == null)
                {
                    json.Add("Gamobject", data_datas[0]);
                    json.Add("Prefab", data_datas[1]);
                    json.Add("Pos", "0,0,0");
                    json.Add("Eul", "0,0,0");
                    json.Add("Scale", "1,1,1");
                    json.Add("Show", "false");
                    case_data.AddData(state_value, json);
                    return;
                }
                else
                {
                    // The guard is needed because the object may have come from the scene search
                    // rather than from the cache.
                    if (!matsDic.ContainsKey(state_value))
                    {
                        matsDic.Add(state_value, StateMat);
                    }
                }
                json.Add("Gamobject", data_datas[0]);
                json.Add("Prefab", data_datas[1]);
                Vector3 st_pos = StateMat.transform.localPosition;
                // Vectors are stored as "x,y,z" strings; for example, localPosition (1.5, 0, 2)
                // becomes "1.5,0,2", the form later passed to Vector3Conversion on restore.
                json.Add("Pos", st_pos.x + "," + st_pos.y + "," + st_pos.z);
                Vector3 St_eul = StateMat.transform.localEulerAngles;
                json.Add("Eul", St_eul.x + "," + St_eul.y + "," + St_eul.z);
                Vector3 st_scale = StateMat.transform.localScale;
                json.Add("Scale", st_scale.x + "," + st_scale.y + "," + st_scale.z);
                // Show is stored as a bool here but as the string "false" in the default record;
                // restore calls ToString on either value before BoolConversion.
                json.Add("Show", StateMat.GetComponent<Renderer>().enabled);
                case_data.AddData(state_value, json);
            }
        }
        /// <summary>
        /// Records like the record path of CaseInit, but stores the result in StateStorage under
        /// the table name and row, so each row keeps its own snapshot of the mark.
        /// </summary>
        public void InitState(string excel_name, int table_row, string state_value)
        {
            if (StateStorage == null)
            {
                Debug.LogError("State_Mark类结构中， StateStorage状态数据结构参数未初始化！");
                return;
            }
            GameObject StateMat;
            Hashtable json = new Hashtable();
            string[] data_datas = state_value.Split('~');
            if (!matsDic.TryGetValue(state_value,out StateMat))
            {
                try
                { StateMat = GameObject.Find(state_value);}
                catch
                {
                    Debug.Log("出现此类情况可能由于StateControl.json数据与当前模型不匹配，建议手动删除该文件及StateIndex.json，并且重新生成时间位置信息");
                    Debug.LogError("State_Mark类结构中，物体在场景中找不到，名称为：" + state_value);
                    return;
                }
            }
            // A mark not yet in the scene gets the same default hidden record as in CaseInit.
            if (StateMat == null)
            {
                json.Add("Gamobject", data_datas[0]);
                json.Add("Prefab", data_datas[1]);
                json.Add("Pos", "0,0,0");
                json.Add("Eul", "0,0,0");
                json.Add("Scale", "1,1,1");
                json.Add("Show", "false");
                StateStorage.AddData(excel_name, table_row, state_value, json);
                return;
            }
            else
            {
                if (!matsDic.ContainsKey(state_value))
                {
                    matsDic.Add(state_value, StateMat);
                }
            }
            json.Add("Gamobject", data_datas[0]);
            json.Add("Prefab", data_datas[1]);
            Vector3 st_pos = StateMat.transform.localPosition;
            json.Add("Pos", st_pos.x + "," + st_pos.y + "," + st_pos.z);
            Vector3 St_eul = StateMat.transform.localEulerAngles;
            json.Add("Eul", St_eul.x + "," + St_eul.y + "," + St_eul.z);
            Vector3 st_scale = StateMat.transform.localScale;
            json.Add("Scale", st_scale.x + "," + st_scale.y + "," + st_scale.z);
            json.Add("Show", StateMat.GetComponent<Renderer>().enabled);
            StateStorage.AddData(excel_name, table_row, state_value, json);
        }
        /// <summary>
        /// Stores a record supplied by the caller instead of reading the scene. The six fields are
        /// copied under the same keys, and a key missing from state_para is copied as null.
        /// </summary>
        public void AddState(string excel_name, int table_row,string state_value,Hashtable state_para)
        {
            if (StateStorage == null)
            {
                Debug.LogError("State_Mark类结构中， StateStorage状态数据结构参数未初始化！");
                return;
            }
            GameObject StateMat;
            if (!matsDic.TryGetValue(state_value,out StateMat))
            {
                try
                {
                    // If the mark is absent, Find returns null and null is cached; SetState then
                    // takes its cached branch, where the null check instantiates the prefab.
                    StateMat = GameObject.Find(state_value);
                    matsDic.Add(state_value, StateMat);
                }
                catch
                {
                    Debug.Log("出现此类情况可能由于StateIndex.json数据与当前模型不匹配，建议手动删除该文件及StateIndex.json，并且重新生成时间位置信息");
                    Debug.LogError("State_Mark类结构中，物体在场景中找不到，名称为：" + state_value);
                    return;
                }
            }
            Hashtable json = new Hashtable();
            json.Add("Gamobject", state_para["Gamobject"]);
            json.Add("Prefab", state_para["Prefab"]);
            json.Add("Pos", state_para["Pos"]);
            json.Add("Eul",state_para["Eul"]);
            json.Add("Scale", state_para["Scale"]);
            json.Add("Show",state_para["Show"]);
            StateStorage.AddData(excel_name, table_row, state_value, json);
        }
        /// <summary>
        /// Restores the mark for this table row by reading the row's record from StateStorage,
        /// which must be set because it is read without a check. It then applies the parent, local
        /// transform and visibility, instantiating the prefab when no matching object exists.
        /// </summary>
        public void SetState(string excel_name, int table_row, string state_value)
        {
            bool is_inin = true;
            Hashtable json= StateStorage.GetHashData(excel_name, table_row, state_value, ref is_inin);
            if (is_inin == true)
            {
                GameObject StateMat;
                // Uses the same two lookup paths as the restore in CaseInit: the cached path
                // returns right after applying, and the uncached path caches the object only after
                // a successful restore.
                if(matsDic.TryGetValue(state_value,out StateMat))
                {
                    GameObject FindStateParent = GameObject.Find(json["Gamobject"].ToString());
                    foreach (Transform item in FindStateParent.transform)
                    {
                        if (item.gameObject.name == state_value)
                        {
                            StateMat = item.gameObject;
                            break;
                        }
                    }
                    if (StateMat == null)
                    {
                        if (Resources.Load("_Sketch/" + MotionPlatform.MotionPlatformData.projectName + "/_材质及预制件/" + json["Prefab"].ToString()) == null)
                        {
                            Debug.Log("出现此类情况可能由于StateControl.json数据与当前模型不匹配，建议手动删除该文件及StateIndex.json，并且重新生成时间位置信息");
                            Debug.LogError(Application.dataPath + "/Resources/_Sketch/" + MotionPlatform.MotionPlatformData.projectName + "目录下不存在_材质及预制件文件夹");
                            return;
                        }
                        StateMat = Object.Instantiate(Resources.Load("_Sketch/" + MotionPlatform.MotionPlatformData.projectName + "/_材质及预制件/" + json["Prefab"].ToString())) as GameObject;
                        StateMat.name = state_value;
                    }
                    matsDic[state_value] = StateMat;
                    StateMat.transform.parent = FindStateParent.transform;
                    StateMat.transform.localPosition = Motion_Compute.Vector3Conversion(json["Pos"].ToString(), ref is_inin);
                    StateMat.transform.localEulerAngles = Motion_Compute.Vector3Conversion(json["Eul"].ToString(), ref is_inin);
                    StateMat.transform.localScale = Motion_Compute.Vector3Conversion(json["Scale"].ToString(), ref is_inin);
                    StateMat.GetComponent<Renderer>().enabled = Motion_Compute.BoolConversion(json["Show"].ToString(), ref is_inin);
                    return;
                }
                else
                {
                    try
                    {
                        StateMat = GameObject.Find(state_value);
                        GameObject FindStateParents = GameObject.Find(json["Gamobject"].ToString());
                        foreach (Transform item in FindStateParents.transform)
                        {
                            if (item.gameObject.name == state_value)
                            {
                                StateMat = item.gameObject;
                                break;
                            }
                        }
                        if (StateMat == null)
                        {
                            if (Resources.Load("_Sketch/" + MotionPlatform.MotionPlatformData.projectName + "/_材质及预制件/" + json["Prefab"].ToString()) == null)
                            {
                                Debug.Log("出现此类情况可能由于StateControl.json数据与当前模型不匹配，建议手动删除该文件及StateIndex.json，并且重新生成时间位置信息");
                                Debug.LogError(Application.dataPath + "/Resources/_Sketch/" + MotionPlatform.MotionPlatformData.projectName + "目录下不存在_材质及预制件文件夹");
                                return;
                            }
                            StateMat = Object.Instantiate(Resources.Load("_Sketch/" + MotionPlatform.MotionPlatformData.projectName + "/_材质及预制件/" + json["Prefab"].ToString())) as GameObject;
                            StateMat.name = state_value;
                        }
                        StateMat.transform.parent = FindStateParents.transform;
                        StateMat.transform.localPosition = Motion_Compute.Vector3Conversion(json["Pos"].ToString(), ref is_inin);
                        StateMat.transform.localEulerAngles = Motion_Compute.Vector3Conversion(json["Eul"].ToString(), ref is_inin);
                        StateMat.transform.localScale = Motion_Compute.Vector3Conversion(json["Scale"].ToString(), ref is_inin);
                        StateMat.GetComponent<Renderer>().enabled = Motion_Compute.BoolConversion(json["Show"].ToString(), ref is_inin);
                        matsDic.Add(state_value, StateMat);
                    }
                    catch
                    {
                        Debug.Log("出现此类情况可能由于StateControl.json数据与当前模型不匹配，建议手动删除该文件及StateIndex.json，并且重新生成时间位置信息");
                        Debug.LogError("State_Mark类结构中，物体在场景中找不到，名称为：" + state_value);
                    }
                }
            }
            else
            {
                Debug.Log("不要着急O(∩_∩)O~，出现此类信息是因为该案例生成时间位置信息中自动增加了状态信息，而因为该信息是中间加入的，开始的地方未记录，所以重新运行一下Unity，勾选生成位置信息，点击【开始】，这样就完成了，State_Mark类（划线标记）状态设置错误，状态索引:" + state_value + "！");
            }
        }
    }
}
