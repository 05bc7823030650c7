/*
 * Converts configuration text to a boxed bool: empty text gives false, Boolean.Parse accepts
 * "true" or "False" in any letter case, and other text such as "1" leaves null, with is_right set
 * to false and an error message.
 */
using System;
using UnityEngine;

namespace Blueprint.framework.impl
{
    [Blueprint.XmlClass("Blueprint.framework.impl.SystemBool", "蓝图☆系统☆bool")]
    public class SystemBool : IExtensionVariable
    {
        public Type VarType
        {
            get { return typeof(Boolean); }
        }

        public object InitValue(string value_str, ref bool is_right, ref string error_info)
        {
            object obj = null;
            if (value_str == "")
            {
                obj = false;
            }
            else
            {
                try
                {
                    obj = Boolean.Parse(value_str);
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
