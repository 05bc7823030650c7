/*
 * Builds one hide/show motion step from a script row. The row's group number picks a column of
 * group_table, and each object named in that column is found in the scene. Either that object, or
 * every rendered object beneath it, is added to the step's selection. The hide flag is stored on
 * the step, which is then appended to motion_list. In the editor, in CreateState mode, each
 * selected object's hide state is also recorded through a ReflectionManager that is found by type
 * name and called by reflection. A bad group entry or any missing object rejects the whole row.
 */
using System.Collections;
using System.Collections.Generic;
using Blueprint.Data;
using UnityEngine;
namespace Motion.MotionPlatform
{
    public class Motion_Program_HideShow : IMotionFunctionInfo
    {
        /// <summary>
        /// Returns false when the group number is invalid or any named object is missing; otherwise
        /// returns true once the step is added, even if the hide flag could not be read.
        /// </summary>
        public bool InfoGet(BlueTableRow data_row, string row_id, BlueTable group_table, IList<IMotion> motion_list, IList<IList<IMotion>> complex_motion_list)
        {
            // Holds only the IsHide entry, and the same table is passed to ReflectionAddState for
            // every selected object.
            Hashtable ht = new Hashtable();//用于参数传递
            FunctionMotion mothion = new FunctionMotion();
            mothion.CurrentMotion = MotionType.HideShow;
            bool is_work = true;

            //获取Group
            int group = Motion_Compute.IntConversion(data_row[3].ToString(), ref is_work) + 1;
            if (!is_work)
            {
                if (Motion_Data.isEditor)
                {
                    Debug.LogError(data_row.Pos(3) + "，隐藏显示Group填写错误！");
                }
                return false;
            }
            // Valid entries therefore run from 0 to ColumnCount - 2; with 5 columns, entries 0
            // through 3 pass.
            if (group >= group_table.ColumnCount || group <= 0)
            {
                if (Motion_Data.isEditor) Debug.LogError(data_row.Pos(3) + "，隐藏显示Group组号超出范围");
                return false;
            }

            bool is_father = false;
            // Only a case-insensitive "TRUE" in column 5 turns on child expansion; any other text,
            // including empty, selects just the named object.
            if(data_row[5].ToString().ToUpper()=="TRUE")
            {
                is_father = true;
            }

            string group_aim_name = "";
            // The chosen column is read from the top, and the first empty cell ends the list.
            for (int i = 0; i < group_table.RowCount; i++)
            {
                group_aim_name = group_table[i][group].ToString();
                if (group_aim_name == "") break;//说明没有下一组了
                GameObject cur_obj = GameObject.Find(group_aim_name);
                //是否存在
                if (cur_obj == null)
                {
                    // Failure is marked but the scan goes on, so every missing name is logged
                    // before the row is rejected.
                    is_work = false;
                    Debug.LogError(group_aim_name + "，该物体在场景中不存在！");
                    continue;
                }
                //这里面是针对发射站、扬塵车之类的空物体需要对其子进行判断
                if (cur_obj.GetComponent<Renderer>() == null)
                {
                    Debug.LogWarning(group_aim_name + "，该物体没有render是空物体，该条信息只是警告，如果其有子物体且您填写了让其隐藏或显示，程序仍会正常运行！");
                }
                // With expansion, the object and all its descendants that have a Renderer are
                // selected; an object without a Renderer contributes only its rendered children.
                if (is_father)
                {
                    List<GameObject> RE_LIST = new List<GameObject>();
                    TransformRecursion(cur_obj.transform, RE_LIST);
                    for (int ij = 0; ij < RE_LIST.Count; ij++)
                    {
                        mothion.my_choose.Add(RE_LIST[ij]);
                    }
                }
                else
                {
                    mothion.my_choose.Add(cur_obj);
                }
            }
            if (!is_work)
            {
                if (Motion_Data.isEditor) Debug.LogError(data_row.Pos(3) + "，Group号对应的Group表填写有错误！");
                return false;
            }

            // A failed parse is only logged, and the step is still added with whatever value
            // BoolConversion returned.
            mothion.isHide = Motion_Compute.BoolConversion(data_row[4].ToString(), ref is_work);
            if (!is_work&&Motion_Data.isEditor)
                Debug.LogError(data_row.Pos(4) + "，物体是否隐藏填写错误！");

            ht.Add("IsHide", mothion.isHide);

            // The standard duration is scaled by the speed rate, e.g. 2 at rate 2 gives an EndTime
            // of 1.
            mothion.EndTime = mothion.StandardTime / mothion.SpeedRate;
            motion_list.Add(mothion);

            if (Motion_Data.isEditor && MotionPlatformData.currentMotion == MotionPlatformState.CreateState)
            {
                System.Type rmType = Motion_TypeGet.MotionTypeGet("ReflectionManager");
                // The manager is looked up once and cached in the shared static field for later
                // rows.
                if (MotionPlatformData.st_ReflectionManager == null && rmType != null)
                {
                    MotionPlatformData.st_ReflectionManager = (MonoBehaviour)GameObject.FindObjectOfType(rmType);
                }

                for (int i = 0; i < mothion.my_choose.Count; i++)
                {
                    if (MotionPlatformData.st_ReflectionManager != null && rmType != null)
                    {
                        System.Reflection.MethodInfo mi = rmType.GetMethod("ReflectionAddState");
                        System.Reflection.BindingFlags bf = System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance;
                        // Each selected object gets its own "State_HideShow" entry under its name,
                        // recorded against mainRowNumber + 2.
                        mi.Invoke(MotionPlatformData.st_ReflectionManager, bf, System.Type.DefaultBinder, new object[] { MotionPlatformData.excelName, MotionPlatformData.mainRowNumber + 2, "State_HideShow", ((GameObject)mothion.my_choose[i]).name, ht }, null);
                    }
                }
            }

            return true;
        }
        /// <summary>
        /// Walks depth-first, adding aimTrans and then every descendant that carries a Renderer to
        /// al, parents before children.
        /// </summary>
        private void TransformRecursion(Transform aimTrans, List<GameObject> al)
        {
            if (aimTrans.gameObject.GetComponent<Renderer>() != null)
            {
                al.Add(aimTrans.gameObject);
            }

            if (aimTrans.childCount > 0)
            {
                foreach (Transform item in aimTrans)
                {
                    TransformRecursion(item, al);
                }
            }
        }
    }
}
