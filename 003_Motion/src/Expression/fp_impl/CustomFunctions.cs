/*
 * Process-wide registry of named custom functions, keyed by the lower-cased name, so lookups
 * ignore case; the first function registered under a name stays.
 */
using System;
using System.Collections.Generic;
using Expression.fp_api;

namespace Expression.fp_impl
{
    public class CustomFunctions
    {
        //自定义函数字典
        private static Dictionary<string, ICustomFunction> _functionDic = new Dictionary<string, ICustomFunction>();


        /// <summary>
        /// 将函数添加到自定义函数字典
        /// </summary>
        /// <param name="function_id">函数注册名</param>
        /// <param name="function">函数</param>
        public static void Add(string function_id, ICustomFunction function)
        {
            // A second Add under a name that differs only in case is ignored silently: "Max" then
            // "MAX" keeps the first.
            if (!_functionDic.ContainsKey(function_id.ToLower()))
            {
                _functionDic.Add(function_id.ToLower(), function);
            }
        }

        /// <summary>
        /// 判断函数是否已注册
        /// </summary>
        /// <param name="function_id">函数注册名</param>
        /// <returns>是/否函数已注册</returns>
        public static bool IsValid(string function_id)
        {
            // A null name throws NullReferenceException when ToLower is called.
            if (_functionDic.ContainsKey(function_id.ToLower()))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 根据函数id查找已注册的函数
        /// </summary>
        /// <param name="function_id">函数注册名</param>
        /// <returns></returns>
        public static ICustomFunction Find(string function_id)
        {
            // Returns null rather than throwing for an unregistered name.
            if (_functionDic.ContainsKey(function_id.ToLower()))
            {
                return _functionDic[function_id.ToLower()];
            }
            return null;
        }
    }
}
