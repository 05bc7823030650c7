/*
 * Parses a configuration text such as "1.5,2" into a boxed UnityEngine.Vector2, and reports
 * Vector2 as VarType so the input type table files this converter under that type. Errors are
 * never thrown to the caller: is_right is only ever set to false and error_info filled, so the
 * caller must start is_right as true, and the result is then null.
 */
using System;
using Blueprint.Data;
using UnityEngine;
using UnityEngine.UI;

namespace Blueprint.framework.impl
{
    [Blueprint.XmlClass("Blueprint.framework.impl.Blueprint_Unity_Vector2", "蓝图☆Unity☆Vector2")]
    public class Blueprint_Unity_Vector2 : IExtensionVariable
    {
        public Type VarType
        {
            get { return typeof(Vector2); }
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
            // ASCII and full-width commas both separate the parts, so "1，2" parses like "1,2";
            // brackets are not stripped, so "(1,2)" fails in float.Parse.
            string[] value_array = value_str.Split(new char[] {',', '，'});
            if (value_array.Length != 2)
            {
                is_right = false;
                error_info = "Type: " + VarType + ", 值: " + value_str + "，Vector2类型值格式错误，转化错误！";
                return obj;
            }

            try
            {
                Vector2 v2 = new Vector2(float.Parse(value_array[0]), float.Parse(value_array[1]));
                obj = v2;
            }
            catch
            {
                is_right = false;
                error_info = "Type: " + VarType + ", 值: " + value_str + "，Vector2类型值格式错误，转化错误，不需要括号（）！";
            }

            return obj;
        }
    }
}
