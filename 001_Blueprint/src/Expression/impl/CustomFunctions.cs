/*
 * Keeps a process-wide static registry of custom functions keyed by lower-cased id, so
 * registration and lookups ignore case.
 */
using System;
using System.Collections.Generic;
using Expression.api;

namespace Expression.impl
{
    public class CustomFunctions
    {
        private static Dictionary<string, ICustomFunction> _functionDic = new Dictionary<string, ICustomFunction>();

        /// <summary>
        /// A second registration of the same id, in any case, is ignored, so the first function
        /// wins. A null id throws when ToLower is called.
        /// </summary>
        public static void Add(string function_id, ICustomFunction function)
        {
            if (!_functionDic.ContainsKey(function_id.ToLower()))
            {
                _functionDic.Add(function_id.ToLower(), function);
            }
        }

        public static bool IsValid(string function_id)
        {
            if (_functionDic.ContainsKey(function_id.ToLower()))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns null rather than throwing when no function has this id.
        /// </summary>
        public static ICustomFunction Find(string function_id)
        {
            if (_functionDic.ContainsKey(function_id.ToLower()))
            {
                return _functionDic[function_id.ToLower()];
            }
            return null;
        }
    }
}
