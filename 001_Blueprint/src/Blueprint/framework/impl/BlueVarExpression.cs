/*
 * Wraps an IBlueVar so a script variable can stand as a node in an ExpressionTree. Evaluate reads
 * the variable's value again on every call rather than caching it. The reported type always comes
 * from the wrapped variable.
 */
using Blueprint.framework.api;
using Expression.api;
using System;

namespace Blueprint.framework.impl
{
    public class BlueVarExpression : ExpressionTree
    {
        private IBlueVar _value;

        public Type ExpType { get
            {
                return _value.VarType;
            }
            // The setter ignores its value, so ExpType always reports _value.VarType, including
            // after the assignment in Clone.
            set { } }

        public BlueVarExpression(IBlueVar value)
        {
            _value = value;
        }

        public object Evaluate()
        {
            return _value.GetValue();
        }

        public ExpressionTree Clone()
        {
            // The clone wraps the same IBlueVar instance, so both nodes evaluate to the same live
            // value.
            return new BlueVarExpression(_value)
            {
                ExpType = this.ExpType
            };
        }

        public override string ToString()
        {
            // A missing variable prints as "null" here, while ExpType and Evaluate dereference
            // _value without a check.
            if (_value == null)
            {
                return "null";
            }
            return _value.ToString();
        }
    }
}
