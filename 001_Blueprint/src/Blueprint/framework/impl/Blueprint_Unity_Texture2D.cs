/*
 * Loads a Texture2D by its Resources path for a configuration string; "null", "none" or empty give
 * null.
 */
using System;
using UnityEngine;
using Blueprint.framework.impl;

namespace Blueprint.framework.impl {
	public class Blueprint_Unity_Texture2D : IExtensionVariable
	{
		public Type VarType {
			get {
				return typeof(UnityEngine.Texture2D);
			}
		}
		
		public object InitValue (string value_str, ref bool is_right, ref string error_info)
		{
			object o = null;
			
			if(value_str.ToLower() == "null" || value_str.ToLower() == "none" || value_str == ""){
				o = null;
			} else {
				// The path is relative to a Resources folder with no extension; a missing asset,
				// or one that is not a Texture2D, becomes null and triggers the error.
				Texture2D texture = Resources.Load(value_str) as Texture2D;
				
				if(texture != null)
				{
					o = texture;
				}
				else
				{
					is_right = false;
					error_info = "Type: " + VarType.ToString() + ", 值: " + value_str + "，Texture2D类型值格式错误，转化错误！";
				}
			}
			
			return o;
		}
	}
}
