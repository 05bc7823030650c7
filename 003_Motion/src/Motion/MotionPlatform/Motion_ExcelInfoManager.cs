/*
 * Turns one spreadsheet row into a timed linear move of a group of scene objects. The manager
 * reads the row's motion symbol, finds the parser class registered for it and creates that class
 * by reflection. Motion_Excel_SimpleMove then resolves the group's objects from the group table
 * and works out the end pose through a temporary object. From the speed cells it derives the
 * timing and the speed and acceleration vectors, then appends the motion. In the editor it can
 * also record variable states, and in auto-assembly it emits the reverse move.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Blueprint.Data;
using UnityEngine;
using Motion.MotionPlatform;
using Expression.impl;

namespace Motion.MotionPlatform {
	public class Motion_ExcelInfoManager : IMotionInfoManager{
		public bool InfoGet(string motion_symbol, int state, BlueTableRow data_row, 									string row_id, BlueTable group_table, 
		IList<IMotion> motion_list, 
		IList<IList<IMotion>> complex_motion_list) {
			// Column 3 holds the motion symbol; upper-casing it makes the dictionary lookup
			// case-insensitive.
			string cur_motion_symbol = data_row[3].ToString().ToUpper();
			if (Motion_Data.MotionFunctionAllow(motion_symbol, cur_motion_symbol, state)) {
				if (Motion_Data.MotionFunctionClassDic[motion_symbol].ContainsKey(cur_motion_symbol)) {
					// The registered class name gets the namespace prefix before it is resolved to
					// a type, so only the bare class name is stored.
					IMotionFunctionInfo infoSave = (IMotionFunctionInfo)Activator.CreateInstance(
														Motion_TypeGet.MotionTypeGet(
																"Motion.MotionPlatform."+
														Motion_Data.MotionFunctionClassDic[motion_symbol][cur_motion_symbol]));
					return infoSave.InfoGet(data_row, row_id, group_table, motion_list, complex_motion_list);
				}
				else {
					Debug.LogError("Excel运动标志符：" + cur_motion_symbol + "，不含有该运动标志符对应的解析类，请询问相关程序猿！");
					return false;
				}
			}
			// Rows whose symbol is not allowed for this symbol and state are skipped but still
			// count as success.
			return true;
		}
	}


	public class Motion_Excel_SimpleMove : IMotionFunctionInfo {
		public bool InfoGet(BlueTableRow data_row, 
									string row_id, BlueTable group_table,
									IList<IMotion> motion_list, 
									IList<IList<IMotion>> complex_motion_list) {
			BasicMotion mot = new BasicMotion();
			bool succ = true;

			if (data_row[4].ToString() == "") {
				mot.CurrentMotion = MotionType.MoveOnly;
			}
			else {
				mot.CurrentMotion = MotionType.AccelerateMove;
			}
		
			// The group number is shifted by one because column 0 of the group table is not a
			// group. For example, group 2 reads column 3.
			int group_column = Motion_Compute.IntConversion(data_row[2].ToString(), ref succ) + 1;
			if (succ == false) {
				if (Motion_Data.isEditor) {
					Debug.LogError(data_row.Pos(2)+"，运动Group填写错误！");
				}
				return false;
			}
			// The valid columns run from 1 to ColumnCount-1; group 0 is valid, but group -1 or
			// higher groups are rejected.
			if (group_column >= group_table.ColumnCount || group_column <= 0) {
				if (Motion_Data.isEditor) {
					Debug.LogError(data_row.Pos(2)+"，运动Group组号超出范围");
				}
				return false;
			}

			string GameObjectName = "";
			GameObjectName = group_table[0][group_column].ToString();
			try {
				// GameObject.Find returns null for a missing name, so reading .transform throws,
				// and the catch turns that into a logged failure.
				mot.ParentTrans = GameObject.Find(GameObjectName).transform;
			}
			catch {
				if (Motion_Data.isEditor) {
					Debug.LogError(data_row.Pos(2)+"，简单平移Group第一个物体填写错误，"+GameObjectName+"该物体在场景中不存在！");
				}
				return false;
			}
			
			// Row 0 is the parent that drives the move; the rows below are children, read until
			// the first empty cell.
			for (int i = 1; i < group_table.RowCount; ++i) {
				GameObjectName = group_table[i][group_column].ToString();
				if (GameObjectName == "") {
					break;
				}
				Transform cur_transfrom = null;
				try {
					cur_transfrom = GameObject.Find(GameObjectName).transform;
				}
				catch {
					// Each missing child is logged and the loop goes on, so one pass reports every
					// bad name before the row fails.
					succ = false;
					Debug.LogError(GameObjectName+"，该物体在场景中不存在！");
					continue;
				}
				mot.ChildList.Add(cur_transfrom);
				mot.ParentList.Add(cur_transfrom.parent);
			}
			
			if (succ == false) {
				if (Motion_Data.isEditor) {
					Debug.LogError(data_row.Pos(2)+"，Group号对应的Group表填写有错误！");
				}
				return false;
			}
			
			mot.StartPos = mot.ParentTrans.position;
			mot.StartEurler = mot.ParentTrans.eulerAngles;

			string movePos = data_row[6].ToString();
			// The cell may have the form "vector$variable", which binds the move to a formula
			// variable. A leading '$' skips the split.
			if (movePos.Contains("$")) {
				if (movePos[0] != '$') {
					string[] movePosStr = movePos.Split('$');
					movePos = movePosStr[0];
					if( ExpressionManager.IsCreatedVariable(movePosStr[1]) ){
						mot.returnValue = movePosStr[1];
					}
					else{
						Debug.LogError(MotionPlatformData.excelName+"的表格行EXCEL@"+data_row[1]+"中的变量"+movePosStr[1]+
						               "在公式表中不存在");
					}
				}
			}
			
			Vector3 movVec = Motion_Compute.Vector3Conversion(movePos, ref succ);
			if (succ == false || movVec.magnitude == 0.0f) {
				if (Motion_Data.isEditor) {
					Debug.LogError(data_row.Pos(6)+"，移动向量格式填写错误！");
				}
				return false;
			}
			if(mot.returnValue != ""){

				// The bound variable's target is its current value plus the move length. For
				// example, value 2 and vector "0,0,3" give 5.
				mot.targetValue = (float)VariableManager.GetValue(mot.returnValue) + movVec.magnitude;
			}
			
			// The temporary object starts at the parent's pose and is then re-parented, keeping
			// its world pose, under the parent's own parent. Adding the vector to its
			// localPosition therefore reads the vector in that parent space; the world and local
			// end poses are taken before the object is destroyed.
			GameObject MotionTransfrom = new GameObject();
			MotionTransfrom.name = "move_empty-" + row_id;
			MotionTransfrom.transform.position = mot.StartPos;
			MotionTransfrom.transform.eulerAngles = mot.StartEurler;
			MotionTransfrom.transform.parent = mot.ParentTrans.parent;
			MotionTransfrom.transform.localPosition += movVec;
			mot.EndPos = MotionTransfrom.transform.position;
			mot.EndEurler = MotionTransfrom.transform.eulerAngles;
			mot.LocalEndPos = MotionTransfrom.transform.localPosition;
			mot.LocalEndEurler = MotionTransfrom.transform.localEulerAngles;
			GameObject.DestroyImmediate(MotionTransfrom);

			mot.MoveSpeed = Motion_Compute.FloatConversion(data_row[5].ToString(), ref succ);
			if (succ == false) {
				if (Motion_Data.isEditor) {
					Debug.LogError(data_row.Pos(5)+"，移动速度格式填写错误！");
				}
				return false;
			}
			
			if (mot.CurrentMotion == MotionType.AccelerateMove) {
				float accelerate = Motion_Compute.FloatConversion(data_row[4].ToString(), ref succ);
				if (succ == false) {
					if (Motion_Data.isEditor) {
						Debug.LogError(data_row.Pos(4)+"，移动加速度格式填写错误！");
					}
					return false;
				}
				movVec = mot.EndPos - mot.StartPos;
				mot.AccelerateVec = movVec.normalized;
				// The value in column 4 is used as the final speed, so the time is the distance
				// over the average speed. For example, distance 10, speed 1 and value 3 give T =
				// 10/2 = 5 and an acceleration of (3-1)/5 = 0.4 along the move.
				mot.StandardTime = movVec.magnitude/(mot.MoveSpeed+0.5f*(accelerate-mot.MoveSpeed));
				mot.AccelerateVec = (accelerate*mot.AccelerateVec-mot.MoveSpeed*mot.AccelerateVec)/mot.StandardTime;
				mot.SpeedVector = movVec.normalized*mot.MoveSpeed;
			}
			else {
				movVec = mot.EndPos - mot.StartPos;
				mot.StandardTime = movVec.magnitude/mot.MoveSpeed;
				mot.SpeedVector = movVec/mot.StandardTime;
			}
			// SpeedRate scales only the playback end time, while StandardTime keeps the unscaled
			// duration.
			mot.EndTime = mot.StandardTime/mot.SpeedRate;
			motion_list.Add(mot);
			if (Motion_Data.isEditor && MotionPlatformData.currentMotion == MotionPlatformState.CreateState) {
				if (mot.returnValue != "") {
					// Takes a snapshot of every variable, with the bound one set to its target
					// value, so the editor can store the state after this move.
					Hashtable stateVaraibles = new Hashtable();
					for (int varInd = 0; varInd < VariableManager._varList.Count; ++varInd) {
						if (mot.returnValue == VariableManager._varList[varInd]) {
							stateVaraibles.Add(VariableManager._varList[varInd], mot.targetValue);
						} else {
							stateVaraibles.Add(VariableManager._varList[varInd], 
													VariableManager.GetValue(VariableManager._varList[varInd]) );
						}
					}

					Type reflectionManagerType = Motion.MotionPlatform.Motion_TypeGet.MotionTypeGet("ReflectionManager");
					// The reflection manager component is found once and cached in a static field.
					if( MotionPlatformData.st_ReflectionManager == null && reflectionManagerType != null ){
						MotionPlatformData.st_ReflectionManager = 
							(MonoBehaviour)UnityEngine.Object.FindObjectOfType(reflectionManagerType);
					}
					if (MotionPlatformData.st_ReflectionManager != null && reflectionManagerType != null) {
						System.Reflection.MethodInfo info = 
							reflectionManagerType.GetMethod("ReflectionAddState");
						const System.Reflection.BindingFlags ins = 
								System.Reflection.BindingFlags.Instance |
								System.Reflection.BindingFlags.Public;

						// The arguments must match ReflectionAddState's parameter order.
						object[] paramsVal = new object[5]{MotionPlatformData.excelName,
							MotionPlatformData.mainRowNumber + 2,
							"State_Variables",
							"Variables",
							stateVaraibles
						};
						info.Invoke(MotionPlatformData.st_ReflectionManager, ins, null, paramsVal, null);
					}
				}
			}
			
			if (Motion_Data.IsAutoAssemble) {
				string[] dataStrArray = new string[data_row.Count];
				for(int strInd = 0; strInd < data_row.Count; ++strInd) {
					dataStrArray[strInd] = data_row[strInd].ToString();
				}
				
				// For the reverse move, columns 4 and 5 are swapped so that it starts at the final
				// speed and ends at the initial speed.
				if (mot.CurrentMotion == MotionType.AccelerateMove) {
					string tmpStr = dataStrArray[4];
					dataStrArray[4] = dataStrArray[5];
					dataStrArray[5] = tmpStr;
				}

				// Negating the vector from column 6 sends the objects back to their start, written
				// as "x,y,z".
				movVec = -Motion_Compute.Vector3Conversion(movePos, ref succ);
				dataStrArray[6] = movVec.x + "," + movVec.y + "," + movVec.z;
				
				Motion_AutoAssemblyAndTime.AutoUpdate(dataStrArray, "EXCEL", 1);
			}
			return true;
		}

	}


}
