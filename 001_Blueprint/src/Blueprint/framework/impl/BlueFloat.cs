/*
 * Named float container that can hold either a stored number or an expression. Once SetExpression
 * is called, every read evaluates the expression again, and nothing in this class clears that
 * mode. Value converts the result to float, while GetValue returns the raw result.
 */
using System;
using Expression.api;
using Blueprint.framework.api;

namespace Blueprint.framework.impl
{
    public class BlueFloat : IBlueVar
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

        public float Value
        {
            get
            {
                if (_isExp)
                {
                    // The expression is evaluated on every read and passed through double to
                    // float.
                    return (float)Convert.ToDouble(_exp.Evaluate());
                }
                else
                {
                    return _value;
                }
            }
            set
            {
                // This always writes the stored field. While an expression is set, reads ignore
                // the field.
                _value = value;
            }
        }
        
        private System.Type _varType = typeof(float);
        private string _name = "";
        private float _value;

        private ExpressionTree _exp;
        private bool _isExp = false;

        public BlueFloat(string name)
        {
            _name = name;
        }

        public BlueFloat() { }

        public BlueFloat(float value)
        {
            _value = value;
        }



        public void SetValue(object value)
        {
            // The object must be a boxed float. A boxed double or int throws InvalidCastException.
            _value = (float)value;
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
                // Returns the raw result of Evaluate, which may not be a float, unlike Value.
                return _exp.Evaluate();
            }
            else
            {
                return _value;
            }
        }


        /// <summary>
        /// Wraps a float literal as an unnamed variable without an expression.
        /// </summary>
        public static implicit operator BlueFloat(float value)
        {
            return new BlueFloat()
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
