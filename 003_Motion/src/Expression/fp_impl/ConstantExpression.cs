/*
 * Leaf node that holds one value and its declared type, taken either from a token kind or from a
 * type already resolved. Evaluate returns the stored value as it is, and a binary parent uses the
 * declared type to choose its result type. A null value with type string counts as empty; Empty
 * builds that pair and IsEmpty tests for it.
 */
using System;
using Expression.fp_api;


namespace Expression.fp_impl
{
    /// <summary>
    /// 常量表达式，值表达式，比如2+1中的2，1，然后a-b中的a，b是常量表达式的值表达式
    /// </summary>
    public class ConstantExpression : ExpressionTree
    {
        //为Expression/Variable添加表达式类型属性，方便判断
        public Type ExpType { get; set; }
        //常量表达式对应的值
        private object _value;
        /// <summary>
        /// 构造器，以值和值类型构造常量表达式，方用于于不符合变量的值表达式，比如2+1中的2，1，是常量表达式的值表达式
        /// </summary>
        /// <param name="value">值</param>
        /// <param name="type">值类型</param>
        public ConstantExpression(object value, Token.TokenType type)
        {
            // Token kinds map to BOOL→bool, DOUBLE→double, FLOAT→float and INTEGER→int; any other
            // kind becomes string.
            _value = value;
            if (type == Token.TokenType.BOOL)
            {
                ExpType = typeof(bool);
            }
            else if (type == Token.TokenType.DOUBLE)
            {
                ExpType = typeof(double);
            }
            else if (type == Token.TokenType.FLOAT)
            {
                ExpType = typeof(float);
            }
            else if (type == Token.TokenType.INTEGER)
            {
                ExpType = typeof(int);
            }
            else
            {
                ExpType = typeof(string);
            }
        }

        /// <summary>
        /// 构造器，以值和变量类型构造常量表达式，方用于于符合变量的值表达式，比如2+a中的a，是常量表达式的值表达式
        /// </summary>
        /// <param name="value">值</param>
        /// <param name="type">执行变量解析后的真实类型</param>
        public ConstantExpression(object value, Type type)
        {
            // Type taken as given, with no check that the value matches it.
            _value = value;
            ExpType = type;
        }

        /// <summary>
        /// 获取表达式对应的值
        /// </summary>
        /// <returns>对应的值</returns>
        public object Evaluate()
        {
            // A null here makes any binary parent evaluate to null.
            return _value;
        }

        /// <summary>
        /// 创建空的空常量表达式
        /// </summary>
        /// <returns>新创建的空常量表达式</returns>
        public static ConstantExpression Empty()
        {
            // The empty marker: null value with string type.
            return new ConstantExpression(null, typeof(string));
        }

        /// <summary>
        /// 判断当前表达式是不是为空
        /// </summary>
        /// <returns>即是/否</returns>
        public bool IsEmpty()
        {
            // Any constant with a null value and string type counts as empty, including one built
            // from a text token with a null value.
            if (ExpType == typeof(string) && _value == null)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 通过调用值的ToString方法得到该表达式的字符表达
        /// </summary>
        /// <returns>表达式的字符表达</returns>
        public override string ToString()
        {
            // Prints "null" rather than throwing when there is no value.
            if (_value != null)
            {
                return _value.ToString();
            }
            else
            {
                return "null";
            }
            
        }

        /// <summary>
        /// 递归创建常量表达式
        /// </summary>
        /// <returns>新创建的常量表达式</returns>
        public ExpressionTree Clone()
        {
            // The copy holds the same value object, not a deep copy.
            return new ConstantExpression(_value , ExpType);
        }
    }
}
