/*
 * Parses one spreadsheet row into a picture-in-picture camera step. Columns 2 to 11 give the
 * screen position, size, display time, reference object, camera position, angles and view size,
 * focus object, a disappear flag and a square flag. Each parsed value goes into a PIPInfoClass
 * and, under a field name, into a hashtable. A bad number, vector or flag, or an object name
 * missing from the scene, ends the parse with false and is logged only in the editor. Otherwise
 * the step is appended to motion_list and true is returned, and in editor CreateState mode the
 * hashtable is also passed by reflection to a ReflectionManager in the scene.
 */
namespace Motion.MotionPlatform
{
	using Blueprint.Data;
	using System.Collections;
	using System.Collections.Generic;
	using UnityEngine;
	
	public class Motion_PIP_Only: IMotionFunctionInfo {
		public bool InfoGet(BlueTableRow data_row, string row_id, BlueTable group_table, IList<IMotion> motion_list, IList<IList<IMotion>> complex_motion_list)
		{
			PIPInfoClass my_pip = new PIPInfoClass();
			bool is_right_data = true;
			Hashtable ht_data = new Hashtable();

			// 屏幕位置
			string pos = data_row[2].ToString().ToLower();

			// An unrecognised position is only logged, not rejected, so parsing continues and
			// my_pip.position keeps whatever value PIPInfoClass starts with.
			if (pos == "right_up" || pos == "left_up" || pos == "right_down" || pos == "left_down" || pos == "center")
			{
				my_pip.position = pos;
			}
			else
			{
				if(Motion_Data.isEditor)
					Debug.LogError(data_row.Pos(2) + "，画中画屏幕位置出错！");
			}

			// This is added after the check, so "Position" is recorded even when the cell was
			// invalid.
			ht_data.Add("Position", my_pip.position);
				
			// 大小
			if (!(data_row[3].ToString()).Contains(","))
			{
				// 第一个参数 屏幕大小
				float t_screen_size = Motion_Compute.FloatConversion(data_row[3].ToString(), ref is_right_data); 
				// is_right_data is shared by every conversion in this method; each failed check
				// returns at once, so a false value never reaches a later check.
				if (!is_right_data)
				{
					if(Motion_Data.isEditor)
						Debug.LogError(data_row.Pos(3) + "，画中画屏幕大小出错！");
					
					return false;
				}
				my_pip.screen_size = t_screen_size;
				// With a single number only screen_size is set, and "Size" pairs it with
				// screen_size2 as PIPInfoClass left it.
				ht_data.Add("Size", my_pip.screen_size + "," + my_pip.screen_size2);
			}
			else
			{
				// "0.3,0.2" gives screen_size 0.3 and screen_size2 0.2; any parts after the second
				// are ignored.
				string[] t_screen_size = data_row[3].ToString().Split(',');

				float t_screen_size_01 = Motion_Compute.FloatConversion(t_screen_size[0], ref is_right_data); 
				if (!is_right_data)
				{
					if(Motion_Data.isEditor)
						Debug.LogError(data_row.Pos(3) + "，画中画屏幕大小出错！");
					
					return false;
				}
				my_pip.screen_size = t_screen_size_01;
				float t_screen_size_02 = Motion_Compute.FloatConversion(t_screen_size[1], ref is_right_data); 
				if (!is_right_data)
				{
					if(Motion_Data.isEditor)
						Debug.LogError(data_row.Pos(3) + "，画中画屏幕大小出错！");
					
					return false;
				}
				my_pip.screen_size2 = t_screen_size_02;
				ht_data.Add("Size", my_pip.screen_size + "," + my_pip.screen_size2);
			}

			// 停留时间
			float t_standard_time = 0;
			// An empty cell leaves the display time at 0 without an error.
			if ((data_row[4].ToString()) != "")
			{
				t_standard_time = Motion_Compute.FloatConversion(data_row[4].ToString(), ref is_right_data); 
				if (!is_right_data)
				{
					if(Motion_Data.isEditor)
						Debug.LogError(data_row.Pos(4) + "，画中画显示时间出错！" );
					
					return false;
				}
			}
			my_pip.StandardTime = t_standard_time;
			
			// EndTime is the display time divided by the playback speed, so a StandardTime of 4
			// with a SpeedRate of 2 gives an EndTime of 2.
			my_pip.EndTime = my_pip.StandardTime / my_pip.SpeedRate;
			ht_data.Add("Time", my_pip.StandardTime);

			// 参考基物体
			string t_ref_obj = data_row[5].ToString();
			// An empty name is accepted and stored as empty; a non-empty one must resolve through
			// GameObject.Find, which only finds active objects.
			if (t_ref_obj != "")
			{
				if (GameObject.Find(t_ref_obj) == null) is_right_data = false;
				if (!is_right_data)
				{
					if(Motion_Data.isEditor)
						Debug.LogError(data_row.Pos(5) + "，画中画参考物体出错！");
					
					return false;
				}
			}
			my_pip.ref_obj = t_ref_obj;
			ht_data.Add("Ref_Obj", my_pip.ref_obj);

			// Camera位置
			Vector3 t_camera_pos = Motion_Compute.Vector3Conversion(data_row[6].ToString(), ref is_right_data); 
			if (!is_right_data)
			{
				if(Motion_Data.isEditor)
					Debug.LogError(data_row.Pos(6) + "，画中画相机位置出错！");
				
				return false;
			}
			my_pip.camera_pos = t_camera_pos;
			// The vector is stored as text, for example (1, 2.5, 0) becomes "1,2.5,0".
			string str_camera_pos = t_camera_pos.x + "," + t_camera_pos.y + "," + t_camera_pos.z;
			ht_data.Add("Camera_Pos", str_camera_pos);

			// Camera角度 
			Vector3 t_camera_elu = Motion_Compute.Vector3Conversion(data_row[7].ToString(), ref is_right_data);
			if (!is_right_data)
			{
				if(Motion_Data.isEditor)
					Debug.LogError(data_row.Pos(7) + "，画中画相机角度出错！" );
				
				return false;
			}
			my_pip.camera_elu = t_camera_elu;
			string str_camera_elu = t_camera_elu.x + "," + t_camera_elu.y + "," + t_camera_elu.z;
			ht_data.Add("Camera_Elu", str_camera_elu);

			// Camera的视野大小
			float t_camera_size =  Motion_Compute.FloatConversion(data_row[8].ToString(), ref is_right_data); 
			if (!is_right_data)
			{
				if(Motion_Data.isEditor)
					Debug.LogError(data_row.Pos(8) + "，画中画相机的视野大小出错！" );
				
				return false;
			}
			my_pip.camera_size = t_camera_size;
			ht_data.Add("Camera_Size", my_pip.camera_size);

			// 照准物体
			string t_focus_obj = data_row[9].ToString();
			if (t_focus_obj != "")
			{
				if(GameObject.Find(t_focus_obj) == null)  is_right_data = false;
				if (!is_right_data)
				{
					if(Motion_Data.isEditor)
						Debug.LogError(data_row.Pos(9) + "，画中画照准物体出错！" );
					
					return false;
				}
			}
			my_pip.focus_obj = t_focus_obj;
			ht_data.Add("Focus_Obj", my_pip.focus_obj);

			// 画中画是否消失
			string t_disappear = data_row[10].ToString().ToUpper();
			// Column 10 must be TRUE or FALSE in any letter case; anything else, including an
			// empty cell, rejects the row.
			if (t_disappear == "TRUE")
			{
				my_pip.isDisappear = true;
			}
			else if (t_disappear == "FALSE")
			{
				my_pip.isDisappear = false;
			}
			else
			{
				is_right_data = false;
				if(Motion_Data.isEditor)
					Debug.LogError(data_row.Pos(10) + "，画中画控制消失出错！");
				return false;
			}
			ht_data.Add("IsDisappear", my_pip.isDisappear);

			// 画中画是否是正方形
			try
			{
				if (data_row[11].ToString().ToUpper() == "TRUE")
				{
					my_pip.isSquare = true;
				}
				else
				{
					my_pip.isSquare = false;
				}
				ht_data.Add("IsSquare", my_pip.isSquare);
			}
			catch
			{
				my_pip.isSquare = false;
				ht_data.Add("IsSquare", my_pip.isSquare);
			}

			// state的创建
			if (Motion_Data.isEditor && MotionPlatformData.currentMotion == MotionPlatformState.CreateState)
			{
				// The ReflectionManager type is looked up by name, and its scene instance is
				// cached in MotionPlatformData.st_ReflectionManager so later rows skip the
				// FindObjectOfType search.
				System.Type t_ReflectionManager = Motion_TypeGet.MotionTypeGet("ReflectionManager");
				if (!MotionPlatformData.st_ReflectionManager && t_ReflectionManager != null)
				{
					MotionPlatformData.st_ReflectionManager = (MonoBehaviour)Object.FindObjectOfType(t_ReflectionManager);
				}
				if (MotionPlatformData.st_ReflectionManager && t_ReflectionManager != null)
				{
					System.Reflection.MethodInfo t_method = t_ReflectionManager.GetMethod("ReflectionAddState");
					System.Reflection.BindingFlags t_flags = System.Reflection.BindingFlags.InvokeMethod |
						System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public;
					// ReflectionAddState receives the sheet name, mainRowNumber + 2, the state
					// name, the PIP camera object's name and the collected hashtable.
					object[] values_01 = new object[] { MotionPlatformData.excelName, (MotionPlatformData.mainRowNumber + 2), "State_MinmapCamera", 
					MotionPlatformData.PipCameraObj.name, ht_data };
					t_method.Invoke(MotionPlatformData.st_ReflectionManager, t_flags, System.Type.DefaultBinder, values_01, null);
				}
			}
			
			// Only reached when every required column parsed.
			motion_list.Add(my_pip);
			return true;
		}
	}
}
