/*
 * Named Material container for the blueprint variable system. It holds a reference to the
 * material, not a copy. SetValue ignores null, while the Value setter and the constructors accept
 * it. ToString passes through to the material's own ToString.
 */
using System;
using UnityEngine;
using Blueprint.framework.api;

namespace Blueprint.framework.impl
{
    public class BlueMaterial : IBlueVar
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

        public Material Value
        {
            get { return _value; }
            set { _value = value; }
        }

        private System.Type _varType = typeof(Material);
        private string _name = "";
        private Material _value;

        public BlueMaterial(string name)
        {
            _name = name;
        }

        public BlueMaterial() { }

        public BlueMaterial(Material value) { _value = value; }

        public void SetValue(object value)
        {
            // A null argument keeps the current material. A non-Material argument throws.
            if (value != null)
            {
                _value = (Material)value;
            }
        }


        public object GetValue()
        {
            return _value;
        }

        /// <summary>
        /// Wraps an existing material reference in a new unnamed variable.
        /// </summary>
        public static implicit operator BlueMaterial(Material value)
        {
            return new BlueMaterial()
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
