/*
 * Holds a named Vector3 that is either a stored value or an expression tree. After SetExpression,
 * GetValue returns the raw evaluation result and Value casts it to Vector3.
 */
using System;
using Blueprint.framework.api;
using Expression.api;
using UnityEngine;

namespace Blueprint.framework.impl {
    public class BlueVector3 : IBlueVar {
        private readonly Type _varType = typeof (Vector3);
        private string _name = "";
        private ExpressionTree _exp;
        private bool _isExp;
        private Vector3 _value = Vector3.zero;

        public BlueVector3(string name) {
            _name = name;
        }

        public BlueVector3() {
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
            // Vector2, throws InvalidCastException.
            _value = (Vector3) value;
        }

        public void SetExpression(ExpressionTree exp) {
            _isExp = true;
            _exp = exp;
        }

        public object GetValue() {
            return _isExp ? _exp.Evaluate() : _value;
        }

        public static implicit operator BlueVector3(Vector3 value) {
            return new BlueVector3 {_value = value};
        }

        public Vector3 Value {
            get {
                // The expression must evaluate to a boxed Vector3 or this cast throws.
                return _isExp ? (Vector3)_exp.Evaluate() : _value ;
            }
            set { _value = value; }
        }

        public override string ToString() {
            // Prints the stored value as "x,y,z", not the expression result.
            return _value.x + "," + _value.y + "," + _value.z;
        }
    }
}
