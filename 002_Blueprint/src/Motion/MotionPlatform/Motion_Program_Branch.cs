/*
 * Reads a branch row into a Motion_Branch: column 3 gives the variable name, 4 the '~'-separated
 * values and 5 the matching branch names. It uses a fixed 0.1 standard time, always appends the
 * motion and returns true.
 */
using UnityEngine;
using System.Collections;
using Blueprint.Data;
using System.Collections.Generic;

namespace Motion.MotionPlatform
{
    public class Motion_Program_Branch : IMotionFunctionInfo
    {
        public Motion_Program_Branch()
        { }

        /// <summary>
        /// 运动逻辑结点类结构的信息赋入
        /// </summary>
        /// <param name="data_row">逻辑结点的数据表行</param>
        /// <param name="row_id">逻辑结点对应的Id串</param>
        /// <param name="group_table">逻辑结点的组Excel表</param>
        /// <param name="motion_list">物体运动队列</param>
        /// <param name="complex_motion_list">复合运动队列</param>
        /// <returns>逻辑结点是否循环执行， True为执行，False为不执行</returns>
        public bool InfoGet(BlueTableRow data_row, string row_id, BlueTable group_table, IList<IMotion> motion_list, IList<IList<IMotion>> complex_motion_list)
        {
            Motion_Branch branchMotion = new Motion_Branch();
            string branchVariable = data_row[3].ToString();
            // An unknown variable is only logged, and the motion is still added, so the lookup
            // happens again when it starts.
            if (!Expression.impl.ExpressionManager.IsCreatedVariable(branchVariable))
            {
                Debug.LogError(branchVariable + "参数在公示表里面不存在");
            }
            branchMotion.branchVariable = branchVariable;
            string branchVariableValues = data_row[4].ToString();
            branchMotion.branchVariableValues = branchVariableValues;
            string branchNames = data_row[5].ToString();
            branchMotion.branchNames = branchNames;
            // The fixed duration does not depend on the row.
            branchMotion.StandardTime = 0.1f;
            motion_list.Add(branchMotion);
            return true;
        }
    }
}
