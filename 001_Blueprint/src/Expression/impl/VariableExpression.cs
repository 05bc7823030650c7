/*
 * Expression node that reads a Variable at evaluation time, so each Evaluate sees the variable's
 * current value and type. The ExpType setter does nothing.
 */
using System;
using Expression.api;

namespace Expression.impl
{
    public class VariableExpression : ExpressionTree
    {
        private Variable _value;
        public System.Type ExpType { get => _value.ExpType; set { } }

        public VariableExpression (Variable value)
        {
            this._value = value;
        }

        public object Evaluate()
        {
            return _value.GetValue ();
        }

        public override String ToString ()
        {
            return _value.GetName ();
        }

        /// <summary>
        /// The clone shares the same Variable object, so later value changes show in both.
        /// </summary>
        public ExpressionTree Clone () {
            return new VariableExpression (_value) { ExpType = ExpType };
        }
    }
}
