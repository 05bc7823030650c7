/*
 * Holds the target state value of each row and applies it to a state variable.
 */
using System.Collections.Generic;
using Expression.api;
using Blueprint.framework.api;

namespace Blueprint.framework.impl {
    public sealed class BlueprintStateExp {
        List< ExpressionTree > _stateExpList = new List< ExpressionTree >();

        public BlueprintStateExp(){}

        public void AddStateExp( ExpressionTree exp ){
            _stateExpList.Add( exp );
        }
        
        public bool Transition( int index, StateVariable state_var ){
            
            // An out-of-range index or a null row never causes a transition.
            if( index < 0 || index >= _stateExpList.Count ){
                return false;
            }

			if( _stateExpList[ index ] == null ){
				return false;
			}

			object value = _stateExpList[ index ].Evaluate();

            // Example: the variable holds "Closed" and the row yields "Open", so it is set and
            // true is returned; a second call returns false because the values are now equal.
            if( !state_var.GetValue().Equals( value ) ){
                state_var.SetValue( value );
                return true;
            }

            return false;
        }
    }
}
