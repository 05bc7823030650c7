/*
 * Converts text to a boxed long (Int64), with empty text giving 0; a fraction, or a value outside
 * about plus or minus 9.22e18, fails, setting is_right to false and leaving a null result.
 */
using System;
using UnityEngine;

namespace Blueprint.framework.impl
{
    // 输入类型的返回是Object类型，但是在程序中也存储着类型Type
    [Blueprint.XmlClass("Blueprint.framework.impl.SystemLong", "蓝图☆系统☆long")]
    public class SystemLong : IExtensionVariable
    {
        public Type VarType
        {
            get { return typeof(Int64); }
        }

        public object InitValue(string value_str, ref bool is_right, ref string error_info)
        {
            object obj = null;
            if (value_str == "")
            {
                obj = long.Parse("0");
            }
            else
            {
                try
                {
                    // Int64.Parse accepts surrounding spaces and a leading sign, so " -5 " yields
                    // -5.
                    obj = Int64.Parse(value_str);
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
