/*
 * Turns one script row into a Motion_HideShowTerrain. Column 3 picks a column of the group table,
 * and every object named down that column is looked up in the scene. Column 4 says whether those
 * objects are hidden. When column 5 is TRUE, each named object is replaced by itself and all its
 * descendants that carry a Renderer. The motion is queued in motion_list and, in editor CreateState
 * mode, each chosen object's IsHide value is reported to the ReflectionManager. A bad group number
 * or any missing object returns false, and the row adds nothing.
 */
using System.Collections.Generic;
using Blueprint.Data;
using UnityEngine;
using System.Collections;

namespace Motion.MotionPlatform
{
    public class Motion_Program_HideShowTerrain : IMotionFunctionInfo
    {
        public Motion_Program_HideShowTerrain()
        {
        }

        public bool InfoGet(BlueTableRow data_row, string row_id, BlueTable group_table, IList<IMotion> motion_list, IList<IList<IMotion>> complex_motion_list)
        {
            Hashtable valueList = new Hashtable();
            Motion_HideShowTerrain motionHideShowTerrain = new Motion_HideShowTerrain();
            motionHideShowTerrain.CurrentMotion = MotionType.Motion_HideShowTerrain;
            bool Present = true;

            // The +1 skips the table's first column, so a cell of 2 reads column 3. With four
            // columns the check below accepts entries 0 to 2, while 3 becomes 4 and is rejected.
            int groupNum = Motion_Compute.IntConversion(data_row[3].ToString(), ref Present) + 1;

            if (!Present)
            {
                if (Motion_Data.isEditor)
                {
                    Debug.LogError(data_row.Pos(3) + "，隐藏显示Group填写错误！");
                }
                return false;
            }

            if (groupNum >= group_table.ColumnCount || groupNum <= 0)
            {
                if (Motion_Data.isEditor)
                {
                    Debug.LogError(data_row.Pos(3) + "，隐藏显示Group组号超出范围");
                }
                return false;
            }

            bool isApplyForChild = false;
            if (data_row[5].ToString().ToUpper() == "TRUE")
            {
                isApplyForChild = true;
            }

            string objName = string.Empty;
            // Walks down the chosen column and stops at the first empty cell, so any names below a
            // gap are never read.
            for (int i = 0; i < group_table.RowCount; ++i)
            {
                objName = (group_table[i][groupNum]).ToString();
                if (objName == string.Empty)
                {
                    break;
                }
                GameObject obj = GameObject.Find(objName);
                if (obj == null)
                {
                    // Marks the failure but keeps looping, so every missing name is logged before
                    // the row is rejected below.
                    Present = false;
                    Debug.LogError(objName + "，该物体在场景中不存在！");
                }
                else
                {
                    if (obj.GetComponent<Renderer>() == null)
                    {
                        Debug.LogWarning(objName + "，该物体没有render是空物体，该条信息只是警告，如果其有子物体且您填写了让其隐藏或显示，程序仍会正常运行！");
                    }
                    // With children applied, the named object itself joins the list only if it has
                    // a Renderer. Without it, the object joins even when it has no Renderer.
                    if (isApplyForChild)
                    {
                        List<GameObject> appearList = new List<GameObject>();
                        TransformRecursion(obj.transform, appearList);
                        for (int j = 0; j < appearList.Count; j++)
                        {
                            motionHideShowTerrain.my_choose.Add(appearList[j]);
                        }
                    }
                    else
                        motionHideShowTerrain.my_choose.Add(obj);
                }
            }
            if (!Present)
            {
                if (Motion_Data.isEditor)
                {
                    Debug.LogError(data_row.Pos(3) + "，Group号对应的Group表填写有错误！");
                }
                return false;
            }

            // Present is true at this point because the check above returns otherwise. A bad value
            // here is logged and the row is rejected.
            motionHideShowTerrain.isHide = Motion_Compute.BoolConversion(data_row[4].ToString(), ref Present);
            if (!Present)
            {
                if (Motion_Data.isEditor)
                {
                    Debug.LogError(data_row.Pos(4) + "，物体是否隐藏填写错误！");
                }
                return false;
            }
            valueList.Add("IsHide", motionHideShowTerrain.isHide);
            // StandardTime is still 0 on this new object, so for any nonzero SpeedRate EndTime is
            // 0 and the step counts as done as soon as time passes 0.
            motionHideShowTerrain.EndTime = motionHideShowTerrain.StandardTime / (motionHideShowTerrain.SpeedRate);
        
            motion_list.Add(motionHideShowTerrain);

        	if(Motion_Data.isEditor&&(MotionPlatformData.currentMotion == MotionPlatformState.CreateState))
			{
				// The manager is found by type name and cached in MotionPlatformData, so
				// FindObjectOfType runs only while the cache is empty.
				System.Type type=Motion_TypeGet.MotionTypeGet("ReflectionManager");
				if(MotionPlatformData.st_ReflectionManager==null && type!=null)
			    {
				    MotionPlatformData.st_ReflectionManager = (MonoBehaviour)UnityEngine.Object.FindObjectOfType(type);
			    }
				for(int i=0;i<motionHideShowTerrain.my_choose.Count;i++)
				{
					// Unity's object test is false for a null or destroyed manager. One state
					// entry is sent per chosen object, and all entries share the same valueList.
					if(MotionPlatformData.st_ReflectionManager && type!=null)
					{
						System.Reflection.MethodInfo method=type.GetMethod("ReflectionAddState");
						System.Reflection.BindingFlags flags=System.Reflection.BindingFlags.Instance|System.Reflection.BindingFlags.Public;
				    	object[] parameters=new object[]{MotionPlatformData.excelName,MotionPlatformData.mainRowNumber+2,"State_HideShowTerrain",((GameObject)(motionHideShowTerrain.my_choose[i])).name,valueList};
				    	method.Invoke(MotionPlatformData.st_ReflectionManager,flags,System.Type.DefaultBinder,parameters,null);
			    	}
				}
			}

            return true;
        }

        /// <summary>
        /// Depth-first walk that adds aimTrans and then each descendant in hierarchy order, keeping
        /// only objects with a Renderer. Objects without one are skipped, but their children are
        /// still searched.
        /// </summary>
        private void TransformRecursion(Transform aimTrans, List<GameObject> al)
        {
            if (aimTrans.gameObject.GetComponent<Renderer>() != null)
            {
                al.Add(aimTrans.gameObject);
            }
            if (aimTrans.childCount > 0)
            {
                foreach (Transform t in aimTrans)
                {
                    TransformRecursion(t, al);
                }
            }
        }
    }
}
