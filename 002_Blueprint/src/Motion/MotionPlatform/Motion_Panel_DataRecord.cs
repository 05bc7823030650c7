/*
 * Turns a data-record row into a Motion_DataRecord step. Column 3 is the instruction,
 * name~variable~row~column, and column 4 is the value to record. Problems are only logged: the
 * step is always queued and the load returns true.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Blueprint.Data;
using Blueprint.framework.impl;
using System.IO;

//－－－－实验过程数据记录
namespace Motion.MotionPlatform
{
	/// <summary>
	/// 实验过程数据记录
	/// </summary>
	public class Motion_Panel_DataRecord : IMotionFunctionInfo
	{

		public Motion_Panel_DataRecord()
		{
		
		}
		
		/// <summary>
		/// 载入行为描述数据
		/// </summary>
        public bool InfoGet(BlueTableRow data_row, string row_id, BlueTable group_table, 
            IList<IMotion> motion_list, IList<IList<IMotion>> complex_motion_list)
		{		
			Motion_DataRecord motion_PC_record = new Motion_DataRecord();
            motion_PC_record.dataSheetName = data_row[3].ToString();
			string chuliValue=data_row[4].ToString();
			motion_PC_record.dataValue =chuliValue;
			// A value starting with $ is treated as an expression variable name if
			// ExpressionManager has created it. Otherwise an error is logged and the text stays as
			// the value.
			if(chuliValue.Length > 0 && chuliValue[0]=='$')
			{

				if(Expression.impl.ExpressionManager.IsCreated (chuliValue.Substring (1)))
				{
					motion_PC_record.dataVariable =chuliValue.Substring(1);
					// The variable is read now, so the step records its value at load time, not
					// when the step runs.
					motion_PC_record.dataValue =VariableManager.GetValue(chuliValue.Substring (1)).ToString();
				}
				else if (Motion_Data.isEditor)
					Debug.LogError(data_row.Pos(4) + "，变量名填写错误！");
			}
			// Without a resolved variable, the value must be a scroll window reference of the form
			// name_id.
			if(motion_PC_record.dataVariable==string.Empty)
			{
				string[] dataValueTemp=motion_PC_record.dataValue.Split('_');
				if (dataValueTemp.Length != 2)
				{
					if (Motion_Data.isEditor)
						Debug.LogError(data_row.Pos(4) + "，滚动区域指定窗口参数格式填写错误！");
				}
			}
			string instructionName=data_row[3].ToString();
			if(instructionName!=string.Empty)
			{
				string[] resultTemp=instructionName.Split('~');
				// Only the first ~ part is checked, as a report template named with .xls under
				// MotionPlatformData.taskRootPath.
				if(!File.Exists(MotionPlatformData.taskRootPath + resultTemp[0] + ".xls"))
				{
					Debug.LogError(MotionPlatformData.taskRootPath + "目录下不存在名字为"+resultTemp[0]+"的实验报告模板。");
				}
			}
			//将指令信息赋值给类的变量中
			motion_PC_record.dataInstruction=instructionName;
			//添加到运动链表中；
			motion_list.Add(motion_PC_record);

			return true;
		}
		
	}
}
