/*
 * Keeps a named Transform reference: the variable manager writes it through SetValue and reads it
 * through GetValue, while scripts may use the typed Value property.
 */
using System;
using Blueprint.framework.api;
using UnityEngine;

namespace Blueprint.framework.impl {
    public class BlueTransform : IBlueVar {
        private readonly Type _varType = typeof (Transform);
        private string _name = "";
        private Transform _value;

        public BlueTransform(string name) {
            _name = name;
        }

        public BlueTransform() {
        }

        public Type VarType {
            get { return _varType; }
        }

        public string Name {
            get { return _name; }
            set { _name = value; }
        }

        public void SetValue(object value) {
            // Null leaves the stored transform in place; other types throw InvalidCastException.
            if (value != null)
                _value = (Transform) value;
        }

        public object GetValue() {
            return _value;
        }

        public static implicit operator BlueTransform(Transform value) {
            return new BlueTransform {_value = value};
        }

        public Transform Value {
            get { return _value; }
            set { _value = value; }
        }

        public override string ToString() {
            // Uses Unity's object truth test, so an unset or destroyed transform prints "null" and
            // a live one prints its object name.
            return _value ? "" + _value.name : "null";
        }
    }
}
