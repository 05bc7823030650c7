/*
 * Builds a Mark step that places a prefab marker on one named object. Column 3 names the object,
 * column 4 names the prefab loaded from the project's Resources folder, columns 5 to 7 give the
 * relative position, rotation and scale, and column 8 gives the show flag. Apart from the name
 * lookup, a failed cell is only logged: the motion is still added and true is returned. In editor
 * CreateState mode the raw cell texts are recorded under "State_Mark", keyed as "object~prefab".
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


using Blueprint.Data;
using System;
using System.IO;
using System.Reflection;
using System.Diagnostics;
namespace Motion.MotionPlatform
{
    /**
     *  画线标记：相对于某一物体而画的一条线，这条线固定在物体上
     *  第一阶段：指定被标记的物体，和相对于被标记物体相对位置，该线只固定显示在被标记物体上
     *  第二阶段：可指定标记的线相对于被标记物体的相对位置，相对角度，和标记物体的大小，可以画的标记可以扩展为箭头、圆等
     *  
     *  绑定语法部分完成
     *  绑定解析，初步完成
     * 第0列：Function的Id
     * 第1列：第三第四阶段的任务编号
     * 第2列：FUNCTION_TYPE(Motion_Function)
     * 第3列：指定被标记的物体
     * */
    public class Motion_Program_Mark : IMotionFunctionInfo
    {
        public bool InfoGet(BlueTableRow data_row, string row_id, BlueTable group_table, IList<IMotion> motion_list, IList<IList<IMotion>> complex_motion_list)
        {
            Hashtable states = new Hashtable();
            FunctionMotion newMotion = new FunctionMotion();
            newMotion.CurrentMotion = MotionType.Mark;
            bool isTransformed = true;
            // Column 3 is a single object name looked up directly in the scene, not a group
            // number.
            string objName = data_row[3].ToString();
            try
            {
                GameObject this_gameObject = GameObject.Find(objName);
                if (this_gameObject == null) throw new NullReferenceException(objName);
                newMotion.obj = this_gameObject;
            }
            catch
            {
                isTransformed = false;
                if (Motion_Data.isEditor)
                    UnityEngine.Debug.LogError(data_row.Pos(3) + "，画线标记物体名填写错误！");
                return false;
            }

            // The states table keeps the original cell text rather than the parsed values, so the
            // record shows exactly what was typed.
            states.Add("Gamobject", objName);
            string prefabName = data_row[4].ToString();
            newMotion.prefabName = prefabName;
            // A missing folder is only logged, and the load below is still attempted.
            if (!Directory.Exists(Application.dataPath + "/Resources/_Sketch/" + MotionPlatformData.projectName + "/_材质及预制件"))
            {
                UnityEngine.Debug.LogError(Application.dataPath + "/Resources/_Sketch/" + MotionPlatformData.projectName + "/目录下不存在_材质及预制件文件夹");
            }
            try
            {
                // The path is relative to a Resources folder and has no file extension; for
                // example, prefab "Arrow" in project "P" loads "_Sketch/P/_材质及预制件/Arrow".
                newMotion.prefab = Resources.Load("_Sketch/" + MotionPlatformData.projectName + "/_材质及预制件/" + prefabName);
            }
            catch
            {
                UnityEngine.Debug.Log(prefabName + "预制件不存在，请拖动预制到该文件夹：" + Application.dataPath + "/Resources/_Sketch/" + MotionPlatformData.projectName + "/_材质及预制件");
            }

            // A null prefab is logged in the editor, but the row still produces a motion.
            if (newMotion.prefab == null)
            {
                if (Motion_Data.isEditor)
                    UnityEngine.Debug.LogError(data_row.Pos(4) + "，标记相对于被标记物体的相对位置错误！");
            }

            states.Add("Prefab", data_row[4].ToString());

            // Position offset relative to the marked object, written like "0,0.1,0".
            newMotion.markPosition = Motion_Compute.Vector3Conversion(data_row[5].ToString(), ref isTransformed);
            if (!isTransformed)
            {
                isTransformed = false;
                if (Motion_Data.isEditor)
                    UnityEngine.Debug.LogError(data_row.Pos(5) + "，标记相对于被标记物体的相对位置错误！");
            }
            states.Add("Pos", data_row[5].ToString());

            // Rotation is given as Euler angles in the same three-number form.
            newMotion.markEulerangle = Motion_Compute.Vector3Conversion(data_row[6].ToString(), ref isTransformed);
            if (!isTransformed)
            {
                if (Motion_Data.isEditor)
                    UnityEngine.Debug.LogError(data_row.Pos(6) + "，标记相对于被标记物体的相对角度错误！");
            }
            states.Add("Eul", data_row[6].ToString());

            // Marker scale is given as three numbers, for example "1,1,1".
            newMotion.markScale = Motion_Compute.Vector3Conversion(data_row[7].ToString(), ref isTransformed);
            if (!isTransformed)
            {
                if (Motion_Data.isEditor)
                    UnityEngine.Debug.LogError(data_row.Pos(7) + "，标记的大小错误！");
            }
            states.Add("Scale", data_row[7].ToString());

            // Column 8 controls whether the marker is shown; a bad value is logged and the row
            // continues.
            newMotion.markShow = Motion_Compute.BoolConversion(data_row[8].ToString(), ref isTransformed);
            if (!isTransformed)
            {
                if (Motion_Data.isEditor)
                    UnityEngine.Debug.LogError(data_row.Pos(8) + "，标记是否显示填写错误！");
            }
            states.Add("Show", data_row[8].ToString());

            // StandardTime is never read from the row here, so EndTime comes from FunctionMotion's
            // own StandardTime divided by SpeedRate.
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
                    // The record key joins the object and prefab names, for example "Wheel~Arrow",
                    // so two markers on one object stay distinct.
                    object[] paras = new object[] { MotionPlatformData.excelName, MotionPlatformData.mainRowNumber + 2, "State_Mark", objName + "~" + prefabName, states };
                    method.Invoke(MotionPlatformData.st_ReflectionManager, bindingFlags, Type.DefaultBinder, paras, null);
                }
            }
            return true;
        }
    }
}
