/*
 * Builds a timed action that moves one scene object under a new parent object, or under none when
 * the parent cell is empty, from columns 3 and 4 of a table row. The object and parent are looked
 * up by name once, while the row is loaded, and are stored on the action. The action has a fixed
 * 0.1 s standard time and is always added to the list. In editing create mode, the two names are
 * also recorded as a restorable state. That state is recorded by calling ReflectionAddState
 * through reflection on a scene component found by type name.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Blueprint.Data;
using Motion.MotionPlatform;
using System;

/// <summary>
/// Motion_Program_SetOBJParent物体父子关系死写方法
/// </summary>
namespace Motion.MotionPlatform
{
    public class Motion_Program_SetOBJParent : IMotionFunctionInfo
    {
        /// <summary>
        /// 生成màn运动的方法
        /// </summary>
        /// <param name="data_row">ExcelTool数据行</param>
        /// <param name="group_table">ExcelTool group表</param>
        /// <param name="motion_list">接受被创建motion的list</param>
        /// <param name="complex_motion_list"></param>
        /// <returns>IMotion生成成功</returns>
        public bool InfoGet(BlueTableRow data_row, string row_id, BlueTable group_table,
                            IList<IMotion> motion_list, IList<IList<IMotion>> complex_motion_list)
        {
            Motion_SetOBJParent tmpMotion = new Motion_SetOBJParent();
            
            /*****************************物体名读取*************************************/
            string tmpSetOBJName = data_row[3].ToString();
            // GameObject.Find returns null for a name that is missing or belongs to an inactive
            // object; the error is only logged and the action is still built with a null setOBJ.
            tmpMotion.setOBJ = GameObject.Find(tmpSetOBJName);
            if (tmpMotion.setOBJ == null)
            {
                Debug.LogError(data_row[3].ToString() + "物体在场景中不存在");
            }
            /************************************************************************/

            string tmpParentOBJName = data_row[4].ToString();
            // An empty parent cell leaves parentOBJ null without calling Find, which is how a row
            // asks for no parent.
            if (tmpParentOBJName == string.Empty)
            {
                tmpMotion.parentOBJ = null;
            }
            else
            {
                tmpMotion.parentOBJ = GameObject.Find(tmpParentOBJName);
                if (tmpMotion.parentOBJ == null)
                {
                    Debug.LogError(data_row[4].ToString() + "物体在场景中不存在");
                }
            }

            /************************************************************************/
            tmpMotion.StandardTime = 0.1f;
            // The action is added even when either lookup failed, and the method returns true on
            // every path.
            motion_list.Add(tmpMotion);

            // 编辑状态下执行
            if (Motion_Data.isEditor && MotionPlatformData.currentMotion == MotionPlatformState.CreateState)
            {
                Hashtable stateParaList = new Hashtable();

                // 状态参数
                stateParaList.Add("SetOBJ", tmpSetOBJName);
                stateParaList.Add("ParentOBJ", tmpParentOBJName);                
                              
                // 反射添加状态
                Type reflectionManagerType = Motion_TypeGet.MotionTypeGet("ReflectionManager");
                // The manager is looked up with FindObjectOfType only while the shared static
                // field is still empty, so later rows reuse the cached instance.
                if (!MotionPlatformData.st_ReflectionManager && reflectionManagerType != null)
                    MotionPlatformData.st_ReflectionManager = (MonoBehaviour)UnityEngine.Object.FindObjectOfType(reflectionManagerType);
                if (MotionPlatformData.st_ReflectionManager && reflectionManagerType != null)
                {
                    // GetMethod matches the public method by name alone, so the argument array
                    // below must follow that method's parameter order and types or Invoke throws.
                    System.Reflection.MethodInfo method = reflectionManagerType.GetMethod("ReflectionAddState");
                    System.Reflection.BindingFlags bindingFlags = System.Reflection.BindingFlags.Instance |
                                                 System.Reflection.BindingFlags.Public;
                    object[] parameters = new object[] { MotionPlatformData.excelName, MotionPlatformData.mainRowNumber + 2, "State_SetOBJParent", tmpSetOBJName, stateParaList };
                    method.Invoke(MotionPlatformData.st_ReflectionManager, bindingFlags, System.Type.DefaultBinder, parameters, null);
                }

            }

            return true;
        }
    }
}
