/*
 * Parses a text of three comma-separated numbers, such as "0,1.5,-2", into a boxed
 * UnityEngine.Vector3, reporting Vector3 as VarType for the input type table. On any problem it
 * returns null, sets is_right to false and writes error_info; it never sets is_right to true.
 */
using System;
using Blueprint.Data;
using UnityEngine;
using UnityEngine.UI;

namespace Blueprint.framework.impl
{
    [Blueprint.XmlClass("Blueprint.framework.impl.Blueprint_Unity_Vector3", "蓝图☆Unity☆Vector3")]
    public class Blueprint_Unity_Vector3 : IExtensionVariable
    {
        public Type VarType
        {
            get { return typeof(Vector3); }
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
            // The part count is checked before parsing: "1,2" or "1,2,3,4" is rejected, and an
            // empty text splits into one part, so it is rejected here too.
            if (value_array.Length != 3)
            {
                is_right = false;
                error_info = "Type: " + VarType + ", 值: " + value_str + "，Vector3类型值格式错误，转化错误！";
                return obj;
            }

            try
            {
                Vector3 v3 = new Vector3(float.Parse(value_array[0]), float.Parse(value_array[1]), float.Parse(value_array[2]));
                obj = v3;
            }
            catch
            {
                is_right = false;
                error_info = "Type: " + VarType + ", 值: " + value_str + "，Vector3类型值格式错误，转化错误，不需要括号（）！";
            }

            return obj;
        }
    }
}
