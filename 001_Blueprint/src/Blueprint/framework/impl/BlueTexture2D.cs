/*
 * Same holder shape as the Texture variable but typed to Texture2D, so VarType reports Texture2D
 * and the manager records that type for this variable's key.
 */
using System;
using Blueprint.framework.api;
using UnityEngine;

namespace Blueprint.framework.impl {
    public class BlueTexture2D : IBlueVar {
        private readonly Type _varType = typeof (Texture2D);
        private string _name = "";
        private Texture2D _value;

        public BlueTexture2D(string name) {
            _name = name;
        }

        public BlueTexture2D() {
        }

        public BlueTexture2D(Texture2D value) {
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
            // Null keeps the current value; a texture that is not a Texture2D fails the cast with
            // InvalidCastException.
            if (value != null)
                _value = (Texture2D) value;
        }

        public object GetValue() {
            return _value;
        }

        public static implicit operator BlueTexture2D(Texture2D value) {
            return new BlueTexture2D {_value = value};
        }

        public Texture2D Value {
            get { return _value; }
            set { _value = value; }
        }

        public override string ToString() {
            // A null texture prints as an empty string.
            return _value + "";
        }
    }
}
