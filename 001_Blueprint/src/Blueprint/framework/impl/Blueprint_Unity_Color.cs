/*
 * Converts a configuration string into a Color through Motion_Compute.ColorConversion and returns
 * it boxed; "null", "none" or empty give null without touching is_right.
 */
using System;
using UnityEngine;
using Blueprint.framework.impl;

namespace Blueprint.framework.impl {
	public class Blueprint_Unity_Color : IExtensionVariable
	{
		public Type VarType {
			get {
				return typeof(UnityEngine.Color);
			}
		}
		
		public object InitValue (string value_str, ref bool is_right, ref string error_info)
		{
			object o = null;
			
			if(value_str.ToLower() == "null" || value_str.ToLower() == "none" || value_str == ""){
				o = null;
			} else {
				Color color = Motion.MotionPlatform.Motion_Compute.ColorConversion(value_str,ref is_right);
				
				// ColorConversion reports failure through is_right; only then is error_info
				// filled, and null is returned.
				if(!is_right)
				{
					error_info = "Type: " + VarType.ToString() + ", 值: " + value_str + "，Color类型值格式错误，转化错误！";
				}
				else
				{
					o = color;
				}
			}
			
			return o;
		}
	}
}
