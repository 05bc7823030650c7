/*
 * Converts text to a boxed int, with empty text giving 0. int.Parse accepts only whole numbers in
 * range, so "3.5" or "2147483648" fails, leaving null with is_right set to false.
 */
using System;
using UnityEngine;

namespace Blueprint.framework.impl
{
    // 输入类型的返回是Object类型，但是在程序中也存储着类型Type
    [Blueprint.XmlClass("Blueprint.framework.impl.SystemInt", "蓝图☆系统☆int")]
    public class SystemInt : IExtensionVariable
    {
        public Type VarType
        {
            get { return typeof(int); }
        }

        public object InitValue(string value_str, ref bool is_right, ref string error_info)
        {
            object obj = null;
            if (value_str == "")
            {
                obj = int.Parse("0");
            }
            else
            {
                try
                {
                    // Overflow and format errors end in the same bare catch, so the message does
                    // not tell them apart.
                    obj = int.Parse(value_str);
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
