/*
 * Built-in two-argument logarithm. It evaluates both argument trees, converts each result to a
 * double through its string form, and returns Math.Log(first, second), which is the first argument
 * taken in the base of the second; LOG(8, 2) gives 3.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Expression.api;

namespace Expression.impl
{
    public class LOG : ICustomFunction
    {
        public Type ExpType
        {
            get => typeof(double);
            set { }
        }

        /// <summary>
        /// An argument that cannot be parsed as a double is logged with its type and makes the call
        /// return null instead of throwing. A null result from the argument counts as unparsable,
        /// because its ToString call fails inside the try.
        /// </summary>
        public object Evaluate(List<ExpressionTree> args)
        {
            double arg1 = 0;
            try
            {
                arg1 = double.Parse(args[0].Evaluate().ToString());
            }
            catch
            {
                Debug.LogError("错误>>>Log函数中不能填写类型为" + args[0].ExpType.ToString() + "的参数！");
                return null;
            }
            double arg2 = 0;
            try
            {
                arg2 = double.Parse(args[1].Evaluate().ToString());
            }
            catch
            {
                Debug.LogError("错误>>>Log函数中不能填写类型为" + args[1].ExpType.ToString() + "的参数！");
                return null;
            }
            return Math.Log(arg1,arg2);
        }

        public int ParameterNumber()
        {
            return 2;
        }
    }
}
