/*
 * Turns a data-export row into a Motion_DataExport step: column 3 becomes the file name and column
 * 4 the sheet names. Both are logged, and the step is queued without any checks, so the load
 * always returns true.
 */
using System.Collections.Generic;
using UnityEngine;
using Blueprint.Data;
using Blueprint.framework.impl;

namespace Motion.MotionPlatform
{
	/// <summary>
	/// 信息载入
	/// </summary>
	public class Motion_Panel_DataExport : IMotionFunctionInfo
	{

		public Motion_Panel_DataExport()
		{
		
		}

		/// <summary>
		/// 载入行为描述数据
		/// </summary>
        public bool InfoGet(BlueTableRow data_row, string row_id, BlueTable group_table, 
            IList<IMotion> motion_list, IList<IList<IMotion>> complex_motion_list)
		{	
			Motion_DataExport motion_PC_export = new Motion_DataExport();

            motion_PC_export.fileName = data_row[3].ToString();
            motion_PC_export.sheetsNames = data_row[4].ToString();
            Debug.Log ("DataExport 1:" + motion_PC_export.fileName + "," + motion_PC_export.sheetsNames);
            
			motion_list.Add(motion_PC_export);

			return true;
		}

	}
}
