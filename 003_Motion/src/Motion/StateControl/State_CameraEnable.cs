/*
 * Saves and restores whether a camera component is enabled, stored as a single Enable flag. Data
 * flows the same way as for the zoom state: it is captured into StateStorage or a
 * StateCaseDataUnit, then read back and applied by GameObject name, with cameras cached in
 * CameraDic. Whenever a restore turns a camera on, CameraMotion.CurrentCamera is pointed at it;
 * turning one off leaves CurrentCamera as it was. When several records enable cameras in one pass,
 * the one applied last ends up as CurrentCamera, so the order of SetState or CaseInit calls
 * decides which camera is current.
 */
using Blueprint.Data;
using Motion.MotionPlatform;
using Motion.StateControl;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
namespace Motion.StateControl
{
    public class State_CameraEnable : IStateInsterface
    {
        /// <summary>
        /// Name-to-Camera cache; a lookup that throws is not stored, so that name is searched again
        /// next time.
        /// </summary>
        private Dictionary<string, Camera> CameraDic = new Dictionary<string, Camera>();
        public StateDataUnit StateStorage { get; set; }
        public void ParaInit(List<string> state_value_list)
        {
            
        }
        /// <summary>
        /// With is_set_state true, applies the stored Enable flag from case_data; with false,
        /// records camera.enabled into case_data.
        /// </summary>
        public void CaseInit(StateCaseDataUnit case_data, string state_value, bool is_set_state)
        {
            if (is_set_state)
            {
                bool is_right = true;
                Hashtable state_hash = case_data.GetHashData(state_value, ref is_right);
                if (is_right)
                {
                    Camera camera = null;
                    if (CameraDic.TryGetValue(state_value, out camera))
                    {
                        // Convert.ToBoolean takes a bool or a string such as "True". Checking
                        // camera.enabled afterwards means only a switch-on changes CurrentCamera.
                        camera.enabled = Convert.ToBoolean(state_hash["Enable"]);
                        if (camera.enabled)
                        {
                            CameraMotion.CurrentCamera = camera;
                        }
                    }
                    else
                    {
                        try
                        {
                            // A missing or inactive GameObject makes GetComponent throw; the catch
                            // logs the name and leaves every camera unchanged.
                            camera = GameObject.Find(state_value).GetComponent<Camera>();
                            CameraDic.Add(state_value, camera);
                            camera.enabled = Convert.ToBoolean(state_hash["Enable"]);
                            if (camera.enabled)
                            {
                                CameraMotion.CurrentCamera = camera;
                            }
                        }
                        catch
                        {
                            Debug.Log("出现此类情况可能由于CaseStateControl.json数据与当前模型不匹配，建议手动删除该文件及CaseStateIndex.json，并且重新生成时间位置信息");
                            Debug.LogError("State_CameraEnable类结构中，摄像机在场景中找不到，名称为：" + state_value);
                        }
                    }
                }
                else
                {
                    Debug.Log("出现此类情况一般由于生成时间信息产生，是由于CaseStateIndex中自动增加了新的状态记录，而新数据在CaseStateControl.json中并未记录，请再生成时间位置信息，State_CameraEnable类（控制摄像机的是否显示）状态设置错误，状态索引:" + state_value + "！");
                    return;
                }
            }
            else
            {
                Camera camera = null;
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
                        Debug.LogError("State_CameraEnable类结构中，摄像机在场景中找不到，名称为：" + state_value);
                        return;
                    }
                }
                Hashtable table = new Hashtable();
                // Stored as a boxed bool, which restores read back through Convert.ToBoolean.
                table.Add("Enable", camera.enabled);  
                case_data.AddData(state_value, table);
            }
        }
        /// <summary>
        /// Records camera.enabled for the excel name and row; returns after logging when
        /// StateStorage is unset.
        /// </summary>
        public void InitState(string excel_name, int table_row, string state_value)
        {
            if (StateStorage == null)
            {
                Debug.LogError("State_CameraEnable类结构中， StateStorage状态数据结构参数未初始化！");
                return;
            }
            Camera camera = null;
            if (!CameraDic.TryGetValue(state_value, out camera))
            {
                try
                {
                    camera = GameObject.Find(state_value).GetComponent<Camera>();
                    CameraDic.Add(state_value, camera);
                }
                catch
                {
                    Debug.Log("出现此类情况可能由于StateControl.json数据与当前模型不匹配，建议手动删除该文件及StateIndex.json，并且重新生成时间位置信息");
                    Debug.LogError("State_CameraEnable类结构中，摄像机在场景中找不到，名称为：" + state_value);
                    return;
                }
            }
            Hashtable table = new Hashtable();
            table.Add("Enable", camera.enabled);
            StateStorage.AddData(excel_name, table_row, state_value, table);
        }
        /// <summary>
        /// Copies state_para Enable as given, without conversion, so SetState later converts
        /// whatever type the caller passed. A Camera in state_para Camera registers the name when
        /// it is not yet cached.
        /// </summary>
        public void AddState(string excel_name, int table_row, string state_value, Hashtable state_para)
        {
            if (StateStorage == null)
            {
                Debug.LogError("State_CameraEnable类结构中， StateStorage状态数据结构参数未初始化！");
                return;
            }
            if (!CameraDic.ContainsKey(state_value))
            {
                CameraDic.Add(state_value, (Camera)state_para["Camera"]);
            }
            Hashtable table = new Hashtable();
            table.Add("Enable", state_para["Enable"]);
            StateStorage.AddData(excel_name, table_row, state_value, table);
        }
        /// <summary>
        /// Applies the stored flag for the row; StateStorage must be assigned beforehand. For
        /// example, a row holding Enable true for a camera enables it and makes it CurrentCamera,
        /// while false only disables it.
        /// </summary>
        public void SetState(string excel_name, int table_row, string state_value)
        {
            bool isRight = true;
            Hashtable table = StateStorage.GetHashData(excel_name, table_row, state_value, ref isRight);
            if (isRight)
            {
                Camera camera = null;
                if (CameraDic.TryGetValue(state_value, out camera))
                {
                    camera.enabled = Convert.ToBoolean(table["Enable"]);
                    if (camera.enabled)
                    {
                        CameraMotion.CurrentCamera = camera;
                    }
                }
                else
                {
                    try
                    {
                        camera = GameObject.Find(state_value).GetComponent<Camera>();
                        CameraDic.Add(state_value, camera);
                        camera.enabled = Convert.ToBoolean(table["Enable"]);
                        if (camera.enabled)
                        {
                            CameraMotion.CurrentCamera = camera;
                        }
                    }
                    catch
                    {
                        Debug.Log("出现此类情况可能由于StateControl.json数据与当前模型不匹配，建议手动删除该文件及StateIndex.json，并且重新生成时间位置信息");
                        Debug.LogError("State_CameraEnable类结构中，摄像机在场景中找不到，名称为：" + state_value);
                    }
                }
            }
            else
            {
                // Logged when no data is stored for this key; no camera is changed.
                Debug.Log("不要着急O(∩_∩)O~，出现此类信息是因为该案例生成时间位置信息中自动增加了状态信息，而因为该信息是中间加入的，开始的地方未记录，所以重新运行一下Unity，勾选生成位置信息，点击【开始】，这样就完成了，State_CameraEnable类（控制摄像机的是否显示）状态设置错误，状态索引:" + state_value + "！");
            }
        }
    }
}
