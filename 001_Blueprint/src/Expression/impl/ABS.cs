/*
 * Built-in absolute value that keeps the argument's numeric kind. The argument tree's ExpType
 * picks a double, float or int branch. Each branch parses the evaluated result's string form, logs
 * and returns null on failure, and otherwise returns Math.Abs of the parsed value.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Expression.api;

namespace Expression.impl
{
    public class ABS : ICustomFunction
    {
        /// <summary>
        /// Result type of the last successful Evaluate. It is null until the first call, so ExpType
        /// reflects the most recent argument rather than a fixed signature.
        /// </summary>
        private Type _expType;

        public Type ExpType
        {
            get => _expType;
            set => _expType = value;
        }

        public object Evaluate(List<ExpressionTree> args)
        {
            if (args[0].ExpType == typeof(double))
            {
                var value = 0d;
                try
                {
                    value = double.Parse(args[0].Evaluate().ToString());
                }
                catch
                {
                    Debug.LogError("错误>>>ABS函数中不能填写类型为" + args[0].ExpType.ToString() + "的参数！");
                    return null;
                }
                _expType = typeof(double);
                return Math.Abs(value);
            }
            else if (args[0].ExpType == typeof(float))
            {
                var value = 0f;
                try
                {
                    value = float.Parse(args[0].Evaluate().ToString());
                }
                catch
                {
                    Debug.LogError("错误>>>ABS函数中不能填写类型为" + args[0].ExpType.ToString() + "的参数！");
                    return null;
                }
                _expType = typeof(float);
                return Math.Abs(value);
            }
            else
            {
                // Every type other than double or float ends up here and must parse as an int. For
                // example, a value above int range fails to parse and returns null.
                var value = 0;
                try
                {
                    // Math.Abs(int.MinValue) throws OverflowException because its positive
                    // counterpart does not fit in an int, so it runs inside the try as well.
                    value = Math.Abs(int.Parse(args[0].Evaluate().ToString()));
                }
                catch
                {
                    Debug.LogError("错误>>>ABS函数中不能填写类型为" + args[0].ExpType.ToString() + "的参数！");
                    return null;
                }
                _expType = typeof(int);
                return value;
            }
        }

        public int ParameterNumber()
        {
            return 1;
        }
    }
}
