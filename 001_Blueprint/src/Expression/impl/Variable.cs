/*
 * A named value with a mutable ExpType and an optional constant lock, which Scope uses for PI and
 * EULER.
 */
using Expression.api;

namespace Expression.impl
{
    public class Variable
    {
        private object _value = null;
        public System.Type ExpType { get; set; }

        private bool _constant;
        private string _name = "";

        public Variable (string name, System.Type type)
        {
            this._name = name;
            this.ExpType = type;
        }

        public Variable (string name, System.Type type, object value)
        {
            this._name = name;
            this.ExpType = type;
            this._value = value;
        }

        /// <summary>
        /// Ignores the value once the variable is constant, so a write to a constant neither fails
        /// nor changes it.
        /// </summary>
        public void SetValue (object value)
        {
            if (!_constant) {
                _value = value;
            }
        }

        /// <summary>
        /// The value is stored before the flag is set, since SetValue would otherwise drop it. A
        /// second MakeConstant call keeps the first value, and ExpType stays writable even for a
        /// constant.
        /// </summary>
        public void MakeConstant (object value) {
			SetValue( value );
			_constant = true;
		}

        public object GetValue ()
        {
            return _value;
        }
        
        public override string ToString()
        {
            return $"Type: {ExpType.ToString()}---{_name}: {_value?.ToString()}";
        }

        public string GetName ()
        {
            return _name;
        }


        public bool IsConstant()
        {
            return _constant;
        }
    }
}
