/*
 * Turns a configuration string into a Collider in the scene. "null", "none" in any case and the
 * empty string mean no value. Any other string is resolved by FindGameObject to a GameObject, and
 * its Collider component is taken. On failure the method returns null and reports through is_right
 * and error_info.
 */
using System;
using UnityEngine;
using Blueprint.framework.impl;

namespace Blueprint.framework.impl
{
	public class Blueprint_Unity_Collider : IExtensionVariable
	{
		public Type VarType
		{
			get{ return typeof(UnityEngine.Collider); }
		}
		
		public object InitValue (string value_str, ref bool is_right, ref string error_info)
		{
			object o = null;

			// value_str must not be null, because ToLower is called on it.
			if (value_str.ToLower() == "null" || value_str.ToLower() == "none" || value_str == "") {
				o = null;
			} else {
                // is_right is only ever set to false in this method, so the caller must start it
                // as true.
                GameObject found = FindGameObject(value_str);

                if (found != null)
                {
                    if (found.GetComponent<Collider>() != null)
                    {
                        o = found.GetComponent<Collider>();
                    }
                    else
                    {
                        is_right = false;
                        error_info = "Type: " + VarType.ToString() + ", 值: " + value_str + "，Collider类型值格式错误，指定对象上没有Collider组件！";
                    }
                }
                else
                {
                    is_right = false;
                    error_info = "Type: " + VarType.ToString() + ", 值: " + value_str + "，Collider类型值格式错误，找不到指定对象！";
                }
			}

			return o;
		}

        /// <summary>
        /// Splits on '/' and '.'. The first non-empty segment goes to GameObject.Find, which sees
        /// only active objects, and each later segment is a child lookup with Transform.Find. For
        /// "Canvas/Panel/Button" that is Find("Canvas"), then its child "Panel", then that child's
        /// "Button". Any missing step returns null.
        /// </summary>
        public static GameObject FindGameObject(string name)
        {
            GameObject go = null;
            string[] str = name.Split(new char[] { '/', '.' });

            if (str.Length > 1)
            {
                for (int i = 0; i < str.Length; i++)
                {
                    str[i] = str[i].Trim();
                    if (str[i] == "")
                        continue;
                    if (go == null)
                    {
                        go = GameObject.Find(str[i]);
                        if (go == null)
                            return null;
                    }
                    else
                    {
                        Transform tran = go.transform.Find(str[i]);
                        if (tran == null)
                            return null;
                        go = tran.gameObject;
                    }
                }
            }
            else
            {
                // A name with no separator reaches GameObject.Find untrimmed, so surrounding
                // spaces stay part of it.
                return GameObject.Find(name);
            }
            return go;
        }
	}
}
