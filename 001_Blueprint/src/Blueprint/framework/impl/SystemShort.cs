/*
 * Converts text to a boxed short (Int16), with empty text giving 0; on failure the result is null,
 * is_right is set to false and error_info shows the value.
 */
using System;
using UnityEngine;

namespace Blueprint.framework.impl
{
    // 输入类型的返回是Object类型，但是在程序中也存储着类型Type
    [Blueprint.XmlClass("Blueprint.framework.impl.SystemShort", "蓝图☆系统☆short")]
    public class SystemShort : IExtensionVariable
    {
        public Type VarType
        {
            get { return typeof(Int16); }
        }

        public object InitValue(string value_str, ref bool is_right, ref string error_info)
        {
            object obj = null;
            if (value_str == "")
            {
                obj = short.Parse("0");
            }
            else
            {
                try
                {
                    // Only -32768 to 32767 fits, so "40000" throws OverflowException and lands in
                    // the catch.
                    obj = Int16.Parse(value_str);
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
