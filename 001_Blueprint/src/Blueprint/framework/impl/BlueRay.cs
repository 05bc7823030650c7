/*
 * Named Ray container for the blueprint variable system. Ray is a value type, so each read and
 * write copies it. The default ray starts at the origin and points along +Z. SetValue ignores
 * null.
 */
using UnityEngine;
using Blueprint.framework.api;
using System;

namespace Blueprint.framework.impl
{
    public class BlueRay : IBlueVar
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

        public Ray Value
        {
            get { return _value; }
            set { _value = value; }
        }

        private System.Type _varType = typeof(Ray);
        private string _name = "";
        /// <summary>
        /// Origin (0,0,0) with direction (0,0,1), the value used whenever no ray is given.
        /// </summary>
        private Ray _value = new Ray(new Vector3(0f, 0f, 0f), new Vector3(0f, 0f, 1f));

        public BlueRay(string name)
        {
            _name = name;
        }

        public BlueRay() { }

        public BlueRay(Ray value) { _value = value; }

        public void SetValue(object value)
        {
            // A null argument leaves the ray unchanged. A non-Ray argument throws
            // InvalidCastException when unboxed.
            if (value != null)
            {
                _value = (Ray)value;
            }
        }

        public object GetValue()
        {
            return _value;
        }

        /// <summary>
        /// Wraps a Ray value as an unnamed variable.
        /// </summary>
        public static implicit operator BlueRay(Ray value)
        {
            return new BlueRay()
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
