/*
 * Declares builders that turn one spreadsheet row, with its id and group table, into motions
 * placed in a motion list and a list of motion lists. Each returns a success flag.
 */
using System.Collections.Generic;
using Blueprint.Data;

/// <summary>
/// 运动类型接口
/// </summary>
namespace Motion.MotionPlatform
{
    public interface IMotionFunctionInfo
    {
        bool InfoGet(BlueTableRow data_row, string row_id, BlueTable group_table, IList<IMotion> motion_list,
                     IList<IList<IMotion>> complex_motion_list);
    }

    /// <summary>
    /// Takes the same inputs, plus a motion symbol and an int state.
    /// </summary>
    public interface IMotionInfoManager
    {
        bool InfoGet(string motion_symbol, int state, BlueTableRow data_row, string row_id, BlueTable group_table, IList<IMotion> motion_list,
                     IList<IList<IMotion>> complex_motion_list);
    }
}
