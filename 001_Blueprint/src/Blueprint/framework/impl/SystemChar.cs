/*
 * Converts text to a boxed char; Char.Parse needs exactly one character, so "ab" fails, leaving
 * null with is_right set to false and an error message.
 */
using System;
using UnityEngine;

namespace Blueprint.framework.impl
{
    // 输入类型的返回是Object类型，但是在程序中也存储着类型Type
    [Blueprint.XmlClass("Blueprint.framework.impl.SystemChar", "蓝图☆系统☆char")]
    public class SystemChar : IExtensionVariable
    {
        public Type VarType
        {
            get { return typeof(Char); }
        }

        public object InitValue(string value_str, ref bool is_right, ref string error_info)
        {
            object obj = null;
            if (value_str == "") //默认空格
            {
                // Empty text becomes a single space, because Char.Parse would reject it.
                obj = ' ';
            }
            else
            {
                try
                {
                    obj = Char.Parse(value_str);
                }
                catch
                {
                    is_right = false;
                    error_info = "Type: " + VarType + ", 值: " + value_str + "，该变量和类型不匹配，转化错误！";
                }
            }

            return obj;
        }
    }
}
