/*
 * A named, typed value slot. Its name joins the object id and the state id with a dot, e.g. "Door"
 * and "Open" give "Door.Open". ExpType is only declared: SetValue stores any object without
 * checking it.
 */
using System;

namespace Blueprint.framework.api
{
    public class StateVariable
    {
        private string _name = "";
        private string _objectID = "";
        private string _stateID = "";
        private object _value;
        public System.Type ExpType { get; set; }

        public StateVariable(string object_id, string state_id, Type type)
        {
            _objectID = object_id;
            _stateID = state_id;
            _name = object_id + "." + state_id;
            ExpType = type;
        }

        public StateVariable(string object_id, string state_id, Type type, object value)
        {
            _objectID = object_id;
            _stateID = state_id;
            _name = object_id + "." + state_id;
            ExpType = type;
            _value = value;
        }

        public void SetValue(object value)
        {
            _value = value;
        }

        public object GetValue()
        {
            return _value;
        }

        public override string ToString()
        {
            // ExpType is dereferenced here, so it must be non-null when this
            // is called.
            return "Type: " + ExpType.ToString() + "---" + _name + ": " + (_value == null ? "null" : _value.ToString());
        }

        public string GetName()
        {
            return _name;
        }

        public string GetObjectID()
        {
            return _objectID;
        }

        public string GetStateID()
        {
            return _stateID;
        }

        public System.Type GetCurrentType()
        {
            return ExpType;
        }
    }
}
