/*
 * Sends a spreadsheet row to the parser class registered for its motion name, or skips the row
 * when that motion is not allowed for the given symbol and state.
 */
namespace Motion.MotionPlatform
{
	using System.Collections;
	using System.Collections.Generic;
	using Blueprint.Data;

	// 单个excel的数据解析功能都在这里，最后将解析后各种motions 返回给Motion_Data
	public class Motion_ProgramInfoManager : IMotionInfoManager
	{
		/// <summary>
		/// motion of Mode_InfoManager.
		/// </summary>
		/// <param name="state">State.</param>
		/// <param name="data_row">Row data.</param>
		/// <param name="row_id">first--1; otherwise--2.</param>
		/// <param name="motion_list">Motion list.</param>
		/// <param name="complex_motion_list">Complex motion list.</param>
		public bool InfoGet(string motion_symbol, int state, BlueTableRow data_row, string row_id, BlueTable group_table, IList<IMotion> motion_list, IList<IList<IMotion>> complex_motion_list)
		{
			// The name is upper-cased, so the sheet can use any letter case.
			string motion_name = data_row[2].ToString().ToUpper();
			
			// Rows that are not allowed return true, so they are skipped without failing the
			// sheet.
			if (Motion_Data.MotionFunctionAllow(motion_symbol,motion_name, state))
			{
				if(Motion_Data.MotionFunctionClassDic[motion_symbol].ContainsKey(motion_name))
				{
					// The registered class name gets the namespace prefix, is created by
					// reflection and must implement IMotionFunctionInfo; its result becomes this
					// method's result.
					return ((IMotionFunctionInfo)System.Activator.CreateInstance(Motion_TypeGet.MotionTypeGet("Motion.MotionPlatform." + Motion_Data.MotionFunctionClassDic[motion_symbol][motion_name]))).InfoGet(data_row, row_id, group_table, motion_list, complex_motion_list);
				}
				else
				{
					UnityEngine.Debug.LogError("Program运动标志符："+motion_name+"，不含有该运动标志符对应的解析类，请询问相关程序猿！");
					return false;
				}
			}
			else
			{
				return true;
			}
		}
	}
}
