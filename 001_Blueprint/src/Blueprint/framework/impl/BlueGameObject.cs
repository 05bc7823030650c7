/*
 * Named GameObject container for the blueprint variable system. Value assigns directly, but
 * SetValue ignores null, so the untyped path can never clear the reference. ToString gives the
 * object's name, or "null".
 */
using System;
using UnityEngine;
using Blueprint.framework.api;

namespace Blueprint.framework.impl
{
    public class BlueGameObject : IBlueVar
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

        public GameObject Value
        {
            get { return _value; }
            set { _value = value; }
        }

        private System.Type _varType = typeof(GameObject);
        private string _name = "";
        private GameObject _value;

        public BlueGameObject(string name)
        {
            _name = name;
        }

        public BlueGameObject() { }


        public void SetValue(object value)
        {
            // A null argument leaves the current object in place. A non-GameObject argument
            // throws.
            if (value != null)
            {
                _value = (GameObject)value;
            }
        }


        public object GetValue()
        {
            return _value;
        }

        public static implicit operator BlueGameObject(GameObject value)
        {
            return new BlueGameObject()
            {
                _value = value
            };
        }

        public override string ToString()
        {
            // Uses Unity's bool conversion, so an object that has been destroyed also prints
            // "null".
            if (_value)
            {
                return _value.name;
            }
            else
            {
                return "null";
            }
        }
    }
}
