/*
 * Wraps a StateVariable as an ExpressionTree node: evaluating it reads the variable's current
 * value, and printing it gives the dotted name. The type always comes from the variable and the
 * setter ignores assignments, so a clone shares the same variable and type.
 */
using System;
using Expression.api;

namespace Blueprint.framework.api
{
    public class StateVariableExpression : ExpressionTree
    {
        private StateVariable _value;

        public Type ExpType
        {
            get { return _value.ExpType; }
            set { }
        }

        public StateVariableExpression(StateVariable value)
        {
            this._value = value;
        }

        public object Evaluate()
        {
            return _value.GetValue();
        }

        public override string ToString()
        {
            return _value.GetName();
        }

        public ExpressionTree Clone()
        {
            StateVariableExpression copy = new StateVariableExpression(this._value);
            copy.ExpType = this.ExpType;
            return copy;
        }
    }
}
