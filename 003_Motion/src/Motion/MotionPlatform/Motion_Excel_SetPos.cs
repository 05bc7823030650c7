/*
 * Turns one spreadsheet row into an instant placement of a group at a given position and Euler
 * angles, and adds it to the motion list. The target is read as world values, or as local values
 * under a named reference object, in which case it is converted to world through a temporary
 * child. The motion gets a fixed short duration. When auto-assembly is on, the row is rewritten so
 * that the group's current pose becomes the target, in the same frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Blueprint.Data;
using System;

namespace Motion.MotionPlatform
{
	/// <summary>
	/// 直接位置设置类
	/// </summary>
	public class Motion_Excel_SetPos:IMotionFunctionInfo
	{
		public bool InfoGet(BlueTableRow data_row,string row_id,BlueTable group_table,IList<IMotion> motion_list,IList<IList<IMotion>> complex_motion_list)
		{

			BasicMotion my_motion = new BasicMotion();

			bool my_result = true;

			my_motion.CurrentMotion=MotionType.SetPos;
			int my_group_id = Motion_Compute.IntConversion(data_row[2].ToString(),ref my_result)+1;
			if(my_result==false)
			{
				if(Motion_Data.isEditor){
					Debug.LogError(data_row.Pos(2)+"，运动Group填写错误！");}
				return false;
			}
			if(my_group_id>=group_table.ColumnCount||my_group_id<=0)
			{
				if(Motion_Data.isEditor){
					Debug.LogError(data_row.Pos(2)+"，运动Group组号超出范围");}
				return false;
			}

			string my_object_name = "";
			my_object_name = group_table[0][my_group_id].ToString();
			try{
				my_motion.ParentTrans = GameObject.Find(my_object_name).transform;
			}catch{
				if(Motion_Data.isEditor){
					Debug.LogError(data_row.Pos(2)+"，瞬移Group第一个物体填写错误，"+my_object_name+"该物体在场景中不存在！");}
				return false;
			}

			for (int i = 1; i < group_table.RowCount; i++) {
				my_object_name = group_table[i][my_group_id].ToString();
				if(my_object_name=="")break;
				Transform my_child_trans = null;
				try{
					my_child_trans = GameObject.Find(my_object_name).transform;
				}catch{
					my_result = false;
					Debug.LogError(my_object_name+"，该物体在场景中不存在！");
					continue;
				}
				my_motion.ChildList.Add(my_child_trans);
				my_motion.ParentList.Add(my_child_trans.parent);
			}

			if(my_result == false){
				if(Motion_Data.isEditor){
					Debug.LogError(data_row.Pos(2)+"，Group号对应的Group表填写有错误！");}
				return false;
			}

			my_motion.StartPos = my_motion.ParentTrans.position;
			my_motion.StartEurler = my_motion.ParentTrans.eulerAngles;

			// Column 12 holds the position and column 13 the Euler angles.
			my_motion.EndPos = Motion_Compute.Vector3Conversion(data_row[12].ToString(),ref my_result);
			if(my_result == false){
				if(Motion_Data.isEditor){
					Debug.LogError(data_row.Pos(12)+"，参考位置填写错误！");}
				return false;
			}
			my_motion.EndEurler = Motion_Compute.Vector3Conversion(data_row[13].ToString(),ref my_result);
			if(my_result == false){
				if(Motion_Data.isEditor){
					Debug.LogError(data_row.Pos(13)+"，参考角度填写错误！");}
				return false;
			}

			// The name is upper-cased only for the "WORLD" test. The lookup uses the cell as
			// written. LocalEndPos and LocalEndEurler are only filled when a reference object is
			// named.
			string my_center_str = data_row[11].ToString().ToUpper();
			Transform my_center_trans = null;
			if(my_center_str!=""&&my_center_str!="WORLD")
			{
				GameObject my_empty_object = new GameObject();
				my_empty_object.name = "random_move_empty-"+row_id;
				try{
					my_center_trans = GameObject.Find(data_row[11].ToString()).transform;
				}catch{
					if(Motion_Data.isEditor){
						Debug.LogError(data_row.Pos(11)+"，参考物体填写错误！");}
					GameObject.DestroyImmediate(my_empty_object);
					return false;
				}
				// Once parented, the local values are interpreted in the reference's frame, and
				// reading position and eulerAngles gives the world target.
				my_empty_object.transform.parent = my_center_trans;
				my_empty_object.transform.localPosition = my_motion.EndPos;
				my_empty_object.transform.localEulerAngles = my_motion.EndEurler;

				my_motion.EndPos = my_empty_object.transform.position;
				my_motion.EndEurler = my_empty_object.transform.eulerAngles;
				my_motion.LocalEndPos = my_empty_object.transform.localPosition;
				my_motion.LocalEndEurler = my_empty_object.transform.localEulerAngles;

				GameObject.DestroyImmediate(my_empty_object);
			}

			// The fixed 0.05 s duration also serves as EndTime, so SpeedRate has no effect on
			// placements.
			my_motion.StandardTime = 0.05f;
			my_motion.EndTime = 0.05f;

			motion_list.Add(my_motion);

			if(Motion_Data.IsAutoAssemble)
			{
				string[] str_temp = new string[data_row.Table.ColumnCount];
				for (int i = 0; i < data_row.Table.ColumnCount; i++) {
					str_temp[i] = data_row[i].ToString();
				}
				//参考坐标系检测
				if (data_row[11].ToString().ToUpper() != "" && data_row[11].ToString().ToUpper() != "WORLD")
				{
					GameObject my_empty_objectNo2 = new GameObject("set_pos_empty-" + row_id);
					// The last entry in the list is the motion just added, so this copies the
					// group's starting world pose.
					my_empty_objectNo2.transform.position = ((BasicMotion)motion_list[motion_list.Count - 1]).ParentTrans.position;
					my_empty_objectNo2.transform.eulerAngles = ((BasicMotion)motion_list[motion_list.Count - 1]).ParentTrans.eulerAngles;

					// Setting the parent keeps the world pose, so the local values read next are
					// the start pose in the reference's frame.
					my_empty_objectNo2.transform.parent = my_center_trans;
					str_temp[12] = my_empty_objectNo2.transform.localPosition.x + "," + my_empty_objectNo2.transform.localPosition.y + ","
						+ my_empty_objectNo2.transform.localPosition.z;
					str_temp[13] = my_empty_objectNo2.transform.localEulerAngles.x + ","
						+ my_empty_objectNo2.transform.localEulerAngles.y + ","
						+ my_empty_objectNo2.transform.localEulerAngles.z;
					my_empty_objectNo2.transform.parent = null;
					GameObject.Destroy(my_empty_objectNo2);
				}
				else
				{
					// With no reference object, the world start pose is written directly as the
					// reverse target.
					str_temp[12] = my_motion.StartPos.x + "," + my_motion.StartPos.y + "," + my_motion.StartPos.z;
					str_temp[13] = my_motion.StartEurler.x + "," + my_motion.StartEurler.y + "," + my_motion.StartEurler.z;
				}
				Motion_AutoAssemblyAndTime.AutoUpdate(str_temp,"EXCEL",1);
			}
			return true;
		}
	}
}
