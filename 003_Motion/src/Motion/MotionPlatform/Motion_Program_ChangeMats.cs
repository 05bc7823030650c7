/*
 * Builds a ChangeMat step that swaps chosen materials on one object's Renderer. Column 4 lists the
 * '#'-separated names of current materials to replace, and column 5 lists the '#'-separated
 * replacements, which are loaded from the project's Resources folder. The i-th replacement goes to
 * the i-th matched slot. Count mismatches and missing materials are only logged, so the motion is
 * still added. Comma-joined material names before and after the swap are recorded under
 * "State_ChangeMats" in editor CreateState mode.
 */
using UnityEngine;
using System;
using System.Diagnostics;
using System.Collections;
using System.Collections.Generic;
using Blueprint.Data;
using System.Reflection;
using System.IO;

namespace Motion.MotionPlatform
{
    /// <summary>
    /// 第0列：Function的Id
    /// 第1列：任务的id
    /// 第2列：FUNCTION_TYPE(Motion_Function)
    /// 第3列：操作物体组Group
    /// 第4列：变换前的材质名称
    /// 第5列：变换后的材质名称
    /// </summary>
    public class Motion_Program_ChangeMats : IMotionFunctionInfo
    {
        public bool InfoGet(BlueTableRow data_row, string row_id, BlueTable group_table, IList<IMotion> motion_list, IList<IList<IMotion>> complex_motion_list)
        {
            Hashtable states = new Hashtable();
            FunctionMotion newMotion = new FunctionMotion();
            newMotion.CurrentMotion = MotionType.ChangeMat;

            #region 材质所附属物体
            // Column 3 is one scene object name; the renderer read below belongs to this object.
            string objName = data_row[3].ToString();
            GameObject this_gameObject;
            try
            {
                this_gameObject = GameObject.Find(objName);
                if (this_gameObject == null) throw new NullReferenceException(objName);
                newMotion.obj = this_gameObject;
            }
            catch
            {
                if (Motion_Data.isEditor)
                    UnityEngine.Debug.LogError(data_row.Pos(3) + "，变换材质的物体名填写错误！");
                return false;
            }
            #endregion

            #region 材质变换之前的材质

            newMotion.oldMats = new List<Material>();
            // For example, "Steel#Glass" gives two names; an empty cell gives one empty name.
            string[] oldMatNames = data_row[4].ToString().Split('#');
            List<string> oldMatNameList = new List<string>();
            List<int> chageIndex = new List<int>();
            for (int index = 0; index < oldMatNames.Length; index++)
            {
                oldMatNameList.Add(oldMatNames[index]);
            }
            int chageMatNumber = 0;
            // Reading Renderer.materials gives per-renderer material instances, whose names carry
            // the " (Instance)" suffix handled below.
            for (int i = 0; i < this_gameObject.GetComponent<Renderer>().materials.Length; i++)
            {
                string showName = this_gameObject.GetComponent<Renderer>().materials[i].name;
                if (showName.Contains(" (Instance)"))
                {
                    // Removes the 11 characters of " (Instance)", so "Steel (Instance)" compares
                    // as "Steel".
                    showName = showName.Substring(0, showName.Length - 11);
                }
                // Each slot whose name is listed is recorded together with its index, so one name
                // used in two slots matches both: old "Steel" on slots [Steel, Steel] gives a
                // count of 2 against 1 name.
                if (oldMatNameList.Contains(showName))
                {
                    newMotion.oldMats.Add(this_gameObject.GetComponent<Renderer>().materials[i]);
                    chageIndex.Add(i);
                    chageMatNumber++;
                }
            }
            // The count compares matched slots with listed names; a mismatch is only logged.
            if (chageMatNumber != oldMatNames.Length && Motion_Data.isEditor)
            {
                UnityEngine.Debug.LogError(data_row.Pos(4) + "，变换材质的物体变换前的材质名填写错误！" + newMotion.obj.name + "--" + oldMatNames + "," + oldMatNames.Length + "--" + chageMatNumber);
            }
            // The before-state keeps the full names, suffix included, for example "Steel
            // (Instance),Glass (Instance)".
            string oldStates = this_gameObject.GetComponent<Renderer>().materials[0].name;
            for (int i = 1; i < this_gameObject.GetComponent<Renderer>().materials.Length; i++)
            {
                oldStates += "," + this_gameObject.GetComponent<Renderer>().materials[i].name;
            }

            states.Add("OldMats", oldStates);
            #endregion

            #region 材质变换之后的材质

            newMotion.newMats = new List<Material>();
            string[] newMatNames = data_row[5].ToString().Split('#');
            int mats = newMatNames.Length;

            // This array is edited only locally to build the after-state names; it is never
            // assigned back to the renderer here.
            Material[] tempMats = this_gameObject.GetComponent<Renderer>().materials;
            for (int i = 0; i < newMatNames.Length; i++)
            {
                if (!Directory.Exists(Application.dataPath + "/Resources/_Sketch/" + MotionPlatformData.projectName + "/_材质及预制件"))
                {
                    UnityEngine.Debug.LogError(MotionPlatformData.projectName + "目录下不存在_材质及预制件文件夹");
                }
                // A missing material becomes null but is still added to newMats, so positions in
                // newMats stay aligned with the names in column 5.
                Material temp = (Material)Resources.Load("_Sketch/" + MotionPlatformData.projectName + "/_材质及预制件/" + newMatNames[i]);
                if (temp == null && Motion_Data.isEditor)
                    UnityEngine.Debug.LogError(data_row.Pos(5) + "，变换材质的物体变换后的材质名在" + newMatNames[i] + MotionPlatformData.projectName + "/_材质及预制件目录下不存在");
                newMotion.newMats.Add(temp);
                // The i-th new material replaces the i-th matched slot: with matched indices [0,2]
                // and "A#B", slot 0 becomes A and slot 2 becomes B. Extra names beyond the matches
                // are kept in newMats but not placed, and so is a missing material, whose slot keeps
                // its current name in the after-state list.
                if (i < chageIndex.Count && temp != null)
                    tempMats[chageIndex[i]] = temp;
            }

            if (mats != chageMatNumber && Motion_Data.isEditor)
                UnityEngine.Debug.LogError(data_row.Pos(5) + "，变换材质的物体变换后的材质名个数与变换前材质个数不同！");

            // Slots that were not replaced keep their instance names in the after-state list.
            string newStates = tempMats[0].name;
            for (int i = 1; i < tempMats.Length; i++)
            {
                newStates += "," + tempMats[i].name;
            }
            states.Add("NewMats", newStates);
            #endregion

            // StandardTime is not read from this row, so EndTime follows FunctionMotion's own
            // StandardTime scaled by SpeedRate.
            newMotion.EndTime = newMotion.StandardTime / newMotion.SpeedRate;
            motion_list.Add(newMotion);

            if (Motion_Data.isEditor && MotionPlatformData.currentMotion == MotionPlatformState.CreateState)
            {
                Type reflectionManagerType = Motion_TypeGet.MotionTypeGet("ReflectionManager");
                if (!MotionPlatformData.st_ReflectionManager && reflectionManagerType != null)
                    MotionPlatformData.st_ReflectionManager = (MonoBehaviour)GameObject.FindObjectOfType(reflectionManagerType);
                if (MotionPlatformData.st_ReflectionManager && reflectionManagerType != null)
                {
                    MethodInfo method = reflectionManagerType.GetMethod("ReflectionAddState");
                    BindingFlags bindingFlags = BindingFlags.Instance | BindingFlags.Public;
                    // The record is keyed by the object name alone, with the before and after
                    // lists in states.
                    object[] paras = new object[] { MotionPlatformData.excelName, MotionPlatformData.mainRowNumber + 2, "State_ChangeMats", objName, states };
                    method.Invoke(MotionPlatformData.st_ReflectionManager, bindingFlags, Type.DefaultBinder, paras, null);
                }
            }
            return true;
        }
    }
}
