/*
 * Resolves a configuration string to the Transform of a scene object. "null", "none" in any case
 * and the empty string give null with is_right untouched. Any other string is walked as a path by
 * FindGameObject, and the found object's transform is returned. A failed lookup sets is_right to
 * false, fills error_info and returns null.
 */
using System;
using UnityEngine;
using Blueprint.framework.impl;

namespace Blueprint.framework.impl {
	public class Blueprint_Unity_Transform : IExtensionVariable
	{
		public Type VarType {
			get{ return typeof(UnityEngine.Transform); }
		}

        public object InitValue(string value_str, ref bool is_right, ref string error_info)
		{
			object o = null;

			// value_str must not be null, because ToLower is called on it.
			if (value_str.ToLower() == "null" || value_str.ToLower() == "none" || value_str == "") {
				o = null;
			} else {
                GameObject found = FindGameObject(value_str);

                if (found != null)
				{
                    // Every GameObject has a Transform, so, unlike the collider converters,
                    // finding the object is the only way this can fail.
                    o = found.transform;
				}
				else
				{
					is_right = false;
                    error_info = "Type: " + VarType.ToString() + ", 值: " + value_str + "，Transform类型值格式错误，找不到指定对象！";
				}
			}

			return o;
		}

        /// <summary>
        /// Splits on '/' and '.' and skips blank segments, so "/Root//Arm" behaves like "Root/Arm".
        /// The first segment is found with GameObject.Find, which sees only active objects; each
        /// later segment is a child of the previous one, found with Transform.Find. Any missing
        /// step returns null.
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
                // No separator: the whole name, untrimmed, goes to GameObject.Find.
                return GameObject.Find(name);
            }
            return go;
        }
	}
}
