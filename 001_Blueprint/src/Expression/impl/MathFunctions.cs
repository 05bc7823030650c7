/*
 * Built-in math functions that FunctionCall looks up from the function name through
 * CustomFunctions.Find; each one reports a double result type and its argument limit. Evaluate
 * receives the argument subtrees from FunctionExpression, evaluates each one and parses its
 * ToString text as a double, so any value that prints as a number works. If that conversion fails,
 * the function logs through Unity's Debug.LogError and returns null instead of a number. Results
 * come straight from System.Math, so out-of-domain inputs give NaN or infinities rather than
 * errors.
 */
using System.Collections.Generic;
using UnityEngine;

using Expression.api;

namespace Expression.impl
{
    public class SIN : ICustomFunction
    {
        /// <summary>
        /// The setter ignores its value, so the reported type is always double.
        /// </summary>
        public System.Type ExpType { get { return typeof(double); } set { } }

        public object Evaluate(List<ExpressionTree> args)
        {
            //常量在reLocate时还是常量0，值是需要点击修改窗口的时候才会修改到的
            double x = 0;

            try
            {
                // Parsing the printed form turns an int 2 or a string "2" into 2.0, while a bool
                // prints as True and fails to parse.
                x = double.Parse(args[0].Evaluate().ToString());
            }
            catch
            {
                Debug.LogError("错误>>>Sin函数中不能填写类型为" + args[0].ExpType.ToString() + "的参数！");
                // The message goes only to the Unity console; nothing is added to the parser's
                // error list.
                return null;
            }

            // Math.Sin works in radians, so SIN(3.14159265) is close to 0.
            return System.Math.Sin(x);
        }

        /// <summary>
        /// FunctionCall rejects calls with more arguments than this number.
        /// </summary>
        public int ParameterNumber()
        {
            //限定参数个数为1个
            return 1;
        }
    }

    public class ASIN : ICustomFunction
    {
        public System.Type ExpType { get { return typeof(double); } set { } }

        public object Evaluate(List<ExpressionTree> args)
        {
            //常量在reLocate时还是常量0，值是需要点击修改窗口的时候才会修改到的
            double x = 0;

            try
            {
                x = double.Parse(args[0].Evaluate().ToString());
            }
            catch
            {
                Debug.LogError("错误>>>Sin函数中不能填写类型为" + args[0].ExpType.ToString() + "的参数！");
                return null;
            }

            // Math.Asin returns NaN outside [-1, 1] and otherwise a result in radians.
            return System.Math.Asin(x);
        }

        public int ParameterNumber()
        {
            //限定参数个数为1个
            return 1;
        }
    }

    public class COS : ICustomFunction
    {
        public System.Type ExpType { get { return typeof(double); } set { } }

        public object Evaluate(List<ExpressionTree> args)
        {
            //常量在reLocate时还是常量0，值是需要点击修改窗口的时候才会修改到的
            double x = 0;

            try
            {
                x = double.Parse(args[0].Evaluate().ToString());
            }
            catch
            {
                Debug.LogError("错误>>>Cos函数中不能填写类型为" + args[0].ExpType.ToString() + "的参数！");
                return null;
            }

            return System.Math.Cos(x);
        }

        public int ParameterNumber()
        {
            //限定参数个数为1个
            return 1;
        }
    }

    public class ACOS : ICustomFunction
    {
        public System.Type ExpType { get { return typeof(double); } set { } }

        public object Evaluate(List<ExpressionTree> args)
        {
            //常量在reLocate时还是常量0，值是需要点击修改窗口的时候才会修改到的
            double x = 0;

            try
            {
                x = double.Parse(args[0].Evaluate().ToString());
            }
            catch
            {
                Debug.LogError("错误>>>Cos函数中不能填写类型为" + args[0].ExpType.ToString() + "的参数！");
                return null;
            }

            // Math.Acos also returns NaN for inputs outside [-1, 1].
            return System.Math.Acos(x);
        }

        public int ParameterNumber()
        {
            //限定参数个数为1个
            return 1;
        }
    }

    public class TAN : ICustomFunction
    {
        public System.Type ExpType { get { return typeof(double); } set { } }

