/*
 * Converts text to a boxed sbyte; unlike most numeric converters here it has no default for empty
 * text, so "" fails.
 */
using System;
using UnityEngine;

namespace Blueprint.framework.impl
{
    // 输入类型的返回是Object类型，但是在程序中也存储着类型Type
    [Blueprint.XmlClass("Blueprint.framework.impl.SystemSByte", "蓝图☆系统☆sbyte")]
    public class SystemSByte : IExtensionVariable
    {
        public Type VarType
        {
            get { return typeof(SByte); }
        }

        public object InitValue(string value_str, ref bool is_right, ref string error_info)
        {
            object obj = null;
            try
            {
                // The range is -128 to 127; "128" overflows and is reported the same way as bad
                // text.
                obj = SByte.Parse(value_str);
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
