/*
 * Loads a Sprite by its Resources path for a configuration string; "null", "none" or empty give
 * null.
 */
using System;
using UnityEngine;
using Blueprint.framework.impl;

namespace Blueprint.framework.impl {
	public class Blueprint_Unity_Sprite : IExtensionVariable
	{
		public Type VarType {
			get {
				return typeof(UnityEngine.Sprite);
			}
		}
		
		public object InitValue (string value_str, ref bool is_right, ref string error_info)
		{
			object o = null;
			
			if(value_str.ToLower() == "null" || value_str.ToLower() == "none" || value_str == ""){
				o = null;
			} else {
				// Passing typeof(Sprite) makes Resources.Load return an asset of that type at the
				// path, or null if there is none, which triggers the error.
				Sprite sprite = Resources.Load(value_str, typeof(Sprite)) as Sprite;
				
				if(sprite != null)
				{
					o = sprite;
				}
				else
				{
					is_right = false;
					error_info = "Type: " + VarType.ToString() + ", 值: " + value_str + "，Texture类型值格式错误，转化错误！";
				}
			}
			
			return o;
		}
	}
}
