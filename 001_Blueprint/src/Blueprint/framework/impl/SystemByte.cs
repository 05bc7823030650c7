/*
 * Converts text to a boxed byte and has no default for empty text, so "" fails just like "abc".
 */
using System;
using UnityEngine;

namespace Blueprint.framework.impl
{
    // 输入类型的返回是Object类型，但是在程序中也存储着类型Type
    [Blueprint.XmlClass("Blueprint.framework.impl.SystemByte", "蓝图☆系统☆byte")]
    public class SystemByte : IExtensionVariable
    {
        public Type VarType
        {
            get { return typeof(Byte); }
        }

        public object InitValue(string value_str, ref bool is_right, ref string error_info)
        {
            object obj = null;
            try
            {
                // Only 0 to 255 fits; "256" or "-1" throws an OverflowException, which the catch
                // below handles like a format error.
                obj = Byte.Parse(value_str);
            }
            catch
            {
                is_right = false;
                error_info = "Type: " + VarType + ", 值: " + value_str + "，该变量和类型不匹配，转化错误！";
            }

            return obj;
        }
    }
}
