/*
 * Resolves a configuration string to a Collider2D: sentinel strings give null, and any other
 * string is found as a scene path and must carry a Collider2D. Failure sets is_right to false with
 * a message and returns null.
 */
using System;
using UnityEngine;
using Blueprint.framework.impl;

namespace Blueprint.framework.impl {
	public class Blueprint_Unity_Collider2D : IExtensionVariable
	{
		public Type VarType {
			get {
				return typeof(UnityEngine.Collider2D);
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
                    // A 3D Collider on the object does not count; only a Collider2D component
                    // matches.
                    if (found.GetComponent<Collider2D>() != null)
    				{
                        o = found.GetComponent<Collider2D>();
    				}
    				else
    				{
    					is_right = false;
                        error_info = "Type: " + VarType.ToString() + ", 值: " + value_str + "，Collider2D类型值格式错误，指定对象上没有Collider2D组件！";
    				}
				}
				else
				{
					is_right = false;
					error_info = "Type: " + VarType.ToString() + ", 值: " + value_str + "，Collider2D类型值格式错误，找不到指定对象！";
				}
			}
			
			return o;
		}
		
		/// <summary>
		/// Same path walk as the 3D collider lookup: segments split on '/' or '.', blanks skipped,
		/// the first found by GameObject.Find and the rest as children, so "Root/Child" means
		/// Root's child named Child.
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
				return GameObject.Find(name);
			}
			return go;
		}
	}
}