        public object Evaluate(List<ExpressionTree> args)
        {
            //常量在reLocate时还是常量0，值是需要点击修改窗口的时候才会修改到的
            double x = 0;

            try
            {
                x = double.Parse(args[0].Evaluate().ToString());
            }
            catch
            {
                Debug.LogError("错误>>>Tan函数中不能填写类型为" + args[0].ExpType.ToString() + "的参数！");
                return null;
            }

            // Near odd multiples of pi/2, Math.Tan returns very large values instead of failing.
            return System.Math.Tan(x);
        }

        public int ParameterNumber()
        {
            //限定参数个数为1个
            return 1;
        }
    }

    public class ATAN : ICustomFunction
    {
        public System.Type ExpType { get { return typeof(double); } set { } }

        public object Evaluate(List<ExpressionTree> args)
        {
            //常量在reLocate时还是常量0，值是需要点击修改窗口的时候才会修改到的
            double x = 0;

            try
            {
                x = double.Parse(args[0].Evaluate().ToString());
            }
            catch
            {
                Debug.LogError("错误>>>Atan函数中不能填写类型为" + args[0].ExpType.ToString() + "的参数！");
                return null;
            }

            // Math.Atan returns radians in the range [-pi/2, pi/2].
            return System.Math.Atan(x);
        }

        public int ParameterNumber()
        {
            //限定参数个数为1个
            return 1;
        }
    }

    public class POW : ICustomFunction
    {
        public System.Type ExpType { get { return typeof(double); } set { } }

        public object Evaluate(List<ExpressionTree> args)
        {
            //常量在reLocate时还是常量0，值是需要点击修改窗口的时候才会修改到的
            double x = 0;

            try
            {
                // Both arguments are converted separately, and a failure in either one returns
                // null before Math.Pow is called; POW(2, 10) gives 1024.
                x = double.Parse(args[0].Evaluate().ToString());
            }
            catch
            {
                Debug.LogError("错误>>>Pow函数中不能填写类型为" + args[0].ExpType.ToString() + "的参数！");
                return null;
            }

            double y = 0;

            try
            {
                y = double.Parse(args[1].Evaluate().ToString());
            }
            catch
            {
                Debug.LogError("错误>>>Pow函数中不能填写类型为" + args[1].ExpType.ToString() + "的参数！");
                return null;
            }

            return System.Math.Pow(x,y);


        }

        /// <summary>
        /// This is the upper bound FunctionCall enforces, so POW(1, 2, 3) is rejected at parse
        /// time.
        /// </summary>
        public int ParameterNumber()
        {
            //限定参数个数为2个
            return 2;
        }
    }

    public class LN : ICustomFunction
    {
        public System.Type ExpType { get { return typeof(double); } set { } }

        public object Evaluate(List<ExpressionTree> args)
        {
            //常量在reLocate时还是常量0，值是需要点击修改窗口的时候才会修改到的
            double x = 0;

            try
            {
                x = double.Parse(args[0].Evaluate().ToString());
            }
            catch
            {
                Debug.LogError("错误>>>ln对数函数中不能填写类型为" + args[0].ExpType.ToString() + "的参数！");
                return null;
            }

            // Natural logarithm: LN(0) gives negative infinity and a negative argument gives NaN.
            return System.Math.Log(x);
        }

        public int ParameterNumber()
        {
            //限定参数个数为1个
            return 1;
        }
    }

    public class LG : ICustomFunction
    {
        public System.Type ExpType { get { return typeof(double); } set { } }

        public object Evaluate(List<ExpressionTree> args)
        {
            //常量在reLocate时还是常量0，值是需要点击修改窗口的时候才会修改到的
            double x = 0;

            try
            {
                x = double.Parse(args[0].Evaluate().ToString());
            }
            catch
            {
                Debug.LogError("错误>>>lg对数函数中不能填写类型为" + args[0].ExpType.ToString() + "的参数！");
                return null;
            }

            // Base-10 logarithm: LG(100) gives 2, with the same zero and negative cases as LN.
            return System.Math.Log10(x);
        }

        public int ParameterNumber()
        {
            //限定参数个数为1个
            return 1;
        }
    }
}
