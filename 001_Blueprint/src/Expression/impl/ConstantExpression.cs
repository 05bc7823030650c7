/*
 * Holds a literal value together with a declared type, and Evaluate returns that value unchanged.
 * The token constructor turns the lexer's token kind into a .NET type.
 */
using Expression.api;
using System;
using UnityEngine;

namespace Expression.impl
{
    public class ConstantExpression : ExpressionTree
    {
        private object _value;
        public Type ExpType { get; set; }

        /// <summary>
        /// Any token kind other than BOOL, DOUBLE, FLOAT and INTEGER is typed as string. The value
        /// is stored as given, not converted.
        /// </summary>
        public ConstantExpression(object value, Token.TokenType type)
        {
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

        public ConstantExpression(object value, Type type)
        {
            _value = value;
            ExpType = type;
        }

        public object Evaluate()
        {
            return _value;
        }

        /// <summary>
        /// A null value typed as string marks an empty constant. IsEmpty recognises any constant
        /// built that way, not only ones made here.
        /// </summary>
        public static ConstantExpression Empty()
        {
            return new ConstantExpression(null, typeof(string));
        }

        public bool IsEmpty()
        {
            if (ExpType == typeof(string) && _value == null)
            {
                return true;
            }
            return false;
        }

        public override string ToString()
        {
            if (_value != null)
            {
                return _value.ToString();
            }
            return "null";
        }

        /// <summary>
        /// The clone holds the same value object and keeps the declared type.
        /// </summary>
        public ExpressionTree Clone()
        {
            return new ConstantExpression(_value, ExpType);
        }
    }
}
