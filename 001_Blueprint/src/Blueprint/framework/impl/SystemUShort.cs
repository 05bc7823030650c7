/*
 * Converts text to a boxed ushort (UInt16), with empty text giving 0; the range is 0 to 65535, so
 * "70000" or "-1" fails, returning null with is_right set to false.
 */
using System;
using UnityEngine;

namespace Blueprint.framework.impl
{
    // 输入类型的返回是Object类型，但是在程序中也存储着类型Type
    [Blueprint.XmlClass("Blueprint.framework.impl.SystemUShort", "蓝图☆系统☆ushort")]
    public class SystemUShort : IExtensionVariable
    {
        public Type VarType
        {
            get { return typeof(UInt16); }
        }

        public object InitValue(string value_str, ref bool is_right, ref string error_info)
        {
            object obj = null;
            if (value_str == "")
            {
                obj = UInt16.Parse("0");
            }
            else
            {
                try
                {
                    // UInt16.Parse allows surrounding whitespace but rejects a fraction such as
                    // "1.0".
                    obj = UInt16.Parse(value_str);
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
