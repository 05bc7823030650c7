/*
 * Converts the text cells of a flow-designer table into Unity values (vectors, rectangles,
 * colours, numbers and booleans). It also works out angle differences that take the short way
 * round 360 degrees, estimates how long a spoken tip lasts from its characters and punctuation,
 * and rewrites a table row by substituting its '$' variables. The parse methods share one pattern:
 * each only ever sets the ref flag to false. A caller therefore starts the flag at true, can run
 * several conversions in a row and checks it once at the end. ExcelDataAnalysis also links the row
 * to CheckVar special variables when running in the editor outside variable processing.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Blueprint.Data;

namespace Motion.MotionPlatform
{
	/// <summary>
	/// 流设计器中的计算工具脚本；
	/// </summary>
	public class Motion_Compute
	{
        /// <summary>
        /// Pause in seconds added for each punctuation mark. ASCII and full-width forms carry the
        /// same weight, and any character not listed counts toward the word total in GetPlayTime.
        /// </summary>
        private static Dictionary<char, float> punctutionDic;

        static Motion_Compute()
        {
            punctutionDic = new Dictionary<char, float>();
            punctutionDic.Add(',', 0.4f);
            punctutionDic.Add('，', 0.4f);
            punctutionDic.Add('.', 1.5f);
            punctutionDic.Add('。', 1.5f);
            punctutionDic.Add('!', 1.5f);
            punctutionDic.Add('！', 1.5f);
            punctutionDic.Add('?', 1.5f);
            punctutionDic.Add('？', 1.5f);
            punctutionDic.Add(':', 0.5f);
            punctutionDic.Add('：', 0.5f);
            punctutionDic.Add(';', 0.5f);
            punctutionDic.Add('；', 0.5f);
            punctutionDic.Add('、', 0.15f);
        }
		
		/// <summary>
		/// 将一个数据类型为字符串的参数转换为三维矢量
		/// </summary>
		/// <param name="info">为一个代表三维矢量的字符串，用','隔开每个参数，如'0,0,0'</param>
		/// <param name="is_right">传入参数，确认当前信息是否正确; 正确则不修改其值</param>
		public static Vector3 Vector3Conversion (string info ,ref bool is_right)
		{
			Vector3 return_value = new Vector3(0,0,0);
			// Both ASCII and full-width commas separate the parts. A null info throws here,
			// outside the try, so the exception reaches the caller.
			string[] sub_info = info.Split(',', '，');
			
			try
			{
				return_value.x = (float)Convert.ToDouble(sub_info[0]);	
				return_value.y = (float)Convert.ToDouble(sub_info[1]);	
				return_value.z = (float)Convert.ToDouble(sub_info[2]);	
			}
			catch
			{
				is_right = false;
			}
			
			return return_value;
		}

        /// <summary>
        /// 将一个数据类型为字符串的参数转换为矩形
        /// </summary>
        /// <param name="info">为一个代表矩形的字符串，用','隔开每个参数，如'0,0,0,0'</param>
        /// <param name="is_right">传入参数，确认当前信息是否正确; 正确则不修改其值</param>
        public static Rect RectConversion (string info ,ref bool is_right)
        {
            Rect return_value = new Rect(0, 0, 0, 0);
            string[] sub_info = info.Split(',', '，');

            try
            {
                // Works like Vector3Conversion with four parts in x, y, width, height order; fewer
                // than four leaves the rest at zero and clears is_right.
                return_value.x = (float)Convert.ToDouble(sub_info[0]);
                return_value.y = (float)Convert.ToDouble(sub_info[1]);
                return_value.width = (float)Convert.ToDouble(sub_info[2]);
                return_value.height = (float)Convert.ToDouble(sub_info[3]);
            }
            catch
            {
                is_right = false;
            }

            return return_value;
        }

        /// <summary>
        /// 将一个数据类型为字符串的参数转换为二维矢量
        /// </summary>
        /// <param name="info">为一个代表二维矢量的字符串，用','隔开每个参数，如'0,0'</param>
        /// <param name="is_right">传入参数，确认当前信息是否正确; 正确则不修改其值</param>
        public static Vector2 Vector2Conversion(string info, ref bool is_right)
        {
            Vector2 return_value = new Vector3(0, 0);
            string[] sub_info = info.Split(',', '，');

            try
            {
                return_value.x = (float)Convert.ToDouble(sub_info[0]);
                return_value.y = (float)Convert.ToDouble(sub_info[1]);
            }
            catch
            {
                is_right = false;
            }

            return return_value;
        }
		
        /// <summary>
        /// 将一个数据类型为字符串的参数转换为颜色
        /// </summary>
        /// <param name="info">为一个代表颜色的字符串，用','隔开每个参数，取值0~255，如'255,128,0'或'255,128,0,255'</param>
        /// <param name="is_right">传入参数，确认当前信息是否正确; 正确则不修改其值</param>
        public static Color ColorConversion(string info, ref bool is_right)
        {
            Color return_value = new Color(0, 0, 0, 1);
            string[] sub_info = info.Split(',', '，');

            try
            {
                // A wrong part count is turned into an exception so it shares the catch path; the
                // colour then keeps whatever channels were already set, starting from opaque
                // black.
                if (sub_info.Length != 3 && sub_info.Length != 4)
                {
                    throw new FormatException();
                }
                // Channels are 0 to 255 in the text and scaled to Unity's 0 to 1, so "255,128,0"
                // gives (1, 0.502, 0, 1). Values are not clamped, so 510 becomes 2.
                return_value.r = (float)Convert.ToDouble(sub_info[0]) / 255;
                return_value.g = (float)Convert.ToDouble(sub_info[1]) / 255;
                return_value.b = (float)Convert.ToDouble(sub_info[2]) / 255;
                // With only three parts alpha stays at 1, fully opaque.
                if (sub_info.Length == 4)
                {
                    return_value.a = (float)Convert.ToDouble(sub_info[3]) / 255;
                }
            }
            catch
            {
                is_right = false;
            }

            return return_value;
        }
		
		/// <summary>
		/// 将一个数据类型为字符串的参数转换为一个float数值
		/// </summary>
		/// <returns> 返回float数值 </returns>
		/// <param name='info'>
		/// 为代表float数值的字符串
		/// </param>
		/// <param name='is_right'>
		/// 传入参数，确认当前信息是否正确; 正确则不修改其值
		/// </param>
		public static float FloatConversion(string info ,ref bool is_right)
		{
			float return_value = 0;
			
			try
			{
				// float.Parse uses the current culture; null or malformed text lands in the catch
				// and the result stays 0.
				return_value = float.Parse(info);
			}
			catch
			{
				is_right  = false;
			}
			
			return return_value;
		}
		
		/// <summary>
		/// 将一个数据类型为字符串的函数转换为一个int数值
		/// </summary>
		/// <returns> 返回整型 </returns>
		/// <param name='info'>
		/// 为代表int数值的字符串
		/// </param>
		/// <param name='is_right'>
		/// 传入参数，确认当前信息是否正确; 正确则不修改其值
		/// </param>
		public static int IntConversion (string info , ref bool is_right)
		{
			int return_value = 0;
			
			try
			{
				// Out-of-range text, or decimal text such as "1.5", fails here and returns 0.
				return_value = int.Parse(info);
			}
			catch
			{
				is_right  = false;
			}
			
			return return_value;
		}
		
		/// <summary>
		/// 将一个数据类型为字符串的函数转换为一个bool数值
		/// </summary>
		/// <returns> 返回布尔值 </returns>
		/// <param name='info'>
		/// 用 ‘true’ 或 ‘false’ 代表一个bool数值
		/// </param>
		/// <param name='is_right'>
		/// 传入参数，确认当前信息是否正确; 正确则不修改其值
		/// </param>
		public static bool BoolConversion (string info , ref bool is_right)
		{
			bool return_value = false;
			
			// The comparison is case-insensitive through ToUpper, so "True" and "FALSE" both
			// parse. Anything else, including an empty string, returns false and clears is_right.
			if (info.ToUpper() == "TRUE")
			{
				return true;
			}
			else if (info.ToUpper() == "FALSE")
			{
				return false;
			}
			else
			{	
				is_right = false;	
				return return_value;
			}
		}
		
		/// <summary>
		/// 对一个角度信息转换
		/// </summary>
		/// <returns> 角度信息转换 </returns>
		/// <param name='ori_vec'>
		/// Ori_vec.
		/// </param>
		private static Vector3 AngleConversion (Vector3 ori_vec)
		{
			// Each negative component gets 360 added once, so -30 becomes 330, but -400 only
			// reaches -40.
			if(ori_vec.x <0)
			{
				ori_vec.x += 360;	
			}
			if(ori_vec.y <0)
			{
				ori_vec.y += 360;	
			}
			if(ori_vec.z <0)
			{
				ori_vec.z += 360;	
			}
			return ori_vec;
		}
		
		/// <summary>
		/// 角度差转换
		/// </summary>
		/// <returns>
		/// The diff.
		/// </returns>
		/// <param name='ori_vec'>
		/// 角度差信息
		/// </param>
		private static Vector3 AngleDiff(Vector3 ori_vec)
		{
			// Components under -180 gain 360, so -200 becomes 160. Components over 180 are
			// replaced by 360 minus the value, so 200 becomes 160 with its sign unchanged.
			if(ori_vec.x <-180)
			{
				ori_vec.x += 360;	
			}
			else if(ori_vec.x >180)
			{
				ori_vec.x = 360 - ori_vec.x;	
			}
			if(ori_vec.y <-180)
			{
				ori_vec.y += 360;	
			}
			else if(ori_vec.y >180)
			{
				ori_vec.y = 360 - ori_vec.y;	
			}
			if(ori_vec.z <-180)
			{
				ori_vec.z += 360;	
			}
			else if(ori_vec.z >180)
			{
				ori_vec.z = 360 - ori_vec.z;	
			}
			return ori_vec;
		}
		
		/// <summary>
		/// 取得两个角度信息的最小角度（比如-170~170，则角度最小为20）。
		/// 如果角度变小，需要另赋值一个角度信息
		/// </summary>
		public static Vector3 GetAngleDiff(Vector3 start_angle, ref Vector3 end_angle)
		{
			// With value 1, AngleClerp returns the end angle, shifted by a full turn when needed
			// so it lies within 180 degrees of start; start -170 and end 170 give an end of -190.
			// The shifted end goes back to the caller through the ref parameter.
			end_angle.x = AngleClerp(start_angle.x, end_angle.x, 1f);
			end_angle.y = AngleClerp(start_angle.y, end_angle.y, 1f);
			end_angle.z = AngleClerp(start_angle.z, end_angle.z, 1f);
			
			
			// The result is the short-way difference per axis, -20 in the example above, rather
			// than 340.
			return end_angle - start_angle;
		}

		/// <summary>
		/// 角度插值计算
		/// </summary>
		/// <returns> 角度差 </returns>
		/// <param name='start'>
		/// 起始角度.
		/// </param>
		/// <param name='end'>
		/// 终结角度.
		/// </param>
		/// <param name='value'>
		/// 插值范围值.
		/// </param>
		private static float AngleClerp (float start, float end, float value)
		{
			// The range is 0 to 360, so half is 180; a gap wider than that takes the wrapped path
			// instead of the long way round.
			float min = 0.0f;
			float max = 360.0f;
			float half = Mathf.Abs((max - min) / 2.0f);
			float retval = 0.0f;
			float diff = 0.0f;
			// When end is below start by more than half a turn, the path goes forward through 360.
			// For start 350, end 10 and value 1 this gives 350 + 20 = 370, which can exceed 360.
			if ((end - start) < -half) 
			{
				diff = ((max - start) + end) * value;
				retval = start +  diff;
			} 
			else if ((end - start) > half) 
			{
				// When end is above start by more than half a turn, the path goes backward. For
				// start -170 and end 170 this gives -170 - 20 = -190.
				diff = -((max - end) + start) * value;
				retval = start + diff;
			} 
			else
			{
				// Within half a turn plain linear interpolation is used: value 0 returns start and
				// value 1 returns end.
				retval = start + (end - start) * value;
			}
			return retval;
		}
		
		/// <summary>
		/// 计算出文本语音对应的播放时间
		/// </summary>
		/// <returns> 返回文本播放的时间 </returns>
		/// <param name='tips_str'>
		/// 需要播放的语音文本
		/// </param>
		public static float GetPlayTime(string tips_str)
		{
            float playtime = 0.0f;
            float punctutionTime = 0.0f;
            int wordCount = 0;

            // 计算标点符号的等待时间
            char[] tempC = tips_str.ToCharArray();
            for (int i = 0; i < tempC.Length; i++)
            {
                // A mark adds its pause only when it is not the final character, so ending
                // punctuation costs nothing. Every other character, spaces and letters included,
                // counts as one word.
                if (punctutionDic.ContainsKey(tempC[i]))
                {
                    if (i != tempC.Length - 1)
                    {
                        punctutionTime += punctutionDic[tempC[i]];
                    }
                } 
                else
                {
                    wordCount ++;
                }
            }

            // 根据统计的时间计算出整段文字所需要的时间
            if (wordCount <= 4)
            {
                // The first four characters are covered by the 3-second base. For example,
                // "你好，世界。" has four words and one inner comma, giving 3 + 0.4 = 3.4.
                playtime = 3.0f + punctutionTime;
            } 
            else
            {
                // Each character past four adds 0.2 s. "Hello, world." counts 11 characters plus
                // the inner comma, giving 3 + 0.4 + 7 * 0.2 = 4.8.
                playtime = 3.0f + punctutionTime + (wordCount - 4)*0.2f;
            }
			
			return playtime;
		}
		
		/// <summary>
		/// Excel表格进行数据分析
		/// </summary>
		/// <param name="data_row">
		/// 数据行
		/// </param>
		/// <param name="motion_symbol">
		/// 动作符
		/// </param>
		/// <param name="group_table">
		/// Group表格，用于物体组合的变量
		/// </param>
		public static void ExcelDataAnalysis(ref BlueTableRow data_row, string motion_symbol, BlueTable group_table)
		{
			// The text of every column is collected trimmed, stopping at the first index that
			// throws. Later steps read column 1 as the cue name, column 2 as the group number and
			// column 11 as the trigger object.
			List<string> _param_strList = new List<string>();
			for (int i = 0; i < data_row.Table.ColumnCount; i ++)
			{
				try
				{
					_param_strList.Add((data_row[i]).ToString().Trim());
				}
				catch
				{
					break;
				}
			}
			
			// 取得物体组的物体
			if (!Motion_Data.IsVarProcess && Motion_Data.isEditor)
			{
				// Linking to special variables runs only in the editor and only while variable
				// processing is off.
				bool is_right = true;
				string _param_fileName = MotionPlatformData.excelName;
				// The row number used in the linked name is the main row number plus 2.
				int _param_line = MotionPlatformData.mainRowNumber + 2;
				int _param_groupCheck;
				// A non-integer group number only logs an error. Linking is skipped, but the
				// variable substitution at the end still runs.
				if (motion_symbol == "EXCEL" && !int.TryParse(_param_strList[2], out _param_groupCheck))
				{
					Debug.LogError(MotionPlatformData.excelName + "文件中Group" + (_param_strList[2]) + "物体组编号无效");
				}
				else if (motion_symbol == "EXCEL")
				{
					string _param_cueName = "EXCEL@"+_param_strList[1];
					List<string> _param_objList = new List<string>();
					
					// The group table column is one past the group number, so group 0 reads column
					// 1. Row 0 of that column holds the first object name.
					int group_num = IntConversion(_param_strList[2], ref is_right) + 1;
					string _param_tempName = "";
					_param_tempName = (group_table[0][group_num]).ToString();
					if (!_param_objList.Contains(_param_tempName))
					{
						// Each named object is found in the scene and handed, together with
						// _param_objList, to VariableManager.TransformRecursion. Later steps treat
						// that list as the group's object names. A missing object only logs an
						// error.
						GameObject _param_go = GameObject.Find(_param_tempName);
						if (_param_go == null)
						{
							Debug.LogError(MotionPlatformData.excelName + "文件中Group" +(_param_strList[2]) + "物体组中" + _param_tempName + "物体在场景中不存在");
						}
						else
						{
							VariableManager.TransformRecursion(_param_go.transform, _param_objList);
						}
					}
					
					for (int i = 1; i < group_table.RowCount; i ++)
					{
						// Rows after the first are read until the first empty cell; names already
						// in the list are not looked up again.
						_param_tempName = (group_table[i][group_num]).ToString();
						if (_param_tempName == "")
						{
							break;
						}
						
						if (!_param_objList.Contains(_param_tempName))
						{
							GameObject _param_go = GameObject.Find(_param_tempName);
							if (_param_go == null)
							{
								Debug.LogError(MotionPlatformData.excelName + "文件中Group" +(_param_strList[2]) + "物体组中" + _param_tempName + "物体在场景中不存在");
							}
							else
							{
								VariableManager.TransformRecursion(_param_go.transform, _param_objList);
							}
						}
					}
					
					string _param_trigger = "";
					if (_param_strList[11] != "")
					{
						_param_trigger = _param_strList[11];
					}
	
					// The row is identified by the file name, the row number and "EXCEL@" plus the
					// cue name, joined by underscores. This is the entry added to a special
					// variable's relatedExcel.
					string _param_blueName = _param_fileName + "_" + _param_line + "_" + _param_cueName;
					List<string> _param_useVars = new List<string>();
					bool _param_isRandom = false;
					// Scans the raw cells from column 1 for comma-separated entries starting with
					// '$'. The name is the text after the first character, up to any next '$'. If
					// any such name is a created expression whose text contains RANDOM, the row is
					// not linked to special variables at all.
					for (int i = 1; i < _param_strList.Count; i ++)
					{
						if (((data_row[i]).ToString()) != "")
						{
							string[] temp_param_paramList = (((data_row[i]).ToString()).Split (','));
							for (int j = 0; j < temp_param_paramList.Length; j ++)
							{
								if (temp_param_paramList[j] == "")
								{
									continue;
								}
								string temp_str = temp_param_paramList[j].Substring(1);
								if (temp_str.Contains("$"))
								{
									temp_str = temp_str.Split('$')[0];
								}
								
								if (temp_param_paramList[j][0] == '$' && Expression.impl.ExpressionManager.IsCreatedExpression(temp_str) && Expression.impl.ExpressionManager.GetExpression(temp_str).ToString().Contains("RANDOM"))
								{
									_param_isRandom = true;
								}
							}
						}
					}
					
					if (!_param_isRandom)
					{
						// Special variables are walked from last to first. _param_useVars ensures
						// that only the first occurrence of each VarID, counting from the end,
						// takes part.
						for (int j = CheckVar._SpecialVars.Count - 1; j >= 0; j --)
						{
							if (!_param_useVars.Contains (CheckVar._SpecialVars[j].VarID))
							{
								_param_useVars.Add(CheckVar._SpecialVars[j].VarID);
								for (int i = 0; i < CheckVar._SpecialVars[j].relatedObj.Count; i ++)
								{
									// Sharing any related object with the group links the row to
									// the variable.
									if (_param_objList.Contains(CheckVar._SpecialVars[j].relatedObj[i]))
									{
										if (!CheckVar._SpecialVars[j].relatedExcel.Contains(_param_blueName))
										{
											CheckVar._SpecialVars[j].relatedExcel.Add(_param_blueName);
										}
									}
								}
								
								// When the row's trigger object is one of the variable's related
								// objects, the row is linked and every group object is added to
								// the variable's related objects, without duplicates.
								if (_param_trigger != "" && CheckVar._SpecialVars[j].relatedObj.Contains(_param_trigger))
								{
									if (!CheckVar._SpecialVars[j].relatedExcel.Contains(_param_blueName))
									{
										CheckVar._SpecialVars[j].relatedExcel.Add(_param_blueName);
									}
									for (int k = 0; k < _param_objList.Count; k ++)
									{
										if (!CheckVar._SpecialVars[j].relatedObj.Contains(_param_objList[k]))
										{
											CheckVar._SpecialVars[j].relatedObj.Add(_param_objList[k]);
										}
									}
								}
							}
						}
					}
				}
			}
			
			// Column 0 is never rewritten. Each other non-empty cell is split on ASCII commas
			// only, so full-width commas stay inside one entry.
			for (int i = 1; i < _param_strList.Count; i++)
			{
				try
				{
					if ((data_row[i]).ToString() != "")
					{
						string[] temp_param_params = ((data_row[i]).ToString()).Split (',');
						for (int j = 0; j < temp_param_params.Length; j ++)
						{
							// Only entries starting with '$' are replaced, using
							// VariableManager.GetExcelVarValue with the trimmed column list, the
							// motion symbol and the group table. The old and new values are
							// logged.
							if (temp_param_params[j] != "" && temp_param_params[j][0] == '$')
							{
                                string tempvalue = temp_param_params[j];
								temp_param_params[j] = VariableManager.GetExcelVarValue(temp_param_params[j], _param_strList, motion_symbol, group_table);
                                Debug.Log(tempvalue + "转换成" + temp_param_params[j]);
							}
						} 
						
						// Entries are rejoined with commas in their original order, empty ones
						// included, so "$a,,5" becomes the value of $a followed by ",,5".
						data_row[i] = temp_param_params[0];
						if (temp_param_params.Length > 1)
						{
							for (int j = 1; j < temp_param_params.Length; j ++)
							{
								data_row[i] += "," + temp_param_params[j];
							}
						}
					}
				}
				catch (Exception e)
				{
					// A failure in one column is logged with its column index and the loop goes
					// on. If it happens before the write-back, the cell keeps its old text.
					Debug.LogError(MotionPlatformData.excelName + "文件中第" + i + "列变量转换失败：" + e.Message);
					continue;
				}
			}
		}
	}
}
