/*
 * Holds a state machine's conditions in row order and finds the first row that applies.
 */
using System.Collections.Generic;
using Expression.api;

namespace Blueprint.framework.impl {
    public sealed class BlueprintLogicalExp {
        Dictionary< int, ExpressionTree > _logicalExp = new Dictionary< int, ExpressionTree >();

        public BlueprintLogicalExp(){}
        public void AddLogical( ExpressionTree logical_exp ){
            // The key equals the insertion position, so keys run 0 to n-1 and match row indices in
            // the other expressions.
            _logicalExp.Add( _logicalExp.Count, logical_exp );
        }
        public int StateAsk(){
            for( int i = 0; i < _logicalExp.Count; i ++ ){
				// A null condition means the row always applies; rows are tried in order, so a
				// later row wins only when all earlier ones fail.
				if( _logicalExp[ i ] == null ){
					return i;
				}
                if( ( bool )_logicalExp [ i ].Evaluate() == true ){
                    return i;
                }
            }
            
            return -1;
        }
    }
}
