/*
 * Converts text to a boxed double, with empty text giving 0.0; Double.Parse accepts exponent forms
 * such as "1e3" and uses the current culture's decimal separator.
 */
using System;
using UnityEngine;

namespace Blueprint.framework.impl
{
    // 输入类型的返回是Object类型，但是在程序中也存储着类型Type
    [Blueprint.XmlClass("Blueprint.framework.impl.SystemDouble", "蓝图☆系统☆double")]
    public class SystemDouble : IExtensionVariable
    {
        public Type VarType
        {
            get { return typeof(Double); }
        }

        public object InitValue(string value_str, ref bool is_right, ref string error_info)
        {
            object obj = null;
            if (value_str == "")
            {
                obj = Double.Parse("0");
            }
            else
            {
                try
                {
                    // Text that is not a number, such as "abc", is caught and reported through
                    // is_right and error_info, with a null result.
                    obj = Double.Parse(value_str);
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
