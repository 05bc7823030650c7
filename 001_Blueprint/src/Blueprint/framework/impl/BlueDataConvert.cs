/*
 * Thin wrapper over InputTypeConfig: GetType resolves a type name, and ConvertValue parses a
 * string into that type, returning false when InputTypeConfig clears the flag and leaving any
 * message in error_info.
 */
using System;

namespace Blueprint.framework.impl
{
    public class BlueDataConvert
    {
        static BlueDataConvert()
        {
        }

        public static Type GetType(string type_string)
        {
            return InputTypeConfig.InputTypeGet(type_string);
        }

        public static bool ConvertValue(Type t, string value_string, out object out_value, ref string error_info)
        {
            bool can_convert = true;
            out_value = InputTypeConfig.InitValueGet(t, value_string, ref can_convert, ref error_info);
            return can_convert;
        }
    }
}
