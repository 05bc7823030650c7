/*
 * Parses a TIPS row into a TipsMotion, which MotionCoroutine shows in the tips window and voices
 * when its group starts. Column 2 is the tip text, column 3 what is read aloud (or the name of a
 * clip under _Sketch/MP3; empty reads the tip text) and column 4 the reading speed. Column 5 is
 * the window position: "x,y" in screen pixels, or a name such as center (empty is center).
 * Columns 6 to 8 are TRUE/FALSE flags: a title tip (blue window), a movable window, and a window
 * that stays after its group. Columns 9 to 11 give the font size, colour (r,g,b from 0 to 255)
 * and name, and columns 12 and 13 the English text shown and read on an English platform. Empty
 * cells keep the defaults; a bad cell ends the parse with false and is logged in the editor.
 * The step itself takes no time.
 */
using System.Collections.Generic;
using Blueprint.Data;
using UnityEngine;

namespace Motion.MotionPlatform
{
    // 运动解析类, 提示运动
    public class Motion_Tips_Only : IMotionFunctionInfo
    {
        public bool InfoGet(BlueTableRow data_row, string row_id, BlueTable group_table, IList<IMotion> motion_list, IList<IList<IMotion>> complex_motion_list)
        {
            TipsMotion tips_motion = new TipsMotion();
            bool is_right = true;

            tips_motion.TipsString = data_row[2].ToString();
            if (tips_motion.TipsString == "")
                return Bad(data_row, 2, "提示内容不能为空！");
            tips_motion.TipsReadString = data_row[3].ToString();
            if (tips_motion.TipsReadString == "")
                tips_motion.TipsReadString = tips_motion.TipsString;
            if (data_row[4].ToString() != "")
            {
                tips_motion.TipsSpeed = Motion_Compute.IntConversion(data_row[4].ToString(), ref is_right);
                if (!is_right)
                    return Bad(data_row, 4, "提示朗读速度格式填写错误！");
            }

            // "x,y" is a screen point; any other text goes to the tips window as a position name.
            string pos = data_row[5].ToString();
            if (pos.Contains(",") || pos.Contains("，"))
            {
                tips_motion.IsString = false;
                tips_motion.PosVec2 = Motion_Compute.Vector2Conversion(pos, ref is_right);
                if (!is_right)
                    return Bad(data_row, 5, "提示窗口位置格式填写错误！");
            }
            else if (pos != "")
                tips_motion.PosString = pos;

            for (int i = 6; i <= 8; i++)
            {
                if (data_row[i].ToString() == "")
                    continue;
                bool value = Motion_Compute.BoolConversion(data_row[i].ToString(), ref is_right);
                if (!is_right)
                    return Bad(data_row, i, "该项只能填写TRUE或FALSE！");
                if (i == 6)
                    tips_motion.IsTitle = value;
                else if (i == 7)
                    tips_motion.IsMoveable = value;
                else
                    tips_motion.show = value;
            }

            if (data_row[9].ToString() != "")
            {
                tips_motion.fontSize = Motion_Compute.IntConversion(data_row[9].ToString(), ref is_right);
                if (!is_right)
                    return Bad(data_row, 9, "提示字体大小格式填写错误！");
            }
            if (data_row[10].ToString() != "")
            {
                tips_motion.fontColor = Motion_Compute.ColorConversion(data_row[10].ToString(), ref is_right);
                if (!is_right)
                    return Bad(data_row, 10, "提示字体颜色格式填写错误！");
            }
            tips_motion.fontName = data_row[11].ToString();
            tips_motion.EnglishContent1 = data_row[12].ToString();
            tips_motion.EnglishContent2 = data_row[13].ToString();

            motion_list.Add(tips_motion);
            return true;
        }

        /// <summary>
        /// 报告填写错误的单元格（编辑模式下），返回false；引出线解析类同用
        /// </summary>
        internal static bool Bad(BlueTableRow data_row, int column, string error)
        {
            if (Motion_Data.isEditor)
                Debug.LogError(data_row.Pos(column) + "，" + error);
            return false;
        }
    }
}
