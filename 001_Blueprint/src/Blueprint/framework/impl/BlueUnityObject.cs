/*
 * Holds a named reference of type Object for values that fit no narrower variable kind. Values go
 * in through a constructor, SetValue, the implicit conversion or Value, and come out unchanged
 * through GetValue.
 */
using System;
using Blueprint.framework.api;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Blueprint.framework.impl {
    public class BlueUnityObject : IBlueVar {
        private readonly Type _varType = typeof (Object);
        private string _name = "";
        private Object _value;

        public BlueUnityObject(string name) {
            _name = name;
        }

        public BlueUnityObject() {
        }

        public BlueUnityObject(Object value) {
            if (value != null) {
                _value = value;
            }
        }

        public Type VarType {
            get { return _varType; }
        }

        public string Name {
            get { return _name; }
            set { _name = value; }
        }

        public void SetValue(object value) {
            // Unlike the Rect and texture variables, null is stored here and clears the value; a
            // value that is not an Object throws InvalidCastException.
            _value = (Object) value;
        }

        public object GetValue() {
            return _value;
        }

        public static implicit operator BlueUnityObject(Object value) {
            return new BlueUnityObject {_value = value};
        }

        public Object Value {
            get { return _value; }
            set { _value = value; }
        }

        public override string ToString() {
            // Empty string when the value is null.
            return _value + "";
        }
    }
}
