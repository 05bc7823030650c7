/*
 * Converts text to a boxed decimal, with empty text giving zero; parsing follows the current
 * culture's decimal separator, and any failure sets is_right to false and leaves null.
 */
using System;
using UnityEngine;

namespace Blueprint.framework.impl
{
    [Blueprint.XmlClass("Blueprint.framework.impl.SystemDecimal", "蓝图☆系统☆decimal")]
    public class SystemDecimal : IExtensionVariable
    {
        public Type VarType
        {
            get { return typeof(Decimal); }
        }

        public object InitValue(string value_str, ref bool is_right, ref string error_info)
        {
            object obj = null;
            if (value_str == "")
            {
                obj = Decimal.Parse("0");
            }
            else
            {
                try
                {
                    // Values beyond about plus or minus 7.9e28 throw OverflowException, which ends
                    // in the same catch as bad text.
                    obj = Decimal.Parse(value_str);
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
