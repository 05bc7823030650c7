/*
 * Wraps a Sprite reference under a name so the manager can store it beside other variable kinds;
 * values pass through SetValue and GetValue as object, or through the typed Value property.
 */
using System;
using Blueprint.framework.api;
using UnityEngine;

namespace Blueprint.framework.impl {
    public class BlueSprite : IBlueVar {
        private readonly Type _varType = typeof (Sprite);
        private string _name = "";
        private Sprite _value;

        public BlueSprite(string name) {
            _name = name;
        }

        public BlueSprite() {
        }

        public BlueSprite(Sprite value) {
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
            // There is no null check here, so passing null clears the sprite; an object that is
            // not a Sprite throws InvalidCastException.
            _value = (Sprite) value;
        }

        public object GetValue() {
            return _value;
        }

        public static implicit operator BlueSprite(Sprite value) {
            return new BlueSprite {_value = value};
        }

        public Sprite Value {
            get { return _value; }
            set { _value = value; }
        }

        public override string ToString() {
            // Concatenation turns a null sprite into an empty string.
            return _value + "";
        }
    }
}
