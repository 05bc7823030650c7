/*
 * Named bool container for the blueprint variable system. Value and the untyped SetValue and
 * GetValue all access the same field, and a plain bool converts to a BlueBool with no name. The
 * value starts as true, not false.
 */
using System;
using UnityEngine;
using Blueprint.framework.api;

namespace Blueprint.framework.impl
{
    public class BlueBool : IBlueVar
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

        public bool Value
        {
            get { return _value; }
            set { _value = value; }
        }

        private System.Type _varType = typeof(bool);
        private string _name = "";
        private bool _value = true;  //默认为True

        public BlueBool(string name)
        {
            _name = name;
        }

        public BlueBool()
        {
        }

        public void SetValue(object value)
        {
            // The object must be a boxed bool. Any other type throws InvalidCastException.
            _value = (bool)value;
        }


        public object GetValue()
        {
            return _value;
        }


        /// <summary>
        /// Lets a literal such as (BlueBool)true stand for a variable. The result has an empty
        /// name.
        /// </summary>
        public static implicit operator BlueBool(bool value)
        {
            return new BlueBool()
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
