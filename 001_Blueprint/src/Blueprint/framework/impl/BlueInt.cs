/*
 * Named int container that holds either a stored number or an expression. After SetExpression,
 * every read evaluates the expression and the stored field is ignored. Value converts the result
 * to int, while GetValue returns it unchanged.
 */
using System;
using Expression.api;
using Blueprint.framework.api;

namespace Blueprint.framework.impl
{
    public class BlueInt : IBlueVar
    {
        public System.Type VarType
        {
            get { return _varType; }
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public int Value
        {
            get
            {
                if (_isExp)
                {
                    // If the expression gives a double, Convert.ToInt32 rounds to the nearest
                    // integer with halves going to even, so 2.5 gives 2 and 3.5 gives 4.
                    return Convert.ToInt32(_exp.Evaluate());
                }
                else
                {
                    return _value;
                }
            }
            set
            {
                _value = value;
            }
        }
        
        private System.Type _varType = typeof(int);
        private string _name = "";
        private int _value = 0;

        private ExpressionTree _exp;
        private bool _isExp = false;

        public BlueInt(string name)
        {
            _name = name;
        }

        public BlueInt() { }



        public void SetValue(object value)
        {
            // The object must be a boxed int. A boxed long or float throws InvalidCastException.
            _value = (int)value;
        }


        public void SetExpression(ExpressionTree exp)
        {
            _isExp = true;
            _exp = exp;
        }


        public object GetValue()
        {
            if (_isExp)
            {
                // Returns the raw result of Evaluate, which may not be an int.
                return _exp.Evaluate();
            }
            else
            {
                return _value;
            }
        }


        /// <summary>
        /// Wraps an int literal as an unnamed variable without an expression.
        /// </summary>
        public static implicit operator BlueInt(int value)
        {
            return new BlueInt()
            {
                _value = value
            };
        }

        public override string ToString()
        {
            if (_isExp)
            {
                return _exp.Evaluate().ToString();
            }
            else
            {
                return _value.ToString();
            }
        }
    }
}
