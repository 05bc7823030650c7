/*
 * Turns one spreadsheet row into a pure rotation of a group of scene objects and adds it to the
 * motion list. The row's group number selects a column of the group table: its top cell names the
 * object that turns and the cells below name objects that follow it. Axis, speed and angle are
 * read from the row, and a temporary object is rotated to find the end pose, which is then thrown
 * away. In editor CreateState mode, a variable bound to the angle is written back through a reflection
 * call. When auto-assembly is on, a reversed copy of the row is produced.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Blueprint.Data;
using System;

namespace Motion.MotionPlatform
{
	/// <summary>
	/// 简单旋转运动
	/// </summary>
	public class Motion_Excel_SimpleRotate:IMotionFunctionInfo
	{
		public bool InfoGet(BlueTableRow data_row,string row_id,BlueTable group_table,IList<IMotion> motion_list,IList<IList<IMotion>> complex_motion_list)
		{

			BasicMotion my_motion = new BasicMotion();

			bool my_result = true;

			my_motion.CurrentMotion=MotionType.RotateOnly;
			// Group n maps to column n+1 of the group table, so only group numbers 0 through
			// ColumnCount-2 pass the range check below.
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
				// GameObject.Find returns null for an unknown name, so the .transform access
				// throws and the catch reports the missing object.
				my_motion.ParentTrans = GameObject.Find(my_object_name).transform;
			}catch{
				if(Motion_Data.isEditor){
					Debug.LogError(data_row.Pos(2)+"，简单旋转Group第一个物体填写错误，"+my_object_name+"该物体在场景中不存在！");}
				return false;
			}
			// The pivot starts at the parent and is folded together with each child below.
			my_motion.RotateCenter = my_motion.ParentTrans.position;

			// Children are listed until the first empty cell. A missing child does not stop the
			// loop, so every missing name is logged before the row is rejected.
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
				// This is a running midpoint, not a mean: parent (0,0,0), child A (4,0,0) gives
				// (2,0,0), then child B (0,0,4) gives (1,0,2).
				my_motion.RotateCenter = (my_motion.RotateCenter + my_child_trans.position)/2f;
			}

			if(my_result == false){
				if(Motion_Data.isEditor){
					Debug.LogError(data_row.Pos(2)+"，Group号对应的Group表填写有错误！");}
				return false;
			}

			my_motion.StartPos = my_motion.ParentTrans.position;
			my_motion.StartEurler = my_motion.ParentTrans.eulerAngles;

			if(data_row[8].ToString()!=""&&Motion_Data.isEditor)Debug.LogError(data_row.Pos(8)+"，暂不支持匀加速旋转！");

			my_motion.RotateAxis = Motion_Compute.Vector3Conversion(data_row[7].ToString(),ref my_result);
			if(my_result==false)
			{
				if(Motion_Data.isEditor){
					Debug.LogError(data_row.Pos(7)+"，旋转轴格式填写错误！");}
				return false;
			}

			my_motion.RotateSpeed = Motion_Compute.FloatConversion(data_row[9].ToString(),ref my_result);
			if(my_result==false||my_motion.RotateSpeed<=0)
			{
				if(Motion_Data.isEditor){
					Debug.LogError(data_row.Pos(9)+"，旋转速度格式填写错误！");}
				return false;
			}

			string my_rotate_angle_str = data_row[10].ToString();
			// A value like "90$door" splits into the angle "90" and the variable name "door". A
			// value that begins with '$' is left whole.
			if (my_rotate_angle_str.Contains ("$")&&my_rotate_angle_str[0]!='$') {
				string[] my_split = my_rotate_angle_str.Split ('$');
				my_rotate_angle_str = my_split[0];
				my_motion.returnValue=my_split[1];
			}	
			float my_rotate_angle = Motion_Compute.FloatConversion(my_rotate_angle_str,ref my_result);
			// The target is the variable's current value plus the angle. It is set before the
			// angle is validated below.
			if(my_motion.returnValue!="")my_motion.targetValue = (float)VariableManager.GetValue(my_motion.returnValue) + my_rotate_angle;
			// Zero is rejected as well as negative angles.
			if(my_rotate_angle <= 0){my_result = false; Debug.LogError("旋转角度不能为负数！");}
			if(my_result==false)
			{
				if(Motion_Data.isEditor){
					Debug.LogError(data_row.Pos(10)+"，旋转角度格式填写错误！");}
				return false;
			}

			string my_rotate_center_str = data_row[11].ToString();
			my_motion.RotateCenterObj = null;
			// With an empty reference, the axis is read in the parent's own axes and the averaged
			// pivot is kept. "WORLD" keeps both the world axis and that pivot. Any other name
			// takes both the axes and the pivot from the named object.
			if(my_rotate_center_str=="")
			{
				my_motion.RotateAxis = my_motion.ParentTrans.TransformDirection(my_motion.RotateAxis);
			}
			else
			{
				if(my_rotate_center_str.ToUpper()=="WORLD")
				{
					
				}
				else
				{
					Transform my_center_trans;
					try{
						my_center_trans = GameObject.Find(my_rotate_center_str).transform;
					}catch{
						if(Motion_Data.isEditor){
							Debug.LogError(data_row.Pos(11)+"，参照物体填写错误！");}
						return false;
					}
					my_motion.RotateAxis = my_center_trans.TransformDirection(my_motion.RotateAxis);
					my_motion.RotateCenter = my_center_trans.position;
					my_motion.RotateCenterObj = my_center_trans.gameObject;
				}
			}

			// For example, 90 degrees at 30 per second gives 3 seconds.
			my_motion.StandardTime = my_rotate_angle/my_motion.RotateSpeed;

			// A fresh unparented object is used, so its local position and angles equal its world
			// ones.
			GameObject my_empty_object = new GameObject();
			my_empty_object.name = "rotate_empty-"+row_id;
			my_empty_object.transform.position = my_motion.StartPos;
			my_empty_object.transform.eulerAngles = my_motion.StartEurler;
			// The end pose comes from rotating a copy of the start pose about the chosen pivot and
			// axis by the full angle.
			my_empty_object.transform.RotateAround(my_motion.RotateCenter,my_motion.RotateAxis,my_rotate_angle);
			my_motion.EndPos = my_empty_object.transform.position;
			my_motion.EndEurler = my_empty_object.transform.eulerAngles;
			my_motion.LocalEndPos = my_empty_object.transform.localPosition;
			my_motion.LocalEndEurler = my_empty_object.transform.localEulerAngles;
		
			GameObject.DestroyImmediate(my_empty_object);

			// EndTime is the standard duration scaled by the motion's SpeedRate.
			my_motion.EndTime = my_motion.StandardTime/my_motion.SpeedRate;

			motion_list.Add(my_motion);

			// The table sent holds every known variable at its current value, except the bound
			// one, which takes the target value.
			if (Motion_Data.isEditor&&MotionPlatformData.currentMotion == MotionPlatformState.CreateState && my_motion.returnValue != "") {
				Hashtable temp_hash = new Hashtable ();
				for (int i = 0; i < VariableManager._varList.Count; i++) {
					if (my_motion.returnValue == VariableManager._varList [i]) {
						temp_hash.Add (VariableManager._varList [i], my_motion.targetValue);
					} else {
						temp_hash.Add (VariableManager._varList [i], VariableManager.GetValue (VariableManager._varList [i]));
					}
				}				
				System.Type type = Motion_TypeGet.MotionTypeGet ("ReflectionManager");
				// The ReflectionManager instance is found once and kept in the static field for
				// later rows.
				if (!MotionPlatformData.st_ReflectionManager&&type!=null) {
					MotionPlatformData.st_ReflectionManager=(MonoBehaviour)UnityEngine.Object.FindObjectOfType (type);
				}		
				if (MotionPlatformData.st_ReflectionManager&&type != null){
					System.Reflection.MethodInfo method = type.GetMethod("ReflectionAddState");
					System.Reflection.BindingFlags bindingFlags = System.Reflection.BindingFlags.Public|System.Reflection.BindingFlags.Instance;
					object[] arg = new object[]{MotionPlatformData.excelName, MotionPlatformData.mainRowNumber+2,"State_Variables","Variables",temp_hash};
					method.Invoke(MotionPlatformData.st_ReflectionManager,bindingFlags,System.Type.DefaultBinder,arg,null);						
				}	
			}

			// The reversed row keeps every cell but negates the axis. Turning by the same positive
			// angle about -axis undoes the rotation.
			if(Motion_Data.IsAutoAssemble)
			{
				string[] str_temp = new string[data_row.Table.ColumnCount];
				for (int i = 0; i < data_row.Table.ColumnCount; i++) {
					str_temp[i] = data_row[i].ToString();
				}

				if(my_motion.CurrentMotion == MotionType.AccelerateMove)
				{
					string my_temp_str = str_temp[8];
					str_temp[8] = str_temp[9];
					str_temp[9] = my_temp_str;
				}

				//旋转轴
				Vector3 v3_temp = -Motion_Compute.Vector3Conversion(data_row[7].ToString(),ref my_result);
				str_temp[7] = v3_temp.x+","+v3_temp.y+","+v3_temp.z;

				Motion_AutoAssemblyAndTime.AutoUpdate(str_temp,"EXCEL",1);
			}

			return true;
		}
	}
}
