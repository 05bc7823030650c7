/* 文件名：NotBool
 * 文件功能描述：自定义状态表达式的布尔取反
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Blueprint.framework.impl;
using Expression.api;
using Blueprint.framework;

namespace Blueprint.extension.StateExp
{
    /// <summary>
    /// Expression function that returns the logical negation of its single argument.
    /// </summary>
    public class NotBool : ICustomFunction
    {
        public NotBool()
        {
        }
        public Type ExpType
        {
            get { return typeof(bool); }
            // The setter ignores its value, so ExpType always reports bool.
            set { }
        }
        public object Evaluate(List<ExpressionTree> args)
        {
            bool arg1 = false;
            try
            {
                // Goes through the text form of the result. A bool result gives "True" or "False",
                // which bool.Parse accepts, while other text or a null result throws and lands in
                // the catch.
                arg1 = bool.Parse(args[0].Evaluate().ToString());
            }
            catch
            {
                Debug.LogError("错误>>>NotBool函数，需要类型为bool的参数，不能填写类型为" + args[0].ExpType.ToString() + "的参数！");
                // Returns null instead of a bool when the argument cannot be read as bool.
                return null;
            }
            return !arg1;
        }
        public int ParameterNumber()
        {
            return 1;
        }
    }
}
