/*
 * Converts text to a boxed float, with empty text giving 0. It shares the VarType System.Single
 * with SystemFloat, so InputTypeConfig uses only whichever of the two rows comes first as the
 * converter for float.
 */
using System;
using UnityEngine;

namespace Blueprint.framework.impl
{
    // 输入类型的返回是Object类型，但是在程序中也存储着类型Type
    [Blueprint.XmlClass("Blueprint.framework.impl.SystemSingle", "蓝图☆系统☆single")]
    public class SystemSingle : IExtensionVariable
    {
        public Type VarType
        {
            get { return typeof(float); }
        }

        public object InitValue(string value_str, ref bool is_right, ref string error_info)
        {
            object obj = null;
            if (value_str == "")
            {
                obj = float.Parse("0");
            }
            else
            {
                try
                {
                    obj = float.Parse(value_str);
                }
                catch
                {
                    is_right = false;
                    // Unlike in SystemFloat, this message prints VarType, which reads
                    // "System.Single".
                    error_info = "Type: " + VarType + ", 值: " + value_str + "，该变量和类型不匹配，转化错误！";
                }
            }

            return obj;
        }
    }
}
