/*
 * Named container for an array of materials. The Value setter and the array constructor store a
 * shallow copy made by Clone, so later changes to the caller's array do not reach this variable.
 * SetValue and the implicit conversion store the passed array itself. GetValue and the Value
 * getter both return the internal array.
 */
using System;
using UnityEngine;
using Blueprint.framework.api;

namespace Blueprint.framework.impl
{
    public class BlueMaterials : IBlueVar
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

        public Material[] Value
        {
            get { return _value; }
            // Clone copies the array but not the materials it holds, and a null value throws here.
            set { _value = (Material[])value.Clone(); }
        }

        private System.Type _varType = typeof(Material);
        private string _name = "";
        private Material[] _value;

        public BlueMaterials(string name)
        {
            _name = name;
        }

        public BlueMaterials() { }

        public BlueMaterials(Material[] value)
        {
            _value = (Material[])value.Clone();
        }

        public void SetValue(object value)
        {
            if (value != null)
            {
                // Stores the given array without copying it. A null argument keeps the current
                // array.
                _value = (Material[])value;
            }
        }


        public object GetValue()
        {
            return _value;
        }

        /// <summary>
        /// Stores the caller's array without copying it.
        /// </summary>
        public static implicit operator BlueMaterials(Material[] value)
        {
            return new BlueMaterials()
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
