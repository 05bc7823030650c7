/*
 * Turns one spreadsheet row into a combined translation and rotation of a group and adds it to the
 * motion list. The group's top object moves and is also listed among the children with the objects
 * below it. Move and rotation times are matched so both finish together, and a helper object
 * stored on the motion is used to work out the end pose. When auto-assembly is on, a row with the
 * move vector and axis negated is produced.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Blueprint.Data;

namespace Motion.MotionPlatform
{
	/// <summary>
	/// 平移加旋转运动
	/// </summary>
	public class Motion_Excel_MoveAndRotate:IMotionFunctionInfo
	{
		public bool InfoGet(BlueTableRow data_row,string row_id,BlueTable group_table,IList<IMotion> motion_list,IList<IList<IMotion>> complex_motion_list)
		{
			BasicMotion my_motion = new BasicMotion();

			bool my_result = true;

			// Column 11 only selects the motion kind here and is not read anywhere else in this
			// method.
			if(data_row[11].ToString()=="")my_motion.CurrentMotion = MotionType.MoveRotateSingle;
			else my_motion.CurrentMotion = MotionType.MoveRotateEvery;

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

			// The helper object is not destroyed: it is kept as EmptyObj and reset to the start
			// pose at the end.
			GameObject my_empty_object = null;

			my_object_name = group_table[0][my_group_id].ToString();
			try{
				my_motion.ParentTrans = GameObject.Find(my_object_name).transform;
			}catch{
				if(Motion_Data.isEditor){
					Debug.LogError(data_row.Pos(2)+"，平移加旋转运动Group第一个物体填写错误，"+my_object_name+"该物体在场景中不存在！");}
				return false;
			}
			// Unlike the other row types, the moving object is itself the first child.
			my_motion.ChildList.Add(my_motion.ParentTrans);
			my_motion.ParentList.Add(my_motion.ParentTrans.parent);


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

			bool my_move_exist=true;
			//移动速度
			float my_move_speed = 0;
			//移动时间
			float my_move_time = 0;
			//旋转时间
			float my_rotate_time = 0;

			string my_temp_str = data_row[6].ToString ();
			Vector3 my_move_vector =new Vector3(0,0,0) ;
			// The move is optional. When present, it must be non-zero and needs a speed in column
			// 5. For example, (3,4,0) at speed 2 gives a move time of 2.5 seconds.
			if (my_temp_str=="") {
				my_move_exist = false;
			} else {
				my_move_exist = true;
				my_move_vector = Motion_Compute.Vector3Conversion(data_row[6].ToString(),ref my_result);
				if(my_result==false ||my_move_vector.magnitude==0)
				{
					if(Motion_Data.isEditor){
						Debug.LogError(data_row.Pos(6)+"，移动向量格式填写错误！");}
					return false;
				}
				my_motion.MoveSpeed = Motion_Compute.FloatConversion(data_row[5].ToString(),ref my_result);
				if(my_result==false)
				{
					if(Motion_Data.isEditor){
						Debug.LogError(data_row.Pos(5)+"，移动速度格式填写错误！");}
					return false;
				}
				my_move_time = my_move_vector.magnitude/my_motion.MoveSpeed;
			}
			

			my_motion.RotateAxis = Motion_Compute.Vector3Conversion(data_row[7].ToString(),ref my_result);
			if(my_result==false)
			{
				if(Motion_Data.isEditor){
					Debug.LogError(data_row.Pos(7)+"，旋转轴格式填写错误！");}
				return false;
			}

			my_motion.RotateSpeed = Motion_Compute.FloatConversion(data_row[9].ToString(),ref my_result);
			if(my_result==false)
			{
				if(Motion_Data.isEditor){
					Debug.LogError(data_row.Pos(9)+"，旋转速度格式填写错误！");}
				return false;
			}

			// With no angle, there must be a move, and the move sets the duration.
			if(data_row[10].ToString()=="")
			{
				if(!my_move_exist){
					if(Motion_Data.isEditor){
						Debug.LogError(data_row.Pos(10)+"，移动数据填写不全或者应增加旋转角度！");}
					return false;
				}
				my_motion.StandardTime = my_move_time;
				my_motion.SpeedVector = my_move_vector/my_move_time;
			}
			else
			{
				float my_rotate_angle = Motion_Compute.FloatConversion(data_row[10].ToString(),ref my_result);
				if(my_result==false||my_motion.RotateSpeed==0)
				{
					if(Motion_Data.isEditor){
						Debug.LogError(data_row.Pos(10)+"，旋转速度格式填写错误！");}
					return false;
				}
				my_rotate_time = my_rotate_angle/my_motion.RotateSpeed;
				// The longer part sets the duration and the other part is slowed down to match.
				// For example, a 2.5 s move with 90 degrees at 45 per second (2 s) keeps 2.5 s and
				// lowers RotateSpeed to 36.
				if(my_move_exist)
				{	
					if(my_move_time>my_rotate_time)
					{
						my_motion.StandardTime= my_move_time;
						my_motion.SpeedVector = my_move_vector/my_move_time;
						my_motion.RotateSpeed = my_rotate_angle/my_move_time;
					}
					else
					{
						my_motion.StandardTime= my_rotate_time;
						my_motion.MoveSpeed = my_move_vector.magnitude/my_rotate_time;
						my_motion.SpeedVector = my_move_vector/my_rotate_time;
					}
				}
				else
				{
					my_motion.StandardTime = my_rotate_time;
				}
			}


			my_empty_object = new GameObject();
			my_empty_object.name = "move-rotate_empty-"+row_id;
			my_empty_object.transform.parent = my_motion.ParentTrans.parent;
			my_empty_object.transform.position = my_motion.ParentTrans.position;
			my_empty_object.transform.eulerAngles = my_motion.ParentTrans.eulerAngles;
			my_motion.EmptyObj = my_empty_object;

			if(my_move_exist)
			{
				// Translating in self space reads the vector in the parent's own axes, because the
				// helper copies the parent's pose.
				my_empty_object.transform.Translate(my_move_vector,Space.Self);

				my_motion.EndPos = my_empty_object.transform.position;
				my_motion.LocalEndPos = my_empty_object.transform.localPosition;

				// This replaces the earlier SpeedVector with a world-space velocity along the move
				// at MoveSpeed.
				my_motion.SpeedVector = my_motion.ParentTrans.TransformDirection(my_move_vector).normalized*my_motion.MoveSpeed;

			}

			// Speed times duration times axis is applied as Euler angles. Axis (0,1,0) at 36 per
			// second for 2.5 s turns 90 degrees about local Y. With an empty angle cell, the
			// column-9 speed times the move time still turns the object.
			my_empty_object.transform.Rotate(my_motion.RotateSpeed*my_motion.StandardTime*my_motion.RotateAxis,Space.Self);
			my_motion.EndEurler = my_empty_object.transform.eulerAngles;
			my_motion.LocalEndEurler = my_empty_object.transform.localEulerAngles;

			// The helper goes back to the start pose once the end values have been read.
			my_empty_object.transform.position = my_motion.StartPos;
			my_empty_object.transform.eulerAngles = my_motion.StartEurler;

			my_motion.EndTime = my_motion.StandardTime/my_motion.SpeedRate;

			motion_list.Add(my_motion);

			// Speeds, angle and timing cells are copied unchanged; only the non-empty move vector
			// and axis are negated.
			if(Motion_Data.IsAutoAssemble)
			{
				string[] str_temp = new string[data_row.Table.ColumnCount];
				for (int i = 0; i < data_row.Table.ColumnCount; i++) {
					str_temp[i] = data_row[i].ToString();
				}
				
				//向量计算
				if(data_row[6].ToString()!=""){
					Vector3 v3_temp = -Motion_Compute.Vector3Conversion(data_row[6].ToString(),ref my_result);
					str_temp[6] = v3_temp.x+","+v3_temp.y+","+v3_temp.z;
				}

				//旋转角度
				if(data_row[7].ToString()!=""){
					Vector3 v3_temp = -Motion_Compute.Vector3Conversion(data_row[7].ToString(),ref my_result);
					str_temp[7] = v3_temp.x+","+v3_temp.y+","+v3_temp.z;
				}

				Motion_AutoAssemblyAndTime.AutoUpdate(str_temp,"EXCEL",1);
			}

			return true;
		}
	}
}
