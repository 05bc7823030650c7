/*
 * Holds a named Vector2 that is either a stored value or an expression tree. After SetExpression,
 * GetValue returns the raw evaluation result and Value casts it to Vector2.
 */
using System;
using Blueprint.framework.api;
using Expression.api;
using UnityEngine;

namespace Blueprint.framework.impl {
    public class BlueVector2 : IBlueVar {
        private readonly Type _varType = typeof (Vector2);
        private string _name = "";
        private ExpressionTree _exp;
        private bool _isExp;
        private Vector2 _value = Vector2.zero;

        public BlueVector2(string name) {
            _name = name;
        }

        public BlueVector2() {
        }

        public Type VarType {
            get { return _varType; }
        }

        public string Name {
            get { return _name; }
            set { _name = value; }
        }

        public void SetValue(object value) {
            // Unboxing cast: null throws NullReferenceException, and any other boxed type, even a
            // Vector3, throws InvalidCastException.
            _value = (Vector2) value;
        }

        public void SetExpression(ExpressionTree exp) {
            _isExp = true;
            _exp = exp;
        }

        public object GetValue() {
            return _isExp ? _exp.Evaluate() : _value;
        }

        public static implicit operator BlueVector2(Vector2 value) {
            return new BlueVector2 {_value = value};
        }

        public Vector2 Value {
            get {
                // The expression must evaluate to a boxed Vector2 or this cast throws.
                return _isExp ? (Vector2)_exp.Evaluate() : _value ;
            }
            set { _value = value; }
        }

        public override string ToString() {
            // Prints the stored value as "x,y", not the expression result.
            return _value.x + "," + _value.y;
        }
    }
}
