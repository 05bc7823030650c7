/*
 * Routes a XIAN row the same way as a Tips row: an allowed symbol under ONLY maps through
 * MotionFunctionClassDic to a handler class, which is created fresh and given the row. A symbol
 * not allowed in this state is skipped by returning true.
 */
using Blueprint.Data;
using System.Collections.Generic;
using System;
using UnityEngine;
namespace Motion.MotionPlatform
{
    public class Motion_XIANInfoManager : IMotionInfoManager
    {
        public bool InfoGet(string motion_symbol, int state, BlueTableRow data_row, string row_id, BlueTable group_table, IList<IMotion> motion_list, IList<IList<IMotion>> complex_motion_list)
        {
            string constraint = "ONLY";
            if (Motion_Data.MotionFunctionAllow(motion_symbol, constraint, state))
            {
                if (Motion_Data.MotionFunctionClassDic[motion_symbol].ContainsKey(constraint))
                {
					// Unlike the Tips route, the class is resolved through
					// Motion_TypeGet.MotionTypeGet instead of Type.GetType.
					Type xin=Motion_TypeGet.MotionTypeGet("Motion.MotionPlatform." + Motion_Data.MotionFunctionClassDic[motion_symbol][constraint]);
					return ((IMotionFunctionInfo)Activator.CreateInstance(xin)).InfoGet(data_row, row_id, group_table, motion_list, complex_motion_list);
                }
                else
                {
                    // The symbol is allowed here but has no ONLY handler, so the row is rejected.
                    Debug.LogError("XIAN运动标志符：" + constraint + "，不含有该运动标志符对应的解析类，请询问相关程序猿！");
                    return false;
                }
            }
            return true;
        }
    }
}
