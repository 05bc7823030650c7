/*
 * Converts text to a boxed ulong (UInt64), with empty text giving 0; any negative value fails, as
 * does one above 18446744073709551615, leaving null with is_right set to false.
 */
using System;
using UnityEngine;

namespace Blueprint.framework.impl
{
    // 输入类型的返回是Object类型，但是在程序中也存储着类型Type
    [Blueprint.XmlClass("Blueprint.framework.impl.SystemULong", "蓝图☆系统☆ulong")]
    public class SystemULong : IExtensionVariable
    {
        public Type VarType
        {
            get { return typeof(UInt64); }
        }

        public object InitValue(string value_str, ref bool is_right, ref string error_info)
        {
            object obj = null;
            if (value_str == "")
            {
                obj = ulong.Parse("0");
            }
            else
            {
                try
                {
                    // FormatException and OverflowException end in the same catch, with the same
                    // message.
                    obj = UInt64.Parse(value_str);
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
