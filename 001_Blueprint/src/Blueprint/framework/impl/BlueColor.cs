/*
 * Named Color container for the blueprint variable system. Value and the untyped SetValue and
 * GetValue access one field, and a Color converts to an unnamed BlueColor. The value starts as
 * white.
 */
using System;
using UnityEngine;
using Blueprint.framework.api;

namespace Blueprint.framework.impl
{
    public class BlueColor : IBlueVar
    {
        public System.Type VarType
        {
            get { return _varType; }
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public Color Value
        {
            get { return _value; }
            set { _value = value; }
        }

        private System.Type _varType = typeof(Color);
        private string _name = "";
        private Color _value = Color.white; //设置默认值

        public BlueColor(string name)
        {
            _name = name;
        }
        public BlueColor()
        {
        }

        public void SetValue(object value)
        {
            // The object must be a boxed Color. Null or any other type throws.
            _value = (Color)value;
        }


        public object GetValue()
        {
            return _value;
        }


        /// <summary>
        /// Wraps a Color as a new unnamed variable. Each conversion makes a separate object.
        /// </summary>
        public static implicit operator BlueColor(Color value)
        {
            return new BlueColor()
            {
                _value = value
            };
        }

        public override string ToString()
        {
            return _value.ToString();
        }
    }
}
