/*
 * Loads a Material by its Resources path for a configuration string; "null", "none" or empty give
 * null.
 */
using System;
using UnityEngine;
using Blueprint.framework.impl;

namespace Blueprint.framework.impl {
	public class Blueprint_Unity_Material : IExtensionVariable
	{
		public Type VarType {
			get {
				return typeof(UnityEngine.Material);
			}
		}

		public object InitValue (string value_str, ref bool is_right, ref string error_info)
		{
			object o = null;
			
			if(value_str.ToLower() == "null" || value_str.ToLower() == "none" || value_str == ""){
				o = null;
			} else {
				// The path is relative to a Resources folder and has no extension; a missing
				// asset, or one of another type, becomes null through the as cast and triggers the
				// error.
				Material material = Resources.Load(value_str) as Material;
				
				if(material != null)
				{
					o = material;
				}
				else
				{
					is_right = false;
					error_info = "Type: " + VarType.ToString() + ", 值: " + value_str + "，Material类型值格式错误，转化错误！";
				}
			}
			
			return o;
		}
	}
}
