/*
 * Converts text to a boxed float, with empty text giving 0. Its VarType is the same System.Single
 * that SystemSingle reports, so InputTypeConfig keeps whichever of the two is registered first as
 * the converter for that type.
 */
using System;
using UnityEngine;

namespace Blueprint.framework.impl
{
    // 输入类型的返回是Object类型，但是在程序中也存储着类型Type
    [Blueprint.XmlClass("Blueprint.framework.impl.SystemFloat", "蓝图☆系统☆float")]
    public class SystemFloat : IExtensionVariable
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
                    // The message names the type as "float" instead of printing VarType, which
                    // would read "System.Single".
                    error_info = "Type: float" + ", 值: " + value_str + "，该变量和类型不匹配，转化错误！";
                }
            }

            return obj;
        }
    }
}
