/*
 * Reads a light-control row in which column 3 names the light object and column 4 must be TRUE or
 * FALSE in any case. It always queues a Motion_LightControl and returns true, logging bad input
 * only in the editor. In editor CreateState mode it also sends one IsLightOn state entry through the
 * ReflectionManager found by type name.
 */
using System.Collections.Generic;
using Blueprint.Data;
using UnityEngine;
using System.Collections;

namespace Motion.MotionPlatform
{
    public class Motion_Program_LightControl : IMotionFunctionInfo
    {
        public Motion_Program_LightControl()
        {
        }

        public bool InfoGet(BlueTableRow data_row, string row_id, BlueTable group_table, IList<IMotion> motion_list, IList<IList<IMotion>> complex_motion_list)
        {
            Hashtable valueList = new Hashtable();
            Motion_LightControl motion_Program = new Motion_LightControl();
            string objName = data_row[3].ToString();
            GameObject tempObj = GameObject.Find(objName);
            // Only an object that also carries a Light is kept. Otherwise lightObj stays null and
            // the motion changes nothing.
            if (tempObj != null && tempObj.GetComponent<Light>() != null)
            {
                motion_Program.lightObj = tempObj;  
            }
            else if (Motion_Data.isEditor)
            {
                Debug.LogError(data_row.Pos(3) + "灯光控制的灯光物体名填写错误！");
            }

            string isLightOn = data_row[4].ToString();
            if (isLightOn.ToUpper() == "TRUE")
            {
                motion_Program.isLightOn = true;
            }
            else if(isLightOn.ToUpper() == "FALSE")
            {
                motion_Program.isLightOn = false;
            }
            else if (Motion_Data.isEditor)
            {
                Debug.LogError(data_row.Pos(4) + "灯光控制的灯光是否开启填写错误！");
            }
            valueList.Add("IsLightOn", motion_Program.isLightOn);
            motion_list.Add(motion_Program);

            if (Motion_Data.isEditor && (MotionPlatformData.currentMotion == MotionPlatformState.CreateState))
            {
                System.Type type = Motion_TypeGet.MotionTypeGet("ReflectionManager");
                // The manager found here is cached in MotionPlatformData, so later rows skip the
                // scene search.
                if (MotionPlatformData.st_ReflectionManager == null && type != null)
                {
                    MotionPlatformData.st_ReflectionManager = (MonoBehaviour)UnityEngine.Object.FindObjectOfType(type);
                }
                if (MotionPlatformData.st_ReflectionManager && type != null)
                {
                    System.Reflection.MethodInfo method = type.GetMethod("ReflectionAddState");
                    System.Reflection.BindingFlags flags = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public;
                    // Reports the name as typed in the row, even when no such object was found.
                    object[] parameters = new object[] { MotionPlatformData.excelName, MotionPlatformData.mainRowNumber + 2, "State_LightControl", objName, valueList };
                    method.Invoke(MotionPlatformData.st_ReflectionManager, flags, System.Type.DefaultBinder, parameters,null);
                }
            }
            return true;
        }
    }
}
