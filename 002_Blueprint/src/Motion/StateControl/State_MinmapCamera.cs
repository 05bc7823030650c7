/*
 * Records and replays the picture-in-picture camera. The shared object FuncPara.PipCameraObj
 * receives the screen placement, size and shape on its minmap component, along with its pose and
 * projection size. A scene camera found by the state_value name is cached in CameraDic and only
 * has its enabled flag switched. InitState and the recording branch of CaseInit write a default
 * table taken from the current scene, and AddState stores values supplied by the caller. SetState
 * and the replay branch of CaseInit apply a stored table: each tries the cache first, and
 * otherwise finds the camera by name, caches it and applies the same steps inside a try.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Motion.MotionPlatform;
namespace Motion.StateControl
{
    /// <summary>
    /// 用来控制摄像机的画中画功能，可以实时更改画中画的大小和位置
    /// Time:2014-2-18
    /// </summary>
    public class State_MinmapCamera : IStateInsterface
    {
        #region 动态存储

        /// <summary>
        /// Caches scene cameras under the object name used as state_value. It is filled the first
        /// time any method meets a name and is never cleared here, so each name is looked up in the
        /// scene at most once per instance.
        /// </summary>
        private Dictionary<string, Camera> CameraDic = new Dictionary<string, Camera>();

        #endregion

        public State_MinmapCamera() { }
        #region IStateInsterface 接口实现

        /// <summary>
        /// Holds the per-step table data. InitState and AddState log an error and do nothing while
        /// it is null, and SetState reads it without a check, so it must be assigned before any
        /// step is recorded or replayed.
        /// </summary>
        public StateDataUnit StateStorage
        {
            get;
            set;
        }

        /// <summary>
        /// Needs no preparation, because cameras are looked up lazily by name the first time
        /// another method meets a state_value.
        /// </summary>
        public void ParaInit(List<string> state_value_list)
        {
        }


        /// <summary>
        /// With is_set_state true, applies the case-level table for state_value. With false,
        /// records the current camera settings as the case default. It mirrors SetState and
        /// InitState but works against case_data instead of StateStorage.
        /// </summary>
        public void CaseInit(StateCaseDataUnit case_data, string state_value, bool is_set_state)
        {
            if (is_set_state)
            {
                bool is_right = true;

                // GetHashData reports through is_right whether a record exists. When it clears is_right,
                // only a hint is logged and no camera setting changes.
                Hashtable hash_in_data = case_data.GetHashData(state_value, ref is_right);


                // All view settings go to this shared object, not to the camera named by
                // state_value. The named camera is used only for the final enabled switch.
                GameObject curGo = FuncPara.PipCameraObj;
                if (is_right)
                {
                    Camera camera = null;
                    if (CameraDic.TryGetValue(state_value, out camera))
                    {
                        // Cache-hit path: this runs without a try, so a missing key or an
                        // unparsable value throws to the caller instead of being logged.
                        curGo.GetComponent<minmap>().position = hash_in_data["Position"].ToString();
                        // Size holds both minmap extents as "circle,circle2". For example,
                        // "0.3,0.2" splits into circle 0.3 and circle2 0.2. A value without a
                        // comma fails when index 1 is read.
                        string[] hwParams = hash_in_data["Size"].ToString().Split(',');
                        curGo.GetComponent<minmap>().circle = (float)Convert.ToDouble(hwParams[0]);
                        curGo.GetComponent<minmap>().circle2 = (float)Convert.ToDouble(hwParams[1]);
                        curGo.GetComponent<minmap>().isSquare = Convert.ToBoolean(hash_in_data["IsSquare"]);

                        string refObj = string.Empty;
                        // A null or absent Ref_Obj is treated the same as an empty one, meaning no
                        // reference object.
                        if (hash_in_data["Ref_Obj"] != null)
                            refObj = (string)hash_in_data["Ref_Obj"];
                        bool para = false;
                        if (refObj != string.Empty)
                        {
                            // Parenting to the reference object first makes Camera_Pos and
                            // Camera_Elu an offset relative to it. Setting parent back to null
                            // keeps the resulting world pose, so the camera lands relative to the
                            // reference but does not follow it afterwards.
                            curGo.transform.parent = GameObject.Find(refObj).transform;
                            curGo.transform.localPosition = Motion_Compute.Vector3Conversion(hash_in_data["Camera_Pos"].ToString(), ref para);
                            curGo.transform.localEulerAngles = Motion_Compute.Vector3Conversion(hash_in_data["Camera_Elu"].ToString(), ref para);
                            curGo.transform.parent = null;
                        }
                        else
                        {
                            // Without a reference the values are local, so they equal world
                            // coordinates only while curGo has no parent. A parent left by an
                            // earlier Focus_Obj step makes them relative to that object.
                            curGo.transform.localPosition = Motion_Compute.Vector3Conversion(hash_in_data["Camera_Pos"].ToString(), ref para);
                            curGo.transform.localEulerAngles = Motion_Compute.Vector3Conversion(hash_in_data["Camera_Elu"].ToString(), ref para);
                        }

                        // Camera_Size means orthographicSize for an orthographic camera and
                        // fieldOfView otherwise. For example, 5 gives a half-height of 5 units in
                        // orthographic mode but a 5 degree field of view in perspective mode.
                        if (curGo.GetComponent<Camera>().orthographic)
                        {
                            curGo.GetComponent<Camera>().orthographicSize = (float)Convert.ToDouble(hash_in_data["Camera_Size"]);
                        }
                        else
                        {
                            curGo.GetComponent<Camera>().fieldOfView = (float)Convert.ToDouble(hash_in_data["Camera_Size"]);
                        }

                        string focusObj = string.Empty;
                        if (hash_in_data["Focus_Obj"] != null)
                            focusObj = (string)hash_in_data["Focus_Obj"];
                        if (focusObj != string.Empty)
                        {
                            // Focus_Obj is applied after the pose, and parenting keeps the world
                            // pose, so the camera stays where it was placed and from then on moves
                            // with the focus object. An empty value leaves any current parent in
                            // place.
                            curGo.transform.parent = GameObject.Find(focusObj).transform;
                        }

                        // IsDisappear true switches off the named scene camera. The recorded
                        // defaults store true, so a default step hides it.
                        camera.enabled = !Convert.ToBoolean(hash_in_data["IsDisappear"]);
                    }
                    else
                    {
                        //创建新的模块
                        try
                        {
                            // First-use path: if the object is not in the scene, Find yields null
                            // and the GetComponent call throws into the catch below. Because the
                            // whole block sits in the try, a bad data value produces the same
                            // not-found log.
                            camera = GameObject.Find(state_value).GetComponent<Camera>();
                            // The camera is cached before the settings are applied, so even if a
                            // later step in this block throws, the next call takes the cache-hit
                            // path.
                            CameraDic.Add(state_value, camera);

                            curGo.GetComponent<minmap>().position = hash_in_data["Position"].ToString();
                            string[] hwParams = hash_in_data["Size"].ToString().Split(',');
                            curGo.GetComponent<minmap>().circle = (float)Convert.ToDouble(hwParams[0]);
                            curGo.GetComponent<minmap>().circle2 = (float)Convert.ToDouble(hwParams[1]);
                            curGo.GetComponent<minmap>().isSquare = Convert.ToBoolean(hash_in_data["IsSquare"]);

                            string refObj = string.Empty;
                            if (hash_in_data["Ref_Obj"] != null)
                                refObj = (string)hash_in_data["Ref_Obj"];
                            bool para = false;
                            if (refObj != string.Empty)
                            {
                                curGo.transform.parent = GameObject.Find(refObj).transform;
                                curGo.transform.localPosition = Motion_Compute.Vector3Conversion(hash_in_data["Camera_Pos"].ToString(), ref para);
                                curGo.transform.localEulerAngles = Motion_Compute.Vector3Conversion(hash_in_data["Camera_Elu"].ToString(), ref para);
                                curGo.transform.parent = null;
                            }
                            else
                            {
                                curGo.transform.localPosition = Motion_Compute.Vector3Conversion(hash_in_data["Camera_Pos"].ToString(), ref para);
                                curGo.transform.localEulerAngles = Motion_Compute.Vector3Conversion(hash_in_data["Camera_Elu"].ToString(), ref para);
                            }

                            if (curGo.GetComponent<Camera>().orthographic)
                            {
                                curGo.GetComponent<Camera>().orthographicSize = (float)Convert.ToDouble(hash_in_data["Camera_Size"]);
                            }
                            else
                            {
                                curGo.GetComponent<Camera>().fieldOfView = (float)Convert.ToDouble(hash_in_data["Camera_Size"]);
                            }

                            string focusObj = string.Empty;
                            if (hash_in_data["Focus_Obj"] != null)
                                focusObj = (string)hash_in_data["Focus_Obj"];
                            if (focusObj != string.Empty)
                            {
                                curGo.transform.parent = GameObject.Find(focusObj).transform;
                            }

                            camera.enabled = !Convert.ToBoolean(hash_in_data["IsDisappear"]);
                        }
                        catch
                        {
                            Debug.Log("出现此类情况可能由于CaseStateControl.json数据与当前模型不匹配，建议手动删除该文件及CaseStateIndex.json，并且重新生成时间位置信息");
                            Debug.LogError("State_MinmapCamera类结构中，摄像机在场景中找不到，名称为：" + state_value);
                        }
                    }
                }
                else
                {
                    // Reached when the case table holds no record for state_value.
                    Debug.Log("出现此类情况一般由于生成时间信息产生，是由于CaseStateIndex中自动增加了新的状态记录，而新数据在CaseStateControl.json中并未记录，请再生成时间位置信息，State_MinmapCamera类（画中画相机）状态设置错误，状态索引:" + state_value + "！");
                }

            }
            else
            {
                //CaseStateControl 记录所有画中画的一些参数，
                Camera camera = null;
                // Recording branch: the camera must be resolvable, because its projection mode and
                // size are read below. A lookup failure logs and records nothing.
                if (!CameraDic.TryGetValue(state_value, out camera))
                {
                    try
                    {
                        camera = GameObject.Find(state_value).GetComponent<Camera>();
                        CameraDic.Add(state_value, camera);
                    }
                    catch
                    {
                        Debug.Log("出现此类情况可能由于CaseStateControl.json数据与当前模型不匹配，建议手动删除该文件及CaseStateIndex.json，并且重新生成时间位置信息");
                        Debug.LogError("State_MinmapCamera类结构中，摄像机在场景中找不到，名称为：" + state_value);
                        return;
                    }
                }
                // The default case entry is built from the current scene: minmap placement and
                // size, pose, and projection size. It has no reference or focus object, the camera
                // hidden and a non-square shape. Time is stored as 0 and is not read by this
                // class.
                Hashtable hashtable_CaseInit = new Hashtable();
                GameObject curGo = FuncPara.PipCameraObj;
                hashtable_CaseInit.Add("Position", curGo.GetComponent<minmap>().position);
                hashtable_CaseInit.Add("Size", curGo.GetComponent<minmap>().circle + "," + curGo.GetComponent<minmap>().circle2);
                hashtable_CaseInit.Add("Time", 0f);
                hashtable_CaseInit.Add("Ref_Obj", string.Empty);
                // The pose is taken in world space while replay writes it as local, which matches
                // when Ref_Obj is empty and curGo has no parent. The components are joined with
                // commas, for example "1,2.5,-3", the same form replay passes to
                // Vector3Conversion.
                string pStr = curGo.transform.position.x + "," + curGo.transform.position.y + "," + curGo.transform.position.z;
                hashtable_CaseInit.Add("Camera_Pos", pStr);
                string eStr = curGo.transform.eulerAngles.x + "," + curGo.transform.eulerAngles.y + "," + curGo.transform.eulerAngles.z;
                hashtable_CaseInit.Add("Camera_Elu", eStr);
                if (camera.orthographic)//正交
                {
                    // The projection size is read from the cached named camera, while replay
                    // writes it to the Camera on curGo.
                    hashtable_CaseInit.Add("Camera_Size", camera.orthographicSize);
                }
                else
                    hashtable_CaseInit.Add("Camera_Size", camera.fieldOfView);
                hashtable_CaseInit.Add("Focus_Obj", string.Empty);
                hashtable_CaseInit.Add("IsDisappear", true);
                hashtable_CaseInit.Add("IsSquare", false);
                case_data.AddData(state_value, hashtable_CaseInit);
            }
        }

        /// <summary>
        /// Records the default table for one step row. The contents match the recording branch of
        /// CaseInit, but are keyed by excel_name and table_row in StateStorage.
        /// </summary>
        public void InitState(string excel_name, int table_row, string state_value)
        {
            if (StateStorage == null)
                Debug.LogError("State_MinmapCamera类结构中， StateStorage状态数据结构参数未初始化！");
            else
            {
                Camera camera = null;
                // Resolves and caches the camera. On failure it logs and records nothing for this
                // row.
                if (!CameraDic.TryGetValue(state_value, out camera))
                {
                    //创建新的模块
                    try
                    {
                        camera = GameObject.Find(state_value).GetComponent<Camera>();
                        CameraDic.Add(state_value, camera);
                    }
                    catch
                    {
                        Debug.Log("出现此类情况可能由于StateControl.json数据与当前模型不匹配，建议手动删除该文件及StateIndex.json，并且重新生成时间位置信息");
                        Debug.LogError("State_MinmapCamera类结构中，摄像机在场景中找不到，名称为：" + state_value);
                        return;
                    }
                }
                // These are the same defaults as in CaseInit, so a freshly initialised row replays
                // with the camera hidden and no reference or focus object.
                Hashtable hashtable_Init = new Hashtable();
                GameObject curGo = FuncPara.PipCameraObj;
                hashtable_Init.Add("Position", curGo.GetComponent<minmap>().position);
                hashtable_Init.Add("Size", curGo.GetComponent<minmap>().circle + "," + curGo.GetComponent<minmap>().circle2);
                hashtable_Init.Add("Time", 0f);
                hashtable_Init.Add("Ref_Obj", string.Empty);
                string pStr = curGo.transform.position.x + "," + curGo.transform.position.y + "," + curGo.transform.position.z;
                hashtable_Init.Add("Camera_Pos", pStr);
                string eStr = curGo.transform.eulerAngles.x + "," + curGo.transform.eulerAngles.y + "," + curGo.transform.eulerAngles.z;
                hashtable_Init.Add("Camera_Elu", eStr);
                if (camera.orthographic)//正交
                {
                    hashtable_Init.Add("Camera_Size", camera.orthographicSize);
                }
                else
                    hashtable_Init.Add("Camera_Size", camera.fieldOfView);
                hashtable_Init.Add("Focus_Obj", string.Empty);
                hashtable_Init.Add("IsDisappear", true);
                hashtable_Init.Add("IsSquare", false);
                StateStorage.AddData(excel_name, table_row, state_value, hashtable_Init);
            }
        }

        /// <summary>
        /// Stores a table built by the caller. state_para must carry a Camera under "Camera", which
        /// only seeds the cache and is not itself stored. Missing keys are stored as null, because
        /// the Hashtable indexer returns null for an absent key.
        /// </summary>
        public void AddState(string excel_name, int table_row, string state_value, Hashtable state_para)
        {
            if (StateStorage == null)
                Debug.LogError("State_MinmapCamera类结构中， StateStorage状态数据结构参数未初始化！");
            else
            {
                if (!CameraDic.ContainsKey(state_value))
                {
                    // An existing entry keeps the first camera cached for this name, so a
                    // different Camera passed later is ignored.
                    CameraDic.Add(state_value, (Camera)state_para["Camera"]);
                }
                Hashtable hashtable_Init = new Hashtable();

                hashtable_Init.Add("Position", state_para["Position"]);
                hashtable_Init.Add("Size", state_para["Size"]);
                hashtable_Init.Add("Time", state_para["Time"]);
                hashtable_Init.Add("Ref_Obj", state_para["Ref_Obj"]);
                hashtable_Init.Add("Camera_Pos", state_para["Camera_Pos"]);
                hashtable_Init.Add("Camera_Elu", state_para["Camera_Elu"]);
                hashtable_Init.Add("Camera_Size", state_para["Camera_Size"]);
                hashtable_Init.Add("Focus_Obj", state_para["Focus_Obj"]);
                hashtable_Init.Add("IsDisappear", state_para["IsDisappear"]);
                hashtable_Init.Add("IsSquare", state_para["IsSquare"]);
                StateStorage.AddData(excel_name, table_row, state_value, hashtable_Init);
            }
        }

        /// <summary>
        /// Applies a stored step row with the same steps as the replay branch of CaseInit, reading
        /// from StateStorage instead of the case table.
        /// </summary>
        public void SetState(string excel_name, int table_row, string state_value)
        {
            bool is_right = true;
            // is_right false means no row exists for this state, so the hint is logged and nothing
            // changes.
            Hashtable hash_in_data = StateStorage.GetHashData(excel_name, table_row, state_value, ref is_right);
            GameObject curGo = FuncPara.PipCameraObj;
            if (is_right)
            {
                Camera camera = null;
                // There are the same two paths as in CaseInit: the cached path lets exceptions
                // escape, and the first-use path logs them.
                if (CameraDic.TryGetValue(state_value, out camera))
                {
                    curGo.GetComponent<minmap>().position = hash_in_data["Position"].ToString();
                    string[] hwParams = hash_in_data["Size"].ToString().Split(',');
                    curGo.GetComponent<minmap>().circle = (float)Convert.ToDouble(hwParams[0]);
                    curGo.GetComponent<minmap>().circle2 = (float)Convert.ToDouble(hwParams[1]);
                    curGo.GetComponent<minmap>().isSquare = Convert.ToBoolean(hash_in_data["IsSquare"]);

                    string refObj = string.Empty;
                    if (hash_in_data["Ref_Obj"] != null)
                        refObj = (string)hash_in_data["Ref_Obj"];
                    bool para = false;
                    if (refObj != string.Empty)
                    {
                        // Temporary parenting turns the stored pose into an offset from the
                        // reference object. The parent is cleared straight after, which keeps the
                        // world pose.
                        curGo.transform.parent = GameObject.Find(refObj).transform;
                        curGo.transform.localPosition = Motion_Compute.Vector3Conversion(hash_in_data["Camera_Pos"].ToString(), ref para);
                        curGo.transform.localEulerAngles = Motion_Compute.Vector3Conversion(hash_in_data["Camera_Elu"].ToString(), ref para);
                        curGo.transform.parent = null;
                    }
                    else
                    {
                        curGo.transform.localPosition = Motion_Compute.Vector3Conversion(hash_in_data["Camera_Pos"].ToString(), ref para);
                        curGo.transform.localEulerAngles = Motion_Compute.Vector3Conversion(hash_in_data["Camera_Elu"].ToString(), ref para);
                    }

                    if (curGo.GetComponent<Camera>().orthographic)
                    {
                        curGo.GetComponent<Camera>().orthographicSize = (float)Convert.ToDouble(hash_in_data["Camera_Size"]);
                    }
                    else
                    {
                        curGo.GetComponent<Camera>().fieldOfView = (float)Convert.ToDouble(hash_in_data["Camera_Size"]);
                    }

                    string focusObj = string.Empty;
                    if (hash_in_data["Focus_Obj"] != null)
                        focusObj = (string)hash_in_data["Focus_Obj"];
                    if (focusObj != string.Empty)
                    {
                        curGo.transform.parent = GameObject.Find(focusObj).transform;
                    }

                    // Only the named camera's enabled flag comes from IsDisappear. Settings
                    // written to curGo stay applied even while that camera is hidden.
                    camera.enabled = !Convert.ToBoolean(hash_in_data["IsDisappear"]);
                }
                else
                {
                    //创建新的模块
                    try
                    {
                        camera = GameObject.Find(state_value).GetComponent<Camera>();
                        // Cached first, so later calls skip the scene lookup even if applying the
                        // values below throws.
                        CameraDic.Add(state_value, camera);

                        curGo.GetComponent<minmap>().position = hash_in_data["Position"].ToString();
                        string[] hwParams = hash_in_data["Size"].ToString().Split(',');
                        curGo.GetComponent<minmap>().circle = (float)Convert.ToDouble(hwParams[0]);
                        curGo.GetComponent<minmap>().circle2 = (float)Convert.ToDouble(hwParams[1]);
                        curGo.GetComponent<minmap>().isSquare = Convert.ToBoolean(hash_in_data["IsSquare"]);

                        string refObj = string.Empty;
                        if (hash_in_data["Ref_Obj"] != null)
                            refObj = (string)hash_in_data["Ref_Obj"];
                        bool para = false;
                        if (refObj != string.Empty)
                        {
                            curGo.transform.parent = GameObject.Find(refObj).transform;
                            curGo.transform.localPosition = Motion_Compute.Vector3Conversion(hash_in_data["Camera_Pos"].ToString(), ref para);
                            curGo.transform.localEulerAngles = Motion_Compute.Vector3Conversion(hash_in_data["Camera_Elu"].ToString(), ref para);
                            curGo.transform.parent = null;
                        }
                        else
                        {
                            curGo.transform.localPosition = Motion_Compute.Vector3Conversion(hash_in_data["Camera_Pos"].ToString(), ref para);
                            curGo.transform.localEulerAngles = Motion_Compute.Vector3Conversion(hash_in_data["Camera_Elu"].ToString(), ref para);
                        }

                        if (curGo.GetComponent<Camera>().orthographic)
                        {
                            curGo.GetComponent<Camera>().orthographicSize = (float)Convert.ToDouble(hash_in_data["Camera_Size"]);
                        }
                        else
                        {
                            curGo.GetComponent<Camera>().fieldOfView = (float)Convert.ToDouble(hash_in_data["Camera_Size"]);
                        }

                        string focusObj = string.Empty;
                        if (hash_in_data["Focus_Obj"] != null)
                            focusObj = (string)hash_in_data["Focus_Obj"];
                        if (focusObj != string.Empty)
                        {
                            curGo.transform.parent = GameObject.Find(focusObj).transform;
                        }

                        camera.enabled = !Convert.ToBoolean(hash_in_data["IsDisappear"]);
                    }
                    catch
                    {
                        Debug.Log("出现此类情况可能由于StateControl.json数据与当前模型不匹配，建议手动删除该文件及StateIndex.json，并且重新生成时间位置信息");
                        Debug.LogError("State_MinmapCamera类结构中，摄像机在场景中找不到，名称为：" + state_value);
                    }
                }
            }
            else
            {
                Debug.Log("不要着急O(∩_∩)O~，出现此类信息是因为该案例生成时间位置信息中自动增加了状态信息，而因为该信息是中间加入的，开始的地方未记录，所以重新运行一下Unity，勾选生成位置信息，点击【开始】，这样就完成了，State_MinmapCamera类（画中画相机）状态设置错误，状态索引:" + state_value + "！");
            }

        }
        #endregion
    }
}
