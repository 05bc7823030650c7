/*
 * Routes a picture row to the parser class that Motion_Data lists for this motion symbol under the
 * "ONLY" tag. A fresh instance is created by reflection for each row, and its InfoGet result is
 * returned. When the symbol is not allowed in the current state, the row is accepted without
 * adding any motion.
 */
using System;
using System.Collections.Generic;
using Blueprint.Data;
using Motion.MotionPlatform.Tools;
using UnityEngine;

namespace  Motion.MotionPlatform
{
    // 264版本后运动解析分类管理器, 图片运动
    public class Motion_PictureInfoManager : IMotionInfoManager
    {
        /// <summary>
        /// 运动解析虚基类的方法
        /// </summary>
        /// <param name="motion_symbol"></param>
        /// <param name="state"></param>
        /// <param name="data_row"></param>
        /// <param name="row_id"></param>
        /// <param name="group_table"></param>
        /// <param name="motion_list"></param>
        /// <param name="complex_motion_list"></param>
        /// <returns></returns>
        public bool InfoGet(string motion_symbol, int state, BlueTableRow data_row, string row_id, BlueTable group_table, IList<IMotion> motion_list, IList<IList<IMotion>> complex_motion_list)
        {
            string tag = "ONLY";
            // Returning true when the motion is not allowed lets the row pass silently instead of
            // failing the table.
            if (Motion_Data.MotionFunctionAllow(motion_symbol, tag, state)) 
            {
                if (Motion_Data.MotionFunctionClassDic[motion_symbol].ContainsKey(tag))
                {
                    // The class name from the dictionary is prefixed with the
                    // Motion.MotionPlatform namespace, so it must name a type in that namespace
                    // that implements IMotionFunctionInfo.
                    return ((IMotionFunctionInfo)Activator.CreateInstance(Motion_TypeGet.MotionTypeGet("Motion.MotionPlatform." + Motion_Data.MotionFunctionClassDic[motion_symbol][tag])))
                        .InfoGet(data_row, row_id, group_table, motion_list,complex_motion_list);
                }
                else
                {
                    Debug.LogError("Picture运动标志符：" + tag + "，不含有该运动标志符对应的解析类，请询问相关程序猿！");
                    return false;
                }
            }
            else
                return true;
        }
    }
}
