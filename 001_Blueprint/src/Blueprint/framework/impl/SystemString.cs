/*
 * Returns the text unchanged as the value, so it never fails and never touches is_right or
 * error_info; empty text stays empty.
 */
using System;
using UnityEngine;

namespace Blueprint.framework.impl
{
    // 输入类型的返回是Object类型，但是在程序中也存储着类型Type
    [Blueprint.XmlClass("Blueprint.framework.impl.SystemString", "蓝图☆系统☆string")]
    public class SystemString : IExtensionVariable
    {
        public Type VarType
        {
            get { return typeof(String); }
        }

        public object InitValue(string value_str, ref bool is_right, ref string error_info)
        {
            return value_str;
        }
    }
}
