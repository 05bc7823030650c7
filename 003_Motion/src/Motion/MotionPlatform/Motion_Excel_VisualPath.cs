/*
 * Turns one script row into a BasicMotion that carries the object group along a saved visual path.
 * The group column selects a column of the group table. Its first cell is the parent the path is
 * laid out around, and the cells below it are child objects. The path's points are read from the
 * task's PathControl.json, either forward or reversed. A reference object can override the final
 * pose, and then the angles are unwrapped and the spline and its duration are built. When auto
 * assembly is on, it also writes a mirrored row that plays the path back the other way and hands
 * it to Motion_AutoAssemblyAndTime.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Motion.MotionPlatform.Tools;
using Blueprint.Data;
using Blueprint.extension.Tools;

namespace  Motion.MotionPlatform
{
    // 运动解析类, 可视化路径
    public class Motion_Excel_VisualPath : IMotionFunctionInfo
    {
        /// <summary>
        /// 解析类
        /// </summary>
        /// <param name="data_row"></param>
        /// <param name="row_id"></param>
        /// <param name="group_table"></param>
        /// <param name="motion_list"></param>
        /// <param name="complex_motion_list"></param>
        /// <returns></returns>
        public bool InfoGet(BlueTableRow data_row, string row_id, BlueTable group_table, IList<IMotion> motion_list, IList<IList<IMotion>> complex_motion_list)
        {
            // Every later step fills fields of this one motion, which is only added to motion_list
            // once all checks have passed.
            BasicMotion currentVisualPathMotion = new BasicMotion();
            bool is_right = true;
            currentVisualPathMotion.CurrentMotion = MotionType.VisualPath;
            #region 解决group表的
            // The group number is shifted by one to give a group table column, so column 0 is
            // never a group. For example, "3" selects column 4, and the range check below rejects
            // any column at or past ColumnCount.
            int groupConunt = Motion_Compute.IntConversion(data_row[2].ToString(), ref is_right) + 1;
            if (!is_right)
            {
                if (Motion_Data.isEditor)
                    Debug.LogError(data_row.Pos(2) + "，运动Group填写错误！");
                return false;
            }

            if (groupConunt >= group_table.ColumnCount || groupConunt <= 0)
            {
                if (Motion_Data.isEditor)
                    Debug.LogError(data_row.Pos(2) + "，运动Group组号超出范围");
                return false;
            }

            string str_Obj = "";
            // Row 0 of the selected column names the parent; JsonLoad places the path points
            // relative to this transform.
            str_Obj = group_table[0][groupConunt].ToString();
            try
            {
                // GameObject.Find returns null for a missing name, so the .transform access throws
                // and the catch reports it.
                currentVisualPathMotion.ParentTrans = GameObject.Find(str_Obj).transform;
            }
            catch
            {
                if (Motion_Data.isEditor)
                    Debug.LogError(data_row.Pos(2) + "，可视化路径Group第一个物体填写错误，" + str_Obj + "该物体在场景中不存在！");
                return false;
            }

            // Reading stops at the first empty cell. A missing object only marks the row as wrong
            // and moves on, so every missing name is logged before the single failure at the check
            // below.
            for (int i = 1; i < group_table.RowCount; i++)
            {
                str_Obj = group_table[i][groupConunt].ToString();
                if (str_Obj == "")
                    break;

                Transform t = null;
                try
                {
                    t = GameObject.Find(str_Obj).transform;
                }
                catch
                {
                    is_right = false;
                    Debug.LogError(str_Obj + "，该物体在场景中不存在！");
                    continue;
                }
                // ChildList and ParentList grow together, so index i in ParentList holds the
                // original parent of child i.
                currentVisualPathMotion.ChildList.Add(t);
                currentVisualPathMotion.ParentList.Add(t.parent);
            }

            if (is_right == false)
            {
                if (Motion_Data.isEditor)
                    Debug.LogError(data_row.Pos(2) + "，Group号对应的Group表填写有错误！");
                return false;
            }
            #endregion

            string str_temp = "";

            #region 移动速度
            // When column 5 is empty, the platform's default tool speed is used.
            float speed = MotionPlatformData.toolMoveSpeed;
            str_temp = data_row[5].ToString();
            if (str_temp != "")
            {
                speed = Motion_Compute.FloatConversion(str_temp, ref is_right);
                if (!is_right)
                {
                    if (Motion_Data.isEditor)
                        Debug.LogError(data_row.Pos(5) + "，移动速度格式填写错误！");
                    return false;
                }
            }

            #endregion

            #region 读取可视化路径.json文件
            string str_pathName = data_row[4].ToString();

            // Only "BACK", in any case, reverses the path; any other text, including empty, plays
            // it forward.
            string str_style = data_row[7].ToString().ToUpper();

            bool line_is_back = false;
            if(str_style == "BACK")
            {
                line_is_back = true;
            }

            // JsonLoad appends world-space points, rotations and camera view values to the spline,
            // and clears is_right if the file or the path name is missing.
            JsonLoad(str_pathName, currentVisualPathMotion.crSpline, ref is_right, currentVisualPathMotion.ParentTrans, line_is_back);
            if (!is_right)
            {
                if(Motion_Data.isEditor)
                    Debug.LogError(data_row.Pos(4) + "，可视化路径名称填写错误！");
                return false;
            }

            // The start pose is taken from the loaded path, so with BACK it is the first point of
            // the reversed path. It is read before any reference override touches the end.
            currentVisualPathMotion.StartPos = currentVisualPathMotion.crSpline.controlPoints[0];
            currentVisualPathMotion.StartEurler = currentVisualPathMotion.crSpline.rotationList[0];
            
            //参考位置
            string str_pos = data_row[12].ToString();
            // An empty column 12 keeps the path's own last point as the end; otherwise the text is
            // parsed as a comma-separated vector.
            if (str_pos == "")
               currentVisualPathMotion.EndPos = currentVisualPathMotion.crSpline.controlPoints[currentVisualPathMotion.crSpline.controlPoints.Count - 1];
            else
            {
                currentVisualPathMotion.EndPos = Motion_Compute.Vector3Conversion(str_pos, ref is_right);
                if (!is_right)
                {
                    if (Motion_Data.isEditor)
                        Debug.LogError(data_row.Pos(12) + "，参考位置填写错误！");
                    return false;
                }
            }

            //参考角度
            str_temp = data_row[13].ToString();
            // str_temp now holds column 13, and the reference block below tests it together with
            // str_pos.
            if (str_temp == "")
                currentVisualPathMotion.EndEurler = currentVisualPathMotion.crSpline.rotationList[currentVisualPathMotion.crSpline.rotationList.Count - 1];
            else
            {
                currentVisualPathMotion.EndEurler = Motion_Compute.Vector3Conversion(str_temp, ref is_right);
                if (!is_right)
                {
                    if (Motion_Data.isEditor)
                        Debug.LogError(data_row.Pos(13) + "，参考角度填写错误！");
                    return false;
                }
            }

            //参考物体
            string ref_obj_name = data_row[11].ToString().ToUpper();
            Transform ref_obj_transform = null;
            if (ref_obj_name != "" && ref_obj_name != "WORLD")
            {
                // Conversion happens only when column 12 or 13 was filled. A temporary object is
                // given the local pose under the reference, and its world pose is read back; only
                // the filled values are copied out.
                if (str_temp != "" || str_pos != "")
                {
                    GameObject empty = new GameObject();
                    empty.name = "random_move_empty-" + row_id;

                    try
                    {
                        ref_obj_transform = GameObject.Find(data_row[11].ToString()).transform;
                    }
                    catch
                    {
                        Object.DestroyImmediate(empty);
                        if (Motion_Data.isEditor)
                            Debug.LogError(data_row.Pos(11) + "，参考物体填写错误！");
                        return false;
                    }

                    empty.transform.parent = ref_obj_transform;
                    empty.transform.localPosition = currentVisualPathMotion.EndPos;
                    empty.transform.localEulerAngles = currentVisualPathMotion.EndEurler;

                    if (str_pos != "")
                    {
                        currentVisualPathMotion.EndPos = empty.transform.position;
                        // The spline's last control point is replaced as well, so the built path
                        // really ends at the converted position.
                        currentVisualPathMotion.crSpline.controlPoints[currentVisualPathMotion.crSpline.controlPoints.Count - 1] = empty.transform.position;
                    }
                    if (str_temp != "")
                    {
                        currentVisualPathMotion.EndEurler = empty.transform.eulerAngles;
                        // The same is done for the last rotation, which keeps the rotation list in
                        // step with EndEurler.
                        currentVisualPathMotion.crSpline.rotationList[currentVisualPathMotion.crSpline.rotationList.Count - 1] = empty.transform.eulerAngles;
                    }
                    Object.DestroyImmediate(empty);
                }
            }
            #endregion

            // The angles are unwrapped before the spline is built, so the interpolation between
            // neighbours never turns the long way around.
            AngleOptimization(currentVisualPathMotion.crSpline.rotationList);

            // pts must be generated from the control points before TimeGet, which derives the
            // standard duration from pts and the speed.
            currentVisualPathMotion.crSpline.pts = currentVisualPathMotion.crSpline.PathControlPointGenerator(currentVisualPathMotion.crSpline.controlPoints.ToArray());
            currentVisualPathMotion.StandardTime = currentVisualPathMotion.crSpline.TimeGet(currentVisualPathMotion.crSpline.pts, speed);
            currentVisualPathMotion.crSpline.TimeRateGenerator(currentVisualPathMotion.crSpline.rotationList.Count);

            // The duration is scaled by the shared speed rate. For example, a 4 s path at rate 2
            // gives an EndTime of 2.
            currentVisualPathMotion.EndTime = currentVisualPathMotion.StandardTime / currentVisualPathMotion.SpeedRate;

            motion_list.Add(currentVisualPathMotion);

            #region 自动拼表格

            // The mirrored row copies every column, flips the direction in column 7, and sets
            // columns 12 and 13 to this motion's start pose. Playing it therefore returns the
            // group to where this row began.
            if (Motion_Data.IsAutoAssemble)
            {
                string[] autoAssembleString = new string[data_row.Table.ColumnCount];
                for (int i = 0; i < data_row.Table.ColumnCount; i++)
                {
                    autoAssembleString[i] = data_row[i].ToString();
                }

                //方向
                if (autoAssembleString[7].ToUpper() == "BACK")
                    autoAssembleString[7] = "";
                else
                    autoAssembleString[7] = "BACK";

                // With a reference object, the parent's current world pose is expressed in the
                // reference object's local space by parenting a temporary object under it.
                if (ref_obj_name != "" && ref_obj_name != "WORLD")
                {
                    if (ref_obj_transform == null)
                    {
                        GameObject ref_obj = GameObject.Find(data_row[11].ToString());
                        if (ref_obj != null)
                            ref_obj_transform = ref_obj.transform;
                    }
                    GameObject empty = new GameObject("visual_path_empty-" + row_id);
                    empty.transform.position = currentVisualPathMotion.ParentTrans.position;
                    empty.transform.eulerAngles = currentVisualPathMotion.ParentTrans.eulerAngles;
                    empty.transform.parent = ref_obj_transform;
                    autoAssembleString[12] = empty.transform.localPosition.x + "," + empty.transform.localPosition.y + "," + empty.transform.localPosition.z;
                    autoAssembleString[13] = empty.transform.localEulerAngles.x + "," + empty.transform.localEulerAngles.y + "," + empty.transform.localEulerAngles.z;
                    empty.transform.parent = null;
                    // The temporary object is detached from the reference before the deferred
                    // Destroy, so it does not stay in the reference's hierarchy until it is
                    // removed.
                    Object.Destroy(empty);
                }
                else
                {
                    // Without a reference object, the start pose is written as world values taken
                    // from the first path point and rotation.
                    autoAssembleString[12] = currentVisualPathMotion.StartPos.x + "," + currentVisualPathMotion.StartPos.y + "," + currentVisualPathMotion.StartPos.z;
                    autoAssembleString[13] = currentVisualPathMotion.StartEurler.x + "," + currentVisualPathMotion.StartEurler.y + "," + currentVisualPathMotion.StartEurler.z;
                }
                Motion_AutoAssemblyAndTime.AutoUpdate(autoAssembleString, "EXCEL", 1);

            }
            #endregion

            return true;
        }

        #region 私有方法
        /// <summary>
        /// The file is read from taskRootPath + taskName, and path_name selects one table in it.
        /// Each row holds a local position in column 0, local Euler angles in column 1 and a camera
        /// view float in column 2. Every row is turned into world values and appended to the three
        /// spline lists.
        /// </summary>
        private void JsonLoad(string path_name, CRSpline crSpline, ref bool is_right, Transform parent_trans, bool is_back)
        {
            string path = MotionPlatformData.taskRootPath + MotionPlatformData.taskName + "/PathControl.json";
            if (System.IO.File.Exists(path))
            {
                JsonOperator jsonOperator = new JsonOperator();
                BlueTable pathTable = jsonOperator.Blue_JsonReader(path, path_name);
                if(pathTable == null)
                {
                    Debug.LogError(path_name + ", 该路径名称不存在！");
                    is_right = false;
                    return;
                }

                /*如果该游戏物体没有父节点，调节角度会出错，因此需要一个虚拟父节点*/
                if (is_back)
                {
                    // For the reversed path, a frame is built whose position and scale come from
                    // parent_trans. Its rotation is set so that a child with the last row's local
                    // angles has exactly parent_trans's world rotation, which makes the reversed
                    // path start in the object's current orientation.
                    GameObject empty = new GameObject();
                    empty.name = "JsonLoad_empty";
                    GameObject empty_father = new GameObject();
                    empty.name = "JsonLoad_Father";
                    GameObject empty_son = new GameObject();
                    empty_son.name = "JsonLoad_Son";


                    empty_father.transform.localScale = parent_trans.localScale;//防止含欧拉角的作用后面再矫正
                    empty_son.transform.parent = empty_father.transform;
                    // The last row's angles are applied under empty_father and then detached. After
                    // empty_father is parented to empty_son and empty_son is turned to the parent's angles,
                    // empty_father holds the parent rotation combined with the inverse of that last
                    // angle.
                    Vector3 angle = ConvertToVector3(pathTable[pathTable.RowCount - 1][1].ToString());
                    empty_son.transform.localEulerAngles = angle;
                    empty_son.transform.parent = null;
                    empty_father.transform.parent = empty_son.transform;
                    empty_son.transform.eulerAngles = parent_trans.eulerAngles;//从原始姿态
                    empty_father.transform.parent = null;
                    empty_father.transform.position = parent_trans.position;//转置到该物体相应位置

                    empty.transform.parent = empty_father.transform;
                    for (int i = 0; i < pathTable.RowCount; i++)
                    {
                        empty.transform.localPosition = ConvertToVector3(pathTable[i][0].ToString());

                        //从empty_son角度变到empty.transform角度
                        empty.transform.localEulerAngles = ConvertToVector3(pathTable[i][1].ToString());

                        crSpline.controlPoints.Add(empty.transform.position);
                        crSpline.rotationList.Add(empty.transform.eulerAngles);
                        // float.Parse throws on a camera view cell it cannot read, and nothing in
                        // this method catches that.
                        crSpline.cameraViewList.Add(float.Parse(pathTable[i][2].ToString()));
                    }

                    //平移路径使终点落到起点处，再反向排列
                    Vector3 offset = crSpline.controlPoints[crSpline.controlPoints.Count - 1] - crSpline.controlPoints[0];
                    for (int i = 0; i < crSpline.controlPoints.Count; i++)
                    {
                        crSpline.controlPoints[i] = crSpline.controlPoints[i] - offset;
                    }
                    // All three lists are reversed together, so point i, rotation i and camera
                    // view i still describe the same sample.
                    crSpline.controlPoints.Reverse();
                    crSpline.rotationList.Reverse();
                    crSpline.cameraViewList.Reverse();

                    // The temporary objects are removed at once, so none of them remain in the
                    // scene after parsing.
                    Object.DestroyImmediate(empty);
                    Object.DestroyImmediate(empty_father);
                    Object.DestroyImmediate(empty_son);
                    return;
                }


                GameObject empty_forward = new GameObject();
                empty_forward.name = "JsonLoad_empty";
                // In forward mode, each row's local pose is read through parent_trans's own
                // transform, including its rotation and scale.
                empty_forward.transform.parent = parent_trans;
                for (int i = 0; i < pathTable.RowCount; i++)
                {
                    empty_forward.transform.localPosition = ConvertToVector3(pathTable[i][0].ToString());
                    empty_forward.transform.localEulerAngles = ConvertToVector3(pathTable[i][1].ToString());
                    crSpline.controlPoints.Add(empty_forward.transform.position);
                    crSpline.rotationList.Add(empty_forward.transform.eulerAngles);
                    crSpline.cameraViewList.Add(float.Parse(pathTable[i][2].ToString()));
                }
                Object.DestroyImmediate(empty_forward);
            }
            else
            {
                Debug.LogError(path + ", 该文件不存在！");
                is_right = false;
            }
        }

        /// <summary>
        /// The text must be "x,y,z". With fewer than three parts the index throws, and any parts
        /// after the third are ignored.
        /// </summary>
        private Vector3 ConvertToVector3(string vec_string)
        {
            string[] vec_string_list = vec_string.Split(',');
            Vector3 res = Vector3.zero;

            res.x = float.Parse(vec_string_list[0]);
            res.y = float.Parse(vec_string_list[1]);
            res.z = float.Parse(vec_string_list[2]);
            return res;
        }
        
        /// <summary>
        /// Each axis of each rotation is rewritten relative to the already adjusted previous entry,
        /// so neighbours never differ by more than 180 degrees. For example, y values 350 then 10
        /// become 350 then 370. Because the adjustment builds on the previous result, values can
        /// keep growing past 360 along the list.
        /// </summary>
        private void AngleOptimization(List<Vector3> rotation_list)
        {
            for(int i = 1; i < rotation_list.Count;i++)
            {
                Vector3 temp = rotation_list[i];

                temp.x = AngleClerp(rotation_list[i-1].x, rotation_list[i].x, 1);
                temp.y = AngleClerp(rotation_list[i - 1].y, rotation_list[i].y, 1);
                temp.z = AngleClerp(rotation_list[i - 1].z, rotation_list[i].z, 1);
                rotation_list[i] = temp;
            }
        }

        /// <summary>
        /// With value 1, this returns the angle equal to end, modulo 360, that lies nearest start.
        /// For example, start 10 and end 350 differ by 340, which is over 180, so diff is
        /// -((360-350)+10) = -20 and the result is -10.
        /// </summary>
        private float AngleClerp(float start, float end, float value)
        {
            float min = 0.0f;
            float max = 360.0f;
            float half = Mathf.Abs((max - min) / 2.0f);
            float retval = 0.0f;
            float diff = 0.0f;
            if ((end - start) < -half)
            {
                diff = ((max - start) + end) * value;
                retval = start + diff;
            }
            else if ((end - start) > half)
            {
                diff = -((max - end) + start) * value;
                retval = start + diff;
            }
            else retval = start + (end - start) * value;

            return retval;
        }
        #endregion
    }

}
