/*
 * Saves and restores one camera's zoom as a single View number: orthographicSize for an
 * orthographic camera, fieldOfView otherwise. InitState and AddState write the value into
 * StateStorage under an excel name and row. CaseInit either writes the current value to a
 * StateCaseDataUnit or applies it from there, depending on is_set_state. SetState reads a stored
 * row back onto the camera. Cameras are found by GameObject name and cached in CameraDic, so each
 * name is searched in the scene only until a lookup succeeds. On restore, the number goes to
 * whichever projection the camera is in at that moment, so switching a camera between orthographic
 * and perspective changes what a saved value means.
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
    public class State_CameraView : IStateInsterface
    {
        /// <summary>
        /// Maps a GameObject name (the state_value) to its Camera. An entry is added only after
        /// GetComponent returns, so a name whose object was not found is not cached and is searched
        /// again on the next call.
        /// </summary>
        private Dictionary<string, Camera> CameraDic = new Dictionary<string, Camera>();
        public StateDataUnit StateStorage { get; set; }
        /// <summary>
        /// Nothing to prepare; the other methods look cameras up lazily.
        /// </summary>
        public void ParaInit(List<string> state_value_list)
        {
           
        }
        /// <summary>
        /// With is_set_state true, applies the View value stored in case_data to the camera.
        /// Otherwise, reads the camera's current View into a new table and adds it to case_data
        /// under state_value.
        /// </summary>
        public void CaseInit(StateCaseDataUnit case_data, string state_value, bool is_set_state)
        {
            if (is_set_state)//只设置，不产生索引
            {
                bool is_right = true;
                // GetHashData reports through is_right whether the entry could be read; on false
                // the else branch only logs and returns.
                Hashtable state_hash = case_data.GetHashData(state_value, ref is_right);
                if (is_right)
                {
                    Camera camera = null;
                    if (CameraDic.TryGetValue(state_value, out camera))
                    {
                        if (camera.orthographic)
                        {
                            camera.orthographicSize = (float)Convert.ToDouble(state_hash["View"]);
                        }
                        else
                        {
                            camera.fieldOfView = (float)Convert.ToDouble(state_hash["View"]);
                        }                        
                    }
                    else
                    {
                        try
                        {
                            // GameObject.Find returns null for a missing or inactive object, so
                            // GetComponent throws here and the catch logs the name; nothing is
                            // cached in that case.
                            camera = GameObject.Find(state_value).GetComponent<Camera>();
                            CameraDic.Add(state_value, camera);
                            if (camera.orthographic)
                            {
                                camera.orthographicSize = (float)Convert.ToDouble(state_hash["View"]);
                            }
                            else
                            {
                                camera.fieldOfView = (float)Convert.ToDouble(state_hash["View"]);
                            }
                        }
                        catch
                        {
                            Debug.Log("出现此类情况可能由于CaseStateControl.json数据与当前模型不匹配，建议手动删除该文件及CaseStateIndex.json，并且重新生成时间位置信息");
                            Debug.LogError("StateCameraView类结构中，Case状态下摄像机在场景中找不到，名称为：" + state_value);
                        }
                    }
                }
                else
                {
                    Debug.Log("出现此类情况一般由于生成时间信息产生，是由于CaseStateIndex中自动增加了新的状态记录，而新数据在CaseStateControl.json中并未记录，请再生成时间位置信息，StateCameraView类（控制摄像机的View大小）状态设置错误，状态索引:" + state_value + "！");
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
                        Debug.LogError("StateCameraView类结构中，摄像机在场景中找不到，名称为：" + state_value);
                        return;
                    }
                }
                Hashtable table = new Hashtable();
                if (camera.orthographic)
                {
                    table.Add("View", camera.orthographicSize);
                }
                else
                {
                    table.Add("View", camera.fieldOfView);
                }
                case_data.AddData(state_value, table);
            }
        }
        /// <summary>
        /// Captures the camera's current View into StateStorage for the given excel name and row;
        /// when StateStorage is unassigned it only logs.
        /// </summary>
        public void InitState(string excel_name, int table_row, string state_value)
        {
            if (StateStorage == null)
            {
                Debug.LogError("StateCameraView类结构中， StateStorage状态数据结构参数未初始化！");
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
                    Debug.LogError("StateCameraView类结构中，摄像机在场景中找不到，名称为：" + state_value);
                    return;
                }
            }
            Hashtable table = new Hashtable();
            if (camera.orthographic)
            {
                table.Add("View", camera.orthographicSize);
            }
            else
            {
                table.Add("View", camera.fieldOfView);
            }
            
            StateStorage.AddData(excel_name, table_row, state_value, table);
        }
        public void AddState(string excel_name, int table_row, string state_value, Hashtable state_para)
        {
            if (StateStorage == null)
            {
                Debug.LogError("StateCameraView类结构中， StateStorage状态数据结构参数未初始化！");
                return;
            }
            // A camera passed in state_para under Camera is cached only when the name is not yet
            // known; an existing entry is kept.
            if (!CameraDic.ContainsKey(state_value))
            {
                CameraDic.Add(state_value, (Camera)state_para["Camera"]);
            }
            Hashtable table = new Hashtable();
            // The unboxing cast requires state_para View to hold a boxed float; a boxed double or
            // int throws InvalidCastException.
            table.Add("View", (float)state_para["View"]);
            StateStorage.AddData(excel_name, table_row, state_value, table);
        }
        /// <summary>
        /// Reads the row stored for excel_name, table_row and state_value and applies it the same
        /// way as CaseInit's set branch. StateStorage must already be assigned, since this method
        /// does not check it.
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
                    if (camera.orthographic)
                    {
                        camera.orthographicSize = (float)Convert.ToDouble(table["View"]);
                    }
                    else
                    {
                        camera.fieldOfView = (float)Convert.ToDouble(table["View"]);
                    }
                }
                else
                {
                    try
                    {
                        camera = GameObject.Find(state_value).GetComponent<Camera>();
                        CameraDic.Add(state_value, camera);
                        if (camera.orthographic)
                        {
                            camera.orthographicSize = (float)Convert.ToDouble(table["View"]);
                        }
                        else
                        {
                            camera.fieldOfView = (float)Convert.ToDouble(table["View"]);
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
                // Reached when GetHashData reports no data for this key; the camera is left as it
                // is, and the message advises rerunning with position generation enabled so the
                // starting record gets written.
                Debug.Log("不要着急O(∩_∩)O~，出现此类信息是因为该案例生成时间位置信息中自动增加了状态信息，而因为该信息是中间加入的，开始的地方未记录，所以重新运行一下Unity，勾选生成位置信息，点击【开始】，这样就完成了，StateCameraView类（控制摄像机的View大小）状态设置错误，状态索引:" + state_value + "！");
            }
        }
    }
}
