/*
 * Parses a XIAN row into one extension-line label of a DoLabelMotion. Column 2 names the scene
 * object the line starts from, column 3 is the label's text (voiced when the label is shown),
 * column 4 the label's point (x,y,z) and column 5 its layer (an integer, empty is 0). The labels
 * of a group gather in DoLabelMotion's second lists, which MotionCoroutine.ShowExtensionLines
 * moves one by one into the shown lists; the first XIAN row of a group clears both, so each group
 * shows its own labels. A bad cell ends the parse with false and is logged in the editor. The
 * step itself takes no time.
 */
using System.Collections.Generic;
using Blueprint.Data;
using UnityEngine;

namespace Motion.MotionPlatform
{
    // 运动解析类, 引出线运动
    public class Motion_XIAN_Only : IMotionFunctionInfo
    {
        public bool InfoGet(BlueTableRow data_row, string row_id, BlueTable group_table, IList<IMotion> motion_list, IList<IList<IMotion>> complex_motion_list)
        {
            bool is_right = true;

            GameObject label_obj = GameObject.Find(data_row[2].ToString());
            if (label_obj == null)
                return Motion_Tips_Only.Bad(data_row, 2, "引出线物体名填写错误，场景中不存在该物体！");
            string label_name = data_row[3].ToString();
            if (label_name == "")
                return Motion_Tips_Only.Bad(data_row, 3, "引出线标签内容不能为空！");
            Vector3 label_pos = Motion_Compute.Vector3Conversion(data_row[4].ToString(), ref is_right);
            if (!is_right)
                return Motion_Tips_Only.Bad(data_row, 4, "引出线标签位置格式填写错误！");
            int label_layer = 0;
            if (data_row[5].ToString() != "")
            {
                label_layer = Motion_Compute.IntConversion(data_row[5].ToString(), ref is_right);
                if (!is_right)
                    return Motion_Tips_Only.Bad(data_row, 5, "引出线层级格式填写错误！");
            }

            bool first_in_group = true;
            foreach (IMotion motion in motion_list)
            {
                if (motion is DoLabelMotion)
                    first_in_group = false;
            }
            if (first_in_group)
            {
                DoLabelMotion.Label_layer.Clear();
                DoLabelMotion.Label_obj.Clear();
                DoLabelMotion.Label_name.Clear();
                DoLabelMotion.Label_pos.Clear();
                DoLabelMotion.Label_layer2.Clear();
                DoLabelMotion.Label_obj2.Clear();
                DoLabelMotion.Label_name2.Clear();
                DoLabelMotion.Label_pos2.Clear();
            }
            DoLabelMotion.Label_layer2.Add(label_layer);
            DoLabelMotion.Label_obj2.Add(label_obj);
            DoLabelMotion.Label_name2.Add(label_name);
            DoLabelMotion.Label_pos2.Add(label_pos);

            motion_list.Add(new DoLabelMotion());
            return true;
        }
    }
}
