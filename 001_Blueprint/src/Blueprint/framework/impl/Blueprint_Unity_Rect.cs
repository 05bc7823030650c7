/*
 * Parses "x,y,width,height" into a Rect, accepting ASCII or full-width commas; "10,20,100,30"
 * gives a rect at (10,20) that is 100 wide and 30 high.
 */
using System;
using UnityEngine;
using Blueprint.framework.impl;

namespace Blueprint.framework.impl {
	public class Blueprint_Unity_Rect : IExtensionVariable
	{
		public Type VarType {
			get {
				return typeof(UnityEngine.Rect);
			}
		}
		
		public object InitValue (string value_str, ref bool is_right, ref string error_info)
		{
			object o = null;
			string[] strarr = value_str.Split(new char[]{',','，'});
			// There is no "null" or empty case here; those strings split into one part and fail
			// this check.
			if(strarr.Length != 4)
			{
				is_right = false;
				error_info = "Type: " + VarType.ToString() + ", 值: " + value_str + "，Rect类型值格式错误，转化错误！";
			}
			else
			{
				try{
					// float.Parse follows the current culture; a bracketed value such as
					// "(1,2,3,4)" fails on the brackets and lands in the catch.
					Rect rect = new Rect(float.Parse(strarr[0]),float.Parse(strarr[1]),float.Parse(strarr[2]),float.Parse(strarr[3]));
					o = rect;
				}catch{
					is_right = false;
					error_info = "Type: " + VarType.ToString() + ", 值: " + value_str + "，Rect类型值格式错误，转化错误，不需要括号（）！";
				}
			}
			
			return o;
		}
	}
}
