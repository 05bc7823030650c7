/*
 * Built-in random number between two bounds. If either argument tree is typed double or float,
 * both bounds are parsed as doubles and a uniform double is returned. Otherwise both are parsed as
 * ints and an int is returned. Parse failures are logged and give null.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Expression.api;

namespace Expression.impl
{
    public class RANDOM : ICustomFunction
    {
        /// <summary>
        /// Each successful Evaluate sets this to double or int, matching the branch it took; it is
        /// null before the first call.
        /// </summary>
        private Type _expType;
        /// <summary>
        /// One generator per RANDOM instance, reused across calls so that successive results keep
        /// advancing the same sequence.
        /// </summary>
        private System.Random _random;

        public Type ExpType
        {
            get => _expType;
            set => _expType = value;
        }
        
        public RANDOM()
        {
            _random = new System.Random();
        }
        
        public object Evaluate(List<ExpressionTree> args)
        {
            if (args[0].ExpType == typeof(double) || args[0].ExpType == typeof(float) ||
                args[1].ExpType == typeof(double) || args[1].ExpType == typeof(float))
            {
                var arg1 = 0d;
                try
                {
                    arg1 = double.Parse(args[0].Evaluate().ToString());
                }
                catch
                {
                    Debug.LogError("错误>>>RANDOM函数中不能填写类型为" + args[0].ExpType.ToString() + "的参数！");
                    return null;
                }
                var arg2 = 0d;
                try
                {
                    arg2 = double.Parse(args[1].Evaluate().ToString());
                }
                catch
                {
                    Debug.LogError("错误>>>RANDOM函数中不能填写类型为" + args[1].ExpType.ToString() + "的参数！");
                    return null;
                }
                _expType = typeof(double);
                // NextDouble lies in [0, 1), so the result runs from arg1 up to but excluding
                // arg2; with bounds 2 and 5, a draw of 0.5 gives 3.5. If arg1 exceeds arg2, the
                // result falls in (arg2, arg1] instead.
                return _random.NextDouble() * (arg2 - arg1) + arg1;
            }
            else
            {
                var arg1 = 0;
                try
                {
                    arg1 = int.Parse(args[0].Evaluate().ToString());
                }
                catch
                {
                    Debug.LogError("错误>>>RANDOM函数中不能填写类型为" + args[0].ExpType.ToString() + "的参数！");
                    return null;
                }
                var arg2 = 0;
                try
                {
                    arg2 = int.Parse(args[1].Evaluate().ToString());
                }
                catch
                {
                    Debug.LogError("错误>>>RANDOM函数中不能填写类型为" + args[1].ExpType.ToString() + "的参数！");
                    return null;
                }
                _expType = typeof(int);
                // Random.Next includes arg1 and excludes arg2, so bounds 1 and 4 yield 1, 2 or 3.
                // Equal bounds return arg1, and arg1 greater than arg2 throws
                // ArgumentOutOfRangeException.
                return _random.Next(arg1, arg2);
            }
        }

        public int ParameterNumber()
        {
            return 2;
        }
    }
}
