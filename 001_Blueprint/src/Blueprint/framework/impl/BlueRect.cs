/*
 * Holds a named Rect for the variable manager. The manager creates it by reflection through the
 * parameterless constructor, sets Name, and passes values in through SetValue as object; GetValue
 * returns the rect boxed.
 */
using System;
using Blueprint.framework.api;
using UnityEngine;

namespace Blueprint.framework.impl {
    public class BlueRect : IBlueVar {
        private readonly Type _varType = typeof (Rect);
        private string _name = "";
        /// <summary>
        /// Default when nothing is set: x 0, y 0, width 100, height 30.
        /// </summary>
        private Rect _value = new Rect(0, 0, 100, 30);

        public BlueRect(string name) {
            _name = name;
        }

        public BlueRect() {
        }

        public Type VarType {
            get { return _varType; }
        }

        public string Name {
            get { return _name; }
            set { _name = value; }
        }

        public void SetValue(object value) {
            // A null value keeps the current rect; a non-Rect object fails the unboxing cast with
            // InvalidCastException.
            if (value != null)
                _value = (Rect) value;
        }

        public object GetValue() {
            return _value;
        }

        public static implicit operator BlueRect(Rect value) {
            return new BlueRect {_value = value};
        }

        public Rect Value {
            get { return _value; }
            set { _value = value; }
        }

        /// <summary>
        /// Writes "x,y,width,height", for the default "0,0,100,30", in the same comma order the
        /// Rect converter parses.
        /// </summary>
        public override string ToString() {
            return "" + _value.x + "," + _value.y + "," + _value.width + "," + _value.height;
        }
    }
}
