/*
 * Built-in one-argument square root. It evaluates the argument tree and parses its string form as
 * a double, logging and returning null when that fails; otherwise it returns Math.Sqrt, so SQRT(9)
 * gives 3 and a negative argument gives NaN.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Expression.api;

namespace Expression.impl
{
    public class SQRT : ICustomFunction
    {
        public Type ExpType
        {
            get => typeof(double);
            set { }
        }

        public object Evaluate(List<ExpressionTree> args)
        {
            double arg = 0;
            try
            {
                arg = double.Parse(args[0].Evaluate().ToString());
            }
            catch
            {
                Debug.LogError("错误>>>Sqrt函数中不能填写类型为" + args[0].ExpType.ToString() + "的参数！");
                return null;
            }
            return Math.Sqrt(arg);
        }

        public int ParameterNumber()
        {
            return 1;
        }
    }
}
