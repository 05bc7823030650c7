/*
 * Routes a Tips row to its handler. If the symbol is allowed in this state under the ONLY
 * constraint, the handler class name is taken from MotionFunctionClassDic, and a fresh instance of
 * that type in Motion.MotionPlatform parses the row. A symbol not allowed in this state is skipped
 * by returning true.
 */
using Blueprint.Data;
using System.Collections.Generic;
using System;
using UnityEngine;
namespace Motion.MotionPlatform
{
    public class Motion_TipsInfoManager : IMotionInfoManager
    {
        public bool InfoGet(string motion_symbol, int state, BlueTableRow data_row, string row_id, BlueTable group_table, IList<IMotion> motion_list, IList<IList<IMotion>> complex_motion_list)
        {
            string constraint = "ONLY";
            if (Motion_Data.MotionFunctionAllow(motion_symbol, constraint, state))
            {
                if (Motion_Data.MotionFunctionClassDic[motion_symbol].ContainsKey(constraint))
                {
                    Type t = Type.GetType("Motion.MotionPlatform." + Motion_Data.MotionFunctionClassDic[motion_symbol][constraint]);
                    // A new handler is created for every row, so no handler state carries between
                    // rows.
                    return ((IMotionFunctionInfo)Activator.CreateInstance(t)).InfoGet(data_row, row_id, group_table, motion_list, complex_motion_list);
                }
                else
                {
                    // Reaching this branch means the symbol is allowed but has no ONLY handler, so
                    // the row is rejected.
                    Debug.LogError("Tips运动标志符：" + constraint + "，不含有该运动标志符对应的解析类，请询问相关程序猿！");
                    return false;
                }
            }
            return true;
        }
    }
}
