/*
 * Routes a CursorMove row to its parser class. It always uses the key "ONLY" and asks Motion_Data
 * whether the symbol, key and state combination is allowed. If so, it builds the parser class name
 * from MotionFunctionClassDic, resolves the type in Motion.MotionPlatform, creates an instance and
 * returns that instance's InfoGet result. A combination that is not allowed returns true without
 * adding any motion.
 */
using UnityEngine;
using System.Collections;
using Blueprint.Data;
using System.Collections.Generic;

namespace Motion.MotionPlatform
{
    /// <summary>
    /// CursorMove型运动标志符下的解析类外包类
    /// </summary>
    public class Motion_CursorMoveInfoManager : IMotionInfoManager
    {
        public Motion_CursorMoveInfoManager()
        { }

        /// <summary>
        /// 运动逻辑结点类结构的信息赋入
        /// </summary>
        /// <param name="motion_symbol">pointer_body类型的运动，分为pointer和body类型，任意其一</param>
        /// <param name="state">运动标志符的继续动态，只有End与非End之分</param>
        /// <param name="data_row">逻辑结点的数据表行</param>
        /// <param name="row_id">逻辑结点对应的Id串</param>
        /// <param name="group_table">逻辑结点的组Excel表</param>
        /// <param name="motion_list">物体运动队列</param>
        /// <param name="complex_motion_list">复合运动队列</param>
        /// <returns>逻辑结点是否循环执行， True为执行，False为不执行</returns>
        public bool InfoGet(string motion_symbol, int state, BlueTableRow data_row, string row_id, BlueTable group_table, IList<IMotion> motion_list, IList<IList<IMotion>> complex_motion_list)
        {
            ///默认为ONLY类运动
            string key = "ONLY";

            // A combination that is not allowed skips parsing entirely and falls through to return
            // true.
            if (Motion_Data.MotionFunctionAllow(motion_symbol, key, state))
            {
                if (Motion_Data.MotionFunctionClassDic[motion_symbol].ContainsKey(key))
                {
                    // For example, the stored name "Motion_Program_Arrow" resolves to
                    // "Motion.MotionPlatform.Motion_Program_Arrow". Activator.CreateInstance needs
                    // a public parameterless constructor, which the parser classes provide.
                    System.Type functionType = Motion_TypeGet.MotionTypeGet("Motion.MotionPlatform." + Motion_Data.MotionFunctionClassDic[motion_symbol][key]);
                    IMotionFunctionInfo functionType_example = (IMotionFunctionInfo)System.Activator.CreateInstance(functionType);

                    // A new parser is created on every call, and the result from its InfoGet is
                    // passed back unchanged.
                    return functionType_example.InfoGet(data_row, row_id, group_table, motion_list, complex_motion_list); 
                }
                else
                {
                    // A symbol with no "ONLY" entry is logged and returns false, so the row adds
                    // no motion.
                    Debug.LogError("CursorMove运动标志符：" + key + "，不含有该运动标志符对应的解析类，请询问相关程序猿！");
                    return false;
                }
            }
            return true;
        }
    }
}
