/*
 * Converts text to a boxed uint (UInt32), with empty text giving 0; negative text such as "-1",
 * and anything above 4294967295, fails and leaves null with is_right set to false.
 */
using System;
using UnityEngine;

namespace Blueprint.framework.impl
{
    // 输入类型的返回是Object类型，但是在程序中也存储着类型Type
    [Blueprint.XmlClass("Blueprint.framework.impl.SystemUInt", "蓝图☆系统☆uint")]
    public class SystemUInt : IExtensionVariable
    {
        public Type VarType
        {
            get { return typeof(UInt32); }
        }

        public object InitValue(string value_str, ref bool is_right, ref string error_info)
        {
            object obj = null;
            if (value_str == "")
            {
                obj = uint.Parse("0");
            }
            else
            {
                try
                {
                    // A leading plus sign and surrounding spaces are accepted, so " +7" gives 7.
                    obj = UInt32.Parse(value_str);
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
