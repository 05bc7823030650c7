/*
 * Stores a named Texture reference for the variable manager. GetValue and Value both return the
 * stored reference, and the implicit conversion wraps a bare Texture with an empty name.
 */
using System;
using Blueprint.framework.api;
using UnityEngine;

namespace Blueprint.framework.impl {
    public class BlueTexture : IBlueVar {
        private readonly Type _varType = typeof (Texture);
        private string _name = "";
        private Texture _value;

        public BlueTexture(string name) {
            _name = name;
        }

        public BlueTexture() {
        }

        public BlueTexture(Texture value) {
            _value = value;
        }

        public Type VarType {
            get { return _varType; }
        }

        public string Name {
            get { return _name; }
            set { _name = value; }
        }

        public void SetValue(object value) {
            // Null is ignored, so a texture already assigned is kept; an object that is not a
            // Texture throws InvalidCastException.
            if (value != null)
                _value = (Texture) value;
        }

        public object GetValue() {
            return _value;
        }

        public static implicit operator BlueTexture(Texture value) {
            return new BlueTexture {_value = value};
        }

        public Texture Value {
            get { return _value; }
            set { _value = value; }
        }

        public override string ToString() {
            // A null texture prints as an empty string.
            return _value + "";
        }
    }
}
