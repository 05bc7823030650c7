/*
 * Parses a text of four comma-separated numbers, such as "0,0,1,1", into a boxed
 * UnityEngine.Vector4, reporting Vector4 as VarType for the input type table. A wrong part count
 * or an unparsable part returns null with is_right set to false and error_info filled.
 */
using System;
using Blueprint.Data;
using UnityEngine;
using UnityEngine.UI;

namespace Blueprint.framework.impl
{
    [Blueprint.XmlClass("Blueprint.framework.impl.Blueprint_Unity_Vector4", "蓝图☆Unity☆Vector4")]
    public class Blueprint_Unity_Vector4 : IExtensionVariable
    {
        public Type VarType
        {
            get { return typeof(Vector4); }
        }

        /// <summary>
        /// 根据字符串转化，生成变量的 实际值
        /// </summary>
        /// <param name="value_str">初始默认值， 字符串</param>
        /// <param name="is_right">是否转化正确  如果不正确在error_info 中存储错误信息</param>
        /// <param name="error_info">转化错误，将错误内容存入这个参数</param>
        /// <returns></returns>
        public object InitValue(string value_str, ref bool is_right, ref string error_info)
        {
            object obj = null;
            string[] value_array = value_str.Split(new char[] {',', '，'});
            if (value_array.Length != 4)
            {
                is_right = false;
                error_info = "Type: " + VarType + ", 值: " + value_str + "，Vector4类型值格式错误，转化错误！";
                return obj;
            }

            try
            {
                // Each part goes through float.Parse with the current culture, so spaces around a
                // number are allowed, but a part like "1.0f" throws and falls into the catch.
                Vector4 v4 = new Vector4(float.Parse(value_array[0]), float.Parse(value_array[1]), float.Parse(value_array[2]),
                    float.Parse(value_array[3]));
                obj = v4;
            }
            catch
            {
                is_right = false;
                error_info = "Type: " + VarType + ", 值: " + value_str + "，Vector4类型值格式错误，转化错误，不需要括号（）！";
            }

            return obj;
        }
    }
}
