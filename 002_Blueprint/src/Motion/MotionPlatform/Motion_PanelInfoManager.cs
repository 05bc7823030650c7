/*
 * Routes a panel row to its parser class. The trimmed, upper-cased function name in column 2 is
 * looked up in Motion_Data.MotionFunctionClassDic under motion_symbol. That class is then created
 * by reflection, and its InfoGet result is returned.
 */
using System.Collections.Generic;
using Blueprint.Data;
using UnityEngine;

namespace Motion.MotionPlatform
{
    public class Motion_PanelInfoManager : IMotionInfoManager
    {
        public Motion_PanelInfoManager()
        {
        }

        public bool InfoGet(string motion_symbol, int state, BlueTableRow data_row, string row_id, BlueTable group_table, IList<IMotion> motion_list, IList<IList<IMotion>> complex_motion_list)
        {
            string function = data_row[2].ToString().Trim().ToUpper();
            // A function not allowed for this symbol and state returns true, so the row is skipped
            // without counting as an error.
            if (Motion_Data.MotionFunctionAllow(motion_symbol, function, state))
            {
                if (Motion_Data.MotionFunctionClassDic[motion_symbol].ContainsKey(function))
                {
                    // Type.GetType with a namespace-qualified name searches only the calling
                    // assembly and mscorlib, so the parser class has to live there under
                    // Motion.MotionPlatform.
                    System.Type type = System.Type.GetType("Motion.MotionPlatform." + Motion_Data.MotionFunctionClassDic[motion_symbol][function]);
                    IMotionFunctionInfo info = (IMotionFunctionInfo)System.Activator.CreateInstance(type);
                    return info.InfoGet(data_row, row_id, group_table, motion_list, complex_motion_list);
                }
                else
                {
                    Debug.LogError("Panel运动标志符：" + function + "，不含有该运动标志符对应的解析类，请询问相关程序猿！");
                    return false;
                }
            }
            return true;
        }
    }
}
