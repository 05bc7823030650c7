/*
 * Routes a picture-in-picture row to the parser class that Motion_Data lists for this motion
 * symbol under the "ONLY" tag. That class is created fresh by reflection from the
 * Motion.MotionPlatform namespace. When the symbol is not allowed in the current state, the row
 * passes with true and adds nothing.
 */
using System;
using System.Collections.Generic;
using Blueprint.Data;
using UnityEngine;

namespace  Motion.MotionPlatform
{
    // 264版本后运动解析分类管理器, 画中画运动
    public class Motion_PIPInfoManager : IMotionInfoManager
    {
        public bool InfoGet(string motion_symbol, int state, BlueTableRow data_row, string row_id, BlueTable group_table, IList<IMotion> motion_list, IList<IList<IMotion>> complex_motion_list)
        {

            string tag = "ONLY";
            if (Motion_Data.MotionFunctionAllow(motion_symbol, tag, state))
            {
                // A symbol that is allowed but has no "ONLY" entry fails the row instead of being
                // skipped.
                if (Motion_Data.MotionFunctionClassDic[motion_symbol].ContainsKey(tag))
                {
                    return ((IMotionFunctionInfo)Activator.CreateInstance(Motion_TypeGet.MotionTypeGet("Motion.MotionPlatform." + Motion_Data.MotionFunctionClassDic[motion_symbol][tag])))
                        .InfoGet(data_row, row_id, group_table, motion_list, complex_motion_list);
                }
                else
                {
                    Debug.LogError("PIP运动标志符：" + tag + "，不含有该运动标志符对应的解析类，请询问相关程序猿！");
                    return false;
                }
            }
            else
                return true;
        }
    }
}
