/*
 * Records and replays the setup of a U-tube model as six text fields: a related variable name,
 * left and right object names, a direction, a speed and a scale axis. Recording splits a
 * '~'-joined state_value into those fields (CaseInit with is_set_state false, and InitState) or
 * copies them from a caller's table (AddState). Replay finds the left object, adds a UModelControl
 * to it if it has none, converts the text fields with Motion_Compute and passes everything to
 * UModelControl.Initial. CameraDic caches objects by name so the left object, once found, is not
 * searched for again, while the right object is looked up afresh on each replay.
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
    public class State_UModel : IStateInsterface
    {
        public StateDataUnit StateStorage { get; set; }

        /// <summary>
        /// Name-to-GameObject cache for left and right objects; replay reads only the left entry,
        /// while AddState fills both.
        /// </summary>
        private Dictionary<string, GameObject> CameraDic = new Dictionary<string, GameObject>();

        public State_UModel()
        {


        }

        public void ParaInit(List<string> state_value_list)
        {

        }

        public void CaseInit(StateCaseDataUnit case_data, string state_value, bool is_set_state)
        {
            // is_set_state true replays the case record; false parses state_value into a new
            // record without touching the scene.
            if (is_set_state)
            {
                Boolean is_right = true;
                Hashtable state_para = case_data.GetHashData(state_value, ref is_right);
                if (is_right == true)
                {
                    GameObject leftGameObject = null;
                    GameObject rightGameObject;
                    Vector3 DirectionVector3;
                    float SpeedFloat;

                    string relatedVar;
                    Vector3 scaleAxis;

                    // The record's LeftObj name is the cache key, not state_value.
                    if (CameraDic.TryGetValue(state_para["LeftObj"].ToString(), out leftGameObject) && leftGameObject != null)
                    {
                        // Attach UModelControl on first use, so later replays find the existing
                        // component and only re-run Initial on it.
                        if (leftGameObject.GetComponent<UModelControl>() == null)
                        {
                            leftGameObject.AddComponent<UModelControl>();
                        }
                        relatedVar = state_para["RelatedVar"].ToString();
                        // RightObj is found with GameObject.Find on every replay and is not cached
                        // here.
                        rightGameObject = GameObject.Find(state_para["RightObj"].ToString());
                        // Direction and ScaleDirection are parsed to Vector3 and Speed to float
                        // from the stored text by Motion_Compute.
                        DirectionVector3 = Motion_Compute.Vector3Conversion(state_para["Direction"].ToString(), ref is_right);
                        SpeedFloat = Motion_Compute.FloatConversion(state_para["Speed"].ToString(), ref is_right);
                        scaleAxis = Motion_Compute.Vector3Conversion(state_para["ScaleDirection"].ToString(), ref is_right);
                        // Initial runs on every replay, so each step re-initialises the model with
                        // its own record.
                        leftGameObject.GetComponent<UModelControl>().Initial(relatedVar, leftGameObject, rightGameObject, DirectionVector3, SpeedFloat,scaleAxis);
                    }
                    else
                    {
                        // Left object not cached yet: find it, cache it, then do the same setup;
                        // any exception, such as a missing object, logs the LeftObj name and
                        // returns.
                        try
                        {
                            leftGameObject = GameObject.Find(state_para["LeftObj"].ToString());
                            CameraDic[state_para["LeftObj"].ToString()] = leftGameObject;
                            if (leftGameObject.GetComponent<UModelControl>() == null)
                            {
                                leftGameObject.AddComponent<UModelControl>();
                            }
                            relatedVar = state_para["RelatedVar"].ToString();
                            rightGameObject = GameObject.Find(state_para["RightObj"].ToString());
                            DirectionVector3 = Motion_Compute.Vector3Conversion(state_para["Direction"].ToString(), ref is_right);
                            SpeedFloat = Motion_Compute.FloatConversion(state_para["Speed"].ToString(), ref is_right);
                            scaleAxis = Motion_Compute.Vector3Conversion(state_para["ScaleDirection"].ToString(), ref is_right);
                            leftGameObject.GetComponent<UModelControl>().Initial(relatedVar, leftGameObject, rightGameObject, DirectionVector3, SpeedFloat, scaleAxis);
                        }
                        catch
                        {
                            Debug.Log("出现此类情况可能由于StateControl.json数据与当前模型不匹配，建议手动删除该文件及StateIndex.json，并且重新生成时间位置信息");
                            Debug.LogError("State_UModel类结构中，物体在场景中找不到，名称为：" + state_para["LeftObj"].ToString());
                            return;
                        }
                    }
                }
                else
                {
                    // is_right false: the case store has no record for this state_value, so only a log
                    // is written.
                    Debug.Log("不要着急O(∩_∩)O~，出现此类信息是因为该案例生成时间位置信息中自动增加了状态信息，而因为该信息是中间加入的，开始的地方未记录，所以重新运行一下Unity，勾选生成位置信息，点击【开始】，这样就完成了，State_UModel类（U形管）状态设置错误，状态索引:" + state_value + "！");
                }
            }
            else
            {
                Hashtable state_para = new Hashtable();
                // state_value must hold at least six '~'-separated fields in the order RelatedVar,
                // LeftObj, RightObj, Direction, Speed, ScaleDirection; fewer throw
                // IndexOutOfRangeException here and extra ones are ignored. For example,
                // "a~L~R~d~s~k" stores LeftObj "L" and Speed "s".
                String[] stateValueArray = state_value.Split('~');
                state_para.Add("RelatedVar", stateValueArray[0]);
                state_para.Add("LeftObj", stateValueArray[1]);
                state_para.Add("RightObj", stateValueArray[2]);
                state_para.Add("Direction", stateValueArray[3]);
                state_para.Add("Speed", stateValueArray[4]);
                state_para.Add("ScaleDirection", stateValueArray[5]);
                // The full unsplit state_value remains the record key, so the same string is
                // needed to read the record back.
                case_data.AddData(state_value, state_para);

            }
        }

        /// <summary>
        /// Same six-field split as CaseInit's recording branch, written to the sheet-row store; the
        /// same field-count rule applies.
        /// </summary>
        public void InitState(string excel_name, int table_row, string state_value)
        {
            if (StateStorage == null)
            {
                Debug.LogError("State_UModel类结构中， StateStorage状态数据结构参数未初始化！");
                return;
            }
            Hashtable state_para = new Hashtable();
            String[] stateValueArray = state_value.Split('~');
            state_para.Add("RelatedVar", stateValueArray[0]);
            state_para.Add("LeftObj", stateValueArray[1]);
            state_para.Add("RightObj", stateValueArray[2]);
            state_para.Add("Direction", stateValueArray[3]);
            state_para.Add("Speed", stateValueArray[4]);
            state_para.Add("ScaleDirection", stateValueArray[5]);

            StateStorage.AddData(excel_name, table_row, state_value, state_para);
        }

        public void AddState(string excel_name, int table_row, string state_value, Hashtable state_para)
        {
            if (StateStorage == null)
            {
                Debug.LogError("State_UModel类结构中， StateStorage状态数据结构参数未初始化！");
                return;
            }
            // Both object names are cached before storing, so a later replay can skip the scene
            // search for LeftObj.
            GameObject tempGameObject = null;
            if (CameraDic.ContainsKey(state_para["LeftObj"].ToString()) == false)
            {
                try
                {
                    tempGameObject = GameObject.Find(state_para["LeftObj"].ToString());
                    CameraDic.Add(state_para["LeftObj"].ToString(), tempGameObject);
                }
                catch
                {
                    Debug.LogError("State_UModel类结构中，物体在场景中找不到，名称为：" + state_para["LeftObj"].ToString());
                    return;
                }
            }
            if (CameraDic.ContainsKey(state_para["RightObj"].ToString()) == false)
            {
                try
                {
                    tempGameObject = GameObject.Find(state_para["RightObj"].ToString());
                    CameraDic.Add(state_para["RightObj"].ToString(), tempGameObject);
                }
                catch
                {
                    Debug.LogError("State_UModel类结构中，物体在场景中找不到，名称为：" + state_para["RightObj"].ToString());
                    return;
                }
            }

            // Values are copied by key into a new table without conversion, so they stay as the
            // caller passed them until replay converts them; other keys in the caller's table are
            // dropped.
            Hashtable state_para_set = new Hashtable();
            state_para_set.Add("RelatedVar", state_para["RelatedVar"]);
            state_para_set.Add("LeftObj", state_para["LeftObj"]);
            state_para_set.Add("RightObj", state_para["RightObj"]);
            state_para_set.Add("Direction", state_para["Direction"]);
            state_para_set.Add("Speed", state_para["Speed"]);
            state_para_set.Add("ScaleDirection", state_para["ScaleDirection"]);
            StateStorage.AddData(excel_name, table_row, state_value, state_para_set);
        }

        /// <summary>
        /// Same replay as CaseInit's set branch, but the record is read by sheet name and row.
        /// </summary>
        public void SetState(string excel_name, int table_row, string state_value)
        {
            Boolean is_right = true;
            Hashtable state_para = StateStorage.GetHashData(excel_name, table_row, state_value, ref is_right);
            // is_right false means this row has no record for state_value; only a log is written and
            // the model is left as it is.
            if (is_right == true)
            {
                GameObject leftGameObject = null;
                GameObject rightGameObject;
                Vector3 DirectionVector3;
                float SpeedFloat;

                string relatedVar;
                Vector3 scaleAxis;

                if (CameraDic.TryGetValue(state_para["LeftObj"].ToString(), out leftGameObject) && leftGameObject != null)
                {
                    if (leftGameObject.GetComponent<UModelControl>() == null)
                    {
                        leftGameObject.AddComponent<UModelControl>();
                    }
                    relatedVar = state_para["RelatedVar"].ToString();
                    rightGameObject = GameObject.Find(state_para["RightObj"].ToString());
                    DirectionVector3 = Motion_Compute.Vector3Conversion(state_para["Direction"].ToString(), ref is_right);
                    SpeedFloat = Motion_Compute.FloatConversion(state_para["Speed"].ToString(), ref is_right);
                    scaleAxis = Motion_Compute.Vector3Conversion(state_para["ScaleDirection"].ToString(), ref is_right);

                    leftGameObject.GetComponent<UModelControl>().Initial(relatedVar, leftGameObject, rightGameObject, DirectionVector3, SpeedFloat, scaleAxis);
                }
                else
                {
                    // Left object not cached yet: find, cache and set up as above; a failure logs
                    // the LeftObj name and returns.
                    try
                    {
                        leftGameObject = GameObject.Find(state_para["LeftObj"].ToString());
                        CameraDic[state_para["LeftObj"].ToString()] = leftGameObject;
                        if (leftGameObject.GetComponent<UModelControl>() == null)
                        {
                            leftGameObject.AddComponent<UModelControl>();
                        }
                        relatedVar = state_para["RelatedVar"].ToString();
                        rightGameObject = GameObject.Find(state_para["RightObj"].ToString());
                        DirectionVector3 = Motion_Compute.Vector3Conversion(state_para["Direction"].ToString(), ref is_right);
                        SpeedFloat = Motion_Compute.FloatConversion(state_para["Speed"].ToString(), ref is_right);
                        scaleAxis = Motion_Compute.Vector3Conversion(state_para["ScaleDirection"].ToString(), ref is_right);

                        leftGameObject.GetComponent<UModelControl>().Initial(relatedVar, leftGameObject, rightGameObject, DirectionVector3, SpeedFloat, scaleAxis);
                    }
                    catch
                    {
                        Debug.Log("出现此类情况可能由于StateControl.json数据与当前模型不匹配，建议手动删除该文件及StateIndex.json，并且重新生成时间位置信息");
                        Debug.LogError("State_UModel类结构中，物体在场景中找不到，名称为：" + state_para["LeftObj"].ToString());
                        return;
                    }
                }
            }
            else
            {
                Debug.Log("不要着急O(∩_∩)O~，出现此类信息是因为该案例生成时间位置信息中自动增加了状态信息，而因为该信息是中间加入的，开始的地方未记录，所以重新运行一下Unity，勾选生成位置信息，点击【开始】，这样就完成了，State_UModel类（U形管）状态设置错误，状态索引:" + state_value + "！");
            }
        }
    }
}
