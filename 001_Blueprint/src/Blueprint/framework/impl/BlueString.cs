/*
 * Holds a named string that is either a literal or an expression tree. Once SetExpression has been
 * called, every read through GetValue or Value evaluates the tree instead of returning the
 * literal.
 */
using System;
using Blueprint.framework.api;
using Expression.api;

namespace Blueprint.framework.impl {
    public class BlueString : IBlueVar {
        private readonly Type _varType = typeof (string);
        private string _name = "";
        private ExpressionTree _exp;
        private bool _isExp;
        private string _value = "";

        public BlueString(string name) {
            _name = name;
        }

        public BlueString() {
        }

        public Type VarType {
            get { return _varType; }
        }

        public string Name {
            get { return _name; }
            set { _name = value; }
        }

        public void SetValue(object value) {
            _value = (string) value;
        }

        public void SetExpression(ExpressionTree exp) {
            // The flag is never cleared, so later SetValue calls only change the literal, and
            // ToString still shows that literal.
            _isExp = true;
            _exp = exp;
        }

        public object GetValue() {
            // Returns the expression result as it comes, so it may be a non-string object.
            return _isExp ? _exp.Evaluate() : _value;
        }

        public static implicit operator BlueString(string value) {
            return new BlueString {_value = value};
        }

        public string Value {
            get {
                // Convert.ToString turns a null result into an empty string.
                return _isExp  ? Convert.ToString(_exp.Evaluate()) : _value ;
            }
            set { _value = value; }
        }

        public override string ToString() {
            return _value + "";
        }
    }
}
