/*
 * Resolves a configuration string to a GameObject in the scene. "null", "none" or empty give null;
 * any other string is looked up as a path, and a failed lookup sets is_right to false and fills
 * error_info.
 */
using System;
using UnityEngine;
using Blueprint.framework.impl;

namespace Blueprint.framework.impl {
	public class Blueprint_Unity_GameObject : IExtensionVariable
	{
		public Type VarType {
			get {
				return typeof(UnityEngine.GameObject);
			}
		}

		public object InitValue (string value_str, ref bool is_right, ref string error_info)
		{
			object o = null;
			
			if(value_str.ToLower() == "null" || value_str.ToLower() == "none" || value_str == ""){
				o = null;
			} else {
				GameObject found = FindGameObject(value_str);
				
				if(found != null)
				{
					o = found;
				}
				else
				{
					is_right = false;
					error_info = "Type: " + VarType.ToString() + ", 值: " + value_str + "，GameObject类型值格式错误，找不到指定对象！";
				}
			}
			
			return o;
		}

        /// <summary>
        /// Walks a '/'- or '.'-separated path: the first non-empty segment through GameObject.Find,
        /// which sees only active objects, and each later segment through Transform.Find on the
        /// previous object. For "UI.Menu" that is Find("UI") and then its child "Menu".
        /// </summary>
        public static GameObject FindGameObject(string name)
        {
			GameObject go = null;
			string[] str = name.Split(new char[]{'/','.'});
			
			if(str.Length > 1)
			{
				for(int i=0;i<str.Length;i++)
				{
					str[i]=str[i].Trim();
					if(str[i] == "")
						continue;
					if(go == null)
					{
						go = GameObject.Find(str[i]);
						if(go == null)
							return null;
					}
					else
					{
						Transform tran=go.transform.Find(str[i]);
						if(tran == null)
							return null;
						go=tran.gameObject;
					}
				}
			}
			else
			{
				// A single segment is passed to GameObject.Find as given.
				return GameObject.Find(name);
			}
			return go;
		}
	}
}
